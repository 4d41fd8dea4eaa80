/*
 * Refreshes the local route list against the server. SetUpParameters collects the server ids of
 * the manager's local tracks, adds any ids passed in manually, and sends them as one ids list to
 * /route/enum. OperationResult loads the returned tracks into a temporary manager, drops local
 * tracks the server no longer returns, merges the rest into the manager and saves it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Data.Track;
using System.Net.Json;

namespace NetSync.OAuth
{
    public class OAuthRoutesListUpdate : OAuthOperation
    {
        TrackNetManager manager;
        /// <summary>
        /// Extra server ids from the second constructor, sent in addition to the local tracks' ids;
        /// a null array leaves this empty.
        /// </summary>
        List<int> manualIDS = new List<int>();
        public OAuthRoutesListUpdate(TrackNetManager manager)
        {
            this.manager = manager;
        }

        public OAuthRoutesListUpdate(TrackNetManager manager, int[] manual) : this (manager)
        {
            if(manual == null)
                return;

                    
            foreach (int i in manual)
            {
                manualIDS.Add(i);
            }
        }


        protected override void SetUpParameters()
        {
            // With no local track list the method returns before adding any parameter, so manual
            // ids are not sent either.
            if(manager.LocalTracksForUpdating == null)
                return;
            List<int> ids = new List<int>();

            foreach (Track t in manager.LocalTracksForUpdating)
            {
                // Tracks with a GID of zero or less are left out; manual ids are appended without
                // this check and without removing duplicates.
                if (t.GID > 0)
                    ids.Add(t.GID);
            }

            foreach (int i in manualIDS)
            {
                ids.Add(i);
            }
            // Writes the ids as a bracketed, comma-separated list: local GIDs 5, -1 and 8 plus
            // manual id 3 give [5,8,3], and no ids give [].
            StringBuilder sb = new StringBuilder();
            sb.Append("[");
            for (int i = 0; i < ids.Count; i++)
            {
                int g = ids[i];

                if (i == 0)
                {
                    sb.Append(g.ToString());
                    continue;
                }

                sb.Append("," + g.ToString());
            }
            sb.Append("]");

            parameters.Add(new OAuthBase.QueryParameter("ids",sb.ToString()));
        }

        protected override void OperationResult(JsonObject resultObject)
        {
            JsonArrayCollection c = resultObject as JsonArrayCollection;
            if (c == null)
                return;
            
            // Scratch manager holding only the server's reply, used both for lookups and as the
            // source of the merge.
            TrackNetManager man = new TrackNetManager();

            //Load Results
            foreach (JsonObject o in c)
            {
                JsonObjectCollection co = (JsonObjectCollection)o;
                
                TrackNetInfo i = TrackNetInfo.LoadFromJsonApiResult(co);

                man.Tracks.Add(i);
            }

            if (manager.LocalTracksForUpdating != null)
            foreach (Track t in manager.LocalTracksForUpdating)
            {
                // A local track with a server id that is absent from the reply is removed before
                // the merge, so it is not kept.
                if(t.GID >0 && man.GetTrackByID(t.GID) == null)
                    manager.RemoveTrackByID(t.GID);
            }
            manager.UpdateTracks(man);
            manager.Save();
        }


        protected override string HttpMethod
        {
            get { return "GET"; }
        }

        protected override string MethodUrl
        {
            get { return Program.API_URL + "/route/enum"; }
        }
    }
}
