/*
 * Builds a signed API request that links an interval profile to a user. The constructor stores the
 * user id and profile, and SetUpParameters turns them into the userid and intervalid query
 * parameters. The POST method and the /interval/link address tell the OAuthOperation base how to
 * send them.
 */
using Training.Section;
using System.Net.Json;

namespace NetSync.OAuth
{
    public class OAuthAddWorkoutLink : OAuthOperation
    {

        SectionsProfile profile;
        int userID = -1;

        public OAuthAddWorkoutLink(int userID, SectionsProfile prof)
        {
            this.userID = userID;
            this.profile = prof;
        }
        
        

        public SectionsProfile AddedSection
        {
            get { return profile; }
        }
        /// <summary>
        /// The profile must be non-null by now, since its ID is read when the parameters are built.
        /// </summary>
        protected override void SetUpParameters()
        {
            parameters.Add(new OAuthBase.QueryParameter("userid", this.userID.ToString()));
            parameters.Add(new OAuthBase.QueryParameter("intervalid", this.profile.ID.ToString()));
        }

        protected override string HttpMethod
        {
            get { return "POST"; }
        }


        protected override string MethodUrl
        {
            get { return Program.API_URL + "/interval/link"; }
        }
    }
}
