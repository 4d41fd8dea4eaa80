/*
 * Reconciles the user's local workout list with the copy held on the server. Synchronize fetches
 * the server list, and opGetList_onFinish merges the two: it adds server-only items, replaces
 * local items with newer server copies, removes local items the server no longer has, and starts
 * update, upload and delete operations for the rest. Each started operation has its own finish
 * handler. When the last one finishes, the handler either starts a new run (if Synchronize was
 * called meanwhile) or raises onSyncComplete with null event args. A non-null curSyncProfiles
 * marks a run in progress and keeps a second run from starting.
 */
using System;
using Training.Section;
using NetSync.OAuth;
using System.Collections.Generic;

namespace NetSync
{
    public class NetWorkoutsSyncControl
    {
        /// <summary>
        /// List being synchronised; a run works on this same list object, so the merge changes it
        /// in place.
        /// </summary>
        private SectionsProfileList profiles;
        public event EventHandler onSyncComplete;

        /// <summary>
        /// Number of update, upload and delete operations started by the current run that have not
        /// finished yet.
        /// </summary>
        private int operationCounter = 0;
        public SectionsProfileList Profiles
        {
            get { return profiles; }
            set
            {
                // Re-assigning the same list does nothing; a different list also resets lastSync.
                if(profiles == value)
                    return;
                profiles = value;
                lastSync = DateTime.MinValue;
            }
        }
        DateTime lastSync = DateTime.MinValue;
        public NetWorkoutsSyncControl()
        {

        }
        /// <summary>
        /// Non-null only while a run is active; every path that ends a run sets it back to null
        /// first.
        /// </summary>
        private SectionsProfileList curSyncProfiles;

        public bool SynchronizationInProgress
        {
            get{return curSyncProfiles != null;}
        }
        /// <summary>
        /// Set when Synchronize is called during a run, so the ending run starts one more pass
        /// instead of raising onSyncComplete.
        /// </summary>
        private bool syncRequired = false;
        /// <summary>
        /// Starts the asynchronous fetch of the server list; the rest of the run continues in
        /// opGetList_onFinish and the operation finish handlers.
        /// </summary>
        public void Synchronize()
        {
            // A second call during a run is not lost: it is remembered and replayed once the
            // current run ends.
            if(curSyncProfiles != null)
            {
                syncRequired = true;
                return;
            }
            // Nothing to sync without a list or a positive user ID: the run ends at once.
            if(profiles == null || profiles.UserID <= 0)
            {
                if(onSyncComplete != null)
                    onSyncComplete(this, null);
                return;
            }

            // Marks the run as in progress before the server request is started.
            curSyncProfiles = profiles;
            operationCounter = 0;
            
            // Cleared here so that only calls made after this point trigger a follow-up run.
            syncRequired = false;
            OAuthGetUserWorkouts opGetList = new OAuthGetUserWorkouts(curSyncProfiles.UserID);
            opGetList.onFinish += opGetList_onFinish;
            opGetList.Start();
        }

