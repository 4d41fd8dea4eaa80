/*
 * Fetches all workouts of one user with a GET request that carries the user ID as the userid query
 * parameter. Each element of the JSON array in the answer is turned into a SectionsProfile, and
 * the results are collected into UsersWorkouts.
 */
using Training.Section;
using System.Net.Json;

namespace NetSync.OAuth
{
    public class OAuthGetUserWorkouts : OAuthOperation
    {
        SectionsProfileList usersWorkouts;
        int userID = -1;
        public OAuthGetUserWorkouts(int userID)
        {
            this.userID = userID;
        }
        public SectionsProfileList UsersWorkouts
        {
            get { return usersWorkouts; }
        }
        /// <summary>
        /// If the answer is not a JSON array, UsersWorkouts stays null; the sync control treats
        /// that as a failed fetch.
        /// </summary>
        protected override void OperationResult(JsonObject resultObject)
        {
            JsonArrayCollection coll = resultObject as JsonArrayCollection;
            if (coll == null)
                return;
            usersWorkouts = new SectionsProfileList();
            foreach(JsonObject obj in coll)
            {
                JsonObjectCollection wo = (JsonObjectCollection)obj;
                // Each array element must be a JSON object collection, or the cast throws.
                SectionsProfile profile = SectionsProfile.LoadFromJsonApiResult(wo);
                usersWorkouts.Add(profile);
            }
        }
        protected override void SetUpParameters()
        {
            parameters.Add(new OAuthBase.QueryParameter("userid", userID.ToString()));
        }
        protected override string HttpMethod
        {
            get { return "GET"; }
        }
        protected override string MethodUrl
        {
            get { return Program.API_URL + "/user/interval/list"; }
        }
    }
}
