/*
 * Builds the API request that removes an interval profile link for a user. It uses the same userid
 * and intervalid parameters and the same /interval/link address as the link request, and differs
 * only in the DELETE method.
 */
using Training.Section;
using System.Net.Json;

namespace NetSync.OAuth
{
    public class OAuthDeleteWorkout : OAuthOperation
    {

        SectionsProfile profile;
        int userID = -1;

        public OAuthDeleteWorkout(int userID, SectionsProfile prof)
        {
            this.userID = userID;
            this.profile = prof;
        }

        /// <summary>
        /// Returns the profile given to the constructor unchanged, so the caller can see which
        /// section the request concerned.
        /// </summary>
        public SectionsProfile DeletedSection
        {
            get { return profile; }
        }

        protected override void SetUpParameters()
        {
            parameters.Add(new OAuthBase.QueryParameter("userid", this.userID.ToString()));
            parameters.Add(new OAuthBase.QueryParameter("intervalid", this.profile.ID.ToString()));
        }

        protected override string HttpMethod
        {
            get { return "DELETE"; }
        }

        protected override string MethodUrl
        {
            get { return Program.API_URL + "/interval/link"; }
        }
    }
}