        /// <summary>
        /// Runs when the server list arrives; a failed request or a missing list ends the run
        /// without touching local data.
        /// </summary>
        void opGetList_onFinish(OAuthOperation op)
        {
            if(!op.SuccessFinished)
            {
                curSyncProfiles = null;
                if(syncRequired)
                {
                    Synchronize();
                    return;
                }
                if(onSyncComplete != null)
                    onSyncComplete(this, null);
                return;
            }
            OAuthGetUserWorkouts srcOp = (OAuthGetUserWorkouts)op;
            if(srcOp.UsersWorkouts == null)
            {
                curSyncProfiles = null;
                if (syncRequired)
                {
                    Synchronize();
                    return;
                }
                if (onSyncComplete != null)
                    onSyncComplete(this, null);
                return;
            }
            // Snapshot of the local items taken before server items are added, so the two cleanup
            // loops below visit only items that existed locally.
            List<SectionsProfile> clll = new List<SectionsProfile>();
            clll.AddRange(curSyncProfiles);

            foreach(SectionsProfile serverSection in srcOp.UsersWorkouts)
            {
                // Items are matched by ID. Local newer than server means upload changes, server
                // newer means take the server copy, and equal timestamps mean nothing is done.
                SectionsProfile thisSection = curSyncProfiles.GetProfileByID(serverSection.ID);
                if(thisSection == null)
                    curSyncProfiles.Add(serverSection);
                else if(thisSection.LastUpdate > serverSection.LastUpdate)
                {
                    // Local copy is newer, so it is sent to the server; the finish handler then
                    // copies back the server timestamp.
                    OAuthUpdateWorkout opUpdate = new OAuthUpdateWorkout(thisSection);
                    thisSection.UserID = curSyncProfiles.UserID;
                    opUpdate.onFinish += opUpdate_onFinish;
                    opUpdate.Start();
                    operationCounter++;
                }

                else if(thisSection.LastUpdate < serverSection.LastUpdate)
                {
                    // Server copy is newer, so the local object is swapped for the server object.
                    curSyncProfiles.Remove(thisSection);
                    curSyncProfiles.Add(serverSection);
                }
            }

            //clean deleted sections
            foreach(SectionsProfile section in clll)
            {
                if(section.ID <= 0) continue;//not-uploaded section
                // An item that already has a server ID but is absent from the server list is
                // dropped locally.
                if(srcOp.UsersWorkouts.GetProfileByID(section.ID) == null)
                    curSyncProfiles.Remove(section);
            }
            //upload New/deleted sections
            foreach(SectionsProfile section in clll)
            {
                // Items without a server ID are uploaded, or only dropped locally if deleted; each
                // started operation raises operationCounter, and the run ends when it drops back to zero.
                if(section.ID <= 0 && section.Deleted)
                {
                    curSyncProfiles.Remove(section);
                    continue;
                }
                if(section.ID <= 0)
                {
                    OAuthUploadWorkout opUpload = new OAuthUploadWorkout(curSyncProfiles.UserID, section);
                    section.UserID = curSyncProfiles.UserID;
                    section.Author = curSyncProfiles.ListOwner.UserName;
                    opUpload.onFinish += opUpload_onFinish;
                    opUpload.Start();
                    operationCounter++;
                }
                
                if(section.Deleted)
                {
                    OAuthDeleteWorkout opDelete = new OAuthDeleteWorkout(curSyncProfiles.UserID, section);
                    opDelete.onFinish += opDelete_onFinish;
                    opDelete.Start();
                    operationCounter++;
                }
            }

            // Saves the merge result at once; the handlers save again as each operation completes.
            curSyncProfiles.Save();
            
            // No operation was started, so the run ends here rather than in a finish handler.
            if(operationCounter == 0)
            {
                curSyncProfiles = null;
                if (syncRequired)
                {
                    Synchronize();
                    return;
                }
                if (onSyncComplete != null)
                    onSyncComplete(this, null);
            }
        }
        /// <summary>
        /// On success, storing the server's timestamp makes both sides equal, so the next run does
        /// not send the item again; failures still count toward the end of the run.
        /// </summary>
        void opUpdate_onFinish(OAuthOperation op)
        {
            OAuthUpdateWorkout opUpdate = (OAuthUpdateWorkout)op;
            operationCounter--;
            if(opUpdate.SuccessFinished)
            {
                opUpdate.UpdatedSection.LastUpdate = opUpdate.LastUpdate;
                curSyncProfiles.Save();
            }
            if(operationCounter == 0)
            {
                curSyncProfiles = null;
                if (syncRequired)
                {
                    Synchronize();
                    return;
                }
                if (onSyncComplete != null)
                    onSyncComplete(this, null);
            }
        }
        /// <summary>
        /// On success the item leaves the local list. On failure it keeps its Deleted mark, so a
        /// later run starts the delete again.
        /// </summary>
        void opDelete_onFinish(OAuthOperation op)
        {
            OAuthDeleteWorkout opDel = (OAuthDeleteWorkout)op;
            operationCounter--;
            if(opDel.SuccessFinished)
            {
                curSyncProfiles.Remove(opDel.DeletedSection);
                curSyncProfiles.Save();
            }
            if(operationCounter == 0)
            {
                curSyncProfiles = null;
                if (syncRequired)
                {
                    Synchronize();
                    return;
                }
                if (onSyncComplete != null)
                    onSyncComplete(this, null);
            }
        }
        /// <summary>
        /// Storing the server-assigned ID means the next run treats the item as uploaded (ID
        /// greater than zero) instead of uploading it again.
        /// </summary>
        void opUpload_onFinish(OAuthOperation op)
        {
            OAuthUploadWorkout opUplpad = (OAuthUploadWorkout)op;
            operationCounter--;
            if(opUplpad.SuccessFinished)
            {
                opUplpad.UploadedSection.ID = opUplpad.WorkoutID;
                opUplpad.UploadedSection.LastUpdate = opUplpad.LastUpdate;
                curSyncProfiles.Save();
            }
            if(operationCounter == 0)
            {
                curSyncProfiles = null;
                if (syncRequired)
                {
                    Synchronize();
                    return;
                }
                if (onSyncComplete != null)
                    onSyncComplete(this, null);
            }
        }
    }
}
