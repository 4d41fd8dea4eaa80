/*
 * Creates a new interval profile on the server with a POST to the interval detail URL, sending
 * only the profile's JSON form. The reply must be a JSON object holding "lastupdate" and "id".
 * These become LastUpdate and WorkoutID, the ID the server gave the new workout. Both stay 0 until
 * OperationResult has run.
 */
using System;
using System.Net.Json;
using Training.Section;

namespace NetSync.OAuth {
  public class OAuthUploadWorkout : OAuthOperation {

    private SectionsProfile profile;
    private long retLastUpdate;
    private int retWorkoutID;
    private int userID = -1;

    public OAuthUploadWorkout(int userID , SectionsProfile prof) {
      this.userID = userID;
      profile = prof;	
    }

    public long LastUpdate {
      get {
	return retLastUpdate;
      }
    }

    public int WorkoutID {
      get {
	return retWorkoutID;
      }
    }

    public SectionsProfile UploadedSection {
      get {
	return profile;
      }
    }
    
    protected override void OperationResult(JsonObject resultObject) {
      // The cast throws if the reply is not a collection; a missing key fails at the lookup.
      var resDictionary = (JsonObjectCollection)resultObject;  
      retLastUpdate = long.Parse(resDictionary["lastupdate"].GetValue().ToString().Replace(",","."), System.Globalization.CultureInfo.InvariantCulture);
      retWorkoutID = int.Parse(resDictionary["id"].GetValue().ToString().Replace(",","."), System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// No ID is sent here, unlike the PUT update, because the server assigns one in its reply.
    /// </summary>
    protected override void SetUpParameters() {
      string stringSection = profile.SaveToJson();
      parameters.Add(new OAuthBase.QueryParameter("interval",  stringSection));
    }

    protected override String HttpMethod {
      get {
	return "POST";
      }
    }

    protected override String MethodUrl {
      get {
	return Program.API_URL + "/interval/detail";
      }
    }


  }
  
}
