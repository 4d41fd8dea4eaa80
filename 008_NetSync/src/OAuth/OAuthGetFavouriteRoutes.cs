/*
 * Requests one user's favourite routes as a GET with a userid parameter and turns each object of a
 * JSON array reply into a TrackNetInfo held in a new TrackNetManager. FavouriteRoutes stays null
 * until an array reply has been processed, and replies of any other shape are ignored.
 */
using Data.Track;
using System.Net.Json;

namespace NetSync.OAuth
{
    public class OAuthGetFavouriteRoutes : OAuthOperation 
    {
        TrackNetManager favouriteRoutes;
        int userID = -1;

        public OAuthGetFavouriteRoutes(int userID)
        {
            this.userID = userID;
        }

        public TrackNetManager FavouriteRoutes
        {
            get
            {
                return favouriteRoutes;
            }
        }

        /// <summary>
        /// Each array reply replaces any earlier result with a fresh manager.
        /// </summary>
        protected override void OperationResult(JsonObject resultObject)
        {
            JsonArrayCollection arrayCollection = resultObject as JsonArrayCollection;
            if (arrayCollection == null)
                return;
            this.favouriteRoutes = new TrackNetManager();

            foreach (JsonObject o in arrayCollection)
            {
                JsonObjectCollection oc = (JsonObjectCollection)o;
                TrackNetInfo t = TrackNetInfo.LoadFromJsonApiResult(oc);
                favouriteRoutes.Tracks.Add(t);
            }
            
        }

        protected override void SetUpParameters()
        {
            this.parameters.Add(new OAuthBase.QueryParameter("userid", this.userID.ToString()));
        }

        protected override string HttpMethod
        {
            get {return "GET";}
        }

        protected override string MethodUrl
        {
            get { return Program.API_URL+"/user/route/favourite";}
        }
    }
}
