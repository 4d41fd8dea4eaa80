/*
 * Sends an edited interval profile to the server as a PUT to the interval detail URL, passing the
 * profile's ID and its JSON form as query parameters. The server's reply is read back as a single
 * timestamp exposed through LastUpdate, which stays 0 until a result has been parsed.
 */
using System;
using System.Net.Json;
using Training.Section;

namespace NetSync.OAuth {
  public class OAuthUpdateWorkout : OAuthOperation {

    private SectionsProfile profile;
    private long retLastUpdate;
    
    public OAuthUpdateWorkout(SectionsProfile prof) {
      profile = prof;	
    }

    public long LastUpdate {
      get {
	return retLastUpdate;
      }
    }
    
    public SectionsProfile UpdatedSection {
      get {
	return profile;
      }
    }

    protected override void OperationResult(JsonObject resultObject) {
      // The reply's value is turned into text, commas become dots, and the text is parsed with
      // invariant culture so the machine's locale has no effect.
      retLastUpdate = long.Parse(resultObject.GetValue().ToString().Replace(",","."), System.Globalization.CultureInfo.InvariantCulture);
    }

    protected override void SetUpParameters() {
      parameters.Add(new OAuthBase.QueryParameter("intervalid", profile.ID.ToString()));
      parameters.Add(new OAuthBase.QueryParameter("interval",  profile.SaveToJson()));
    }

    protected override String HttpMethod {
      get {
	return "PUT";
      }
    }

    protected override String MethodUrl {
      get {
	return Program.API_URL + "/interval/detail";
      }
    }


  }
}
