/*
 * Drives the network synchronisation loop: a Windows Forms timer calls CheckState, and each pass
 * either polices the running operation or walks a fixed priority list, ending as soon as one step
 * takes action. The order is application updates, then certification with a growing retry delay,
 * then an address-change check that forces recertification, then hot operations, then the user
 * auto-update list, then the track list refresh, and last any startable queued operation. The
 * completion handlers for certification, user uploads and user downloads write their results back
 * into state shared with CheckState. That state is the operation manager, the user update list and
 * the current certification. The constructor waits for its background initialisation to assign the
 * operation manager before the timer is created, and CheckState waits for the service.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Media;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Resources;

using NetSync.OAuth;
using NetSync.RENVEVIAService;
using NetSync.Operations;
using Data.Track;
using Data.User;
using Data;

namespace NetSync
{
    partial class NetSynchronization
    {

        /// <summary>
        /// Exposes the manager created on the init thread; it is null until InitProc assigns it,
        /// and the constructor waits for that.
        /// </summary>
        [XmlArray]
        public NetOperationManager Operations
        {
            get
            {
                return operations;
            }
        }

        /// <summary>
        /// Most recently constructed instance; each constructor call overwrites it.
        /// </summary>
        public static NetSynchronization CurrentSynchronization
        {
            get
            {
                return current;
            }
        }

        static NetSynchronization current;

        /// <summary>
        /// Re-entrancy guard for CheckState: while it is set, further calls return at once, and
        /// every exit of a pass that set it clears it again.
        /// </summary>
        bool retCheck = false;
        /// <summary>
        /// Incremented by every pass that gets past the guard; a pass keeps its own copy to detect
        /// whether a nested pass started while the guard was down.
        /// </summary>
        long lockID = 0;

        /// <summary>
        /// The busy wait blocks the calling thread until InitProc has assigned the operation
        /// manager, so the timer is only created once that field exists.
        /// </summary>
        public NetSynchronization()
        {
            current = this;
            thInit = new Thread(new ThreadStart(InitProc));
            thInit.Priority = ThreadPriority.BelowNormal;
            thInit.Start();
            while (this.Operations == null)
                Thread.Sleep(10);
            // The first tick comes after 100 ms; CheckState raises the interval to 700 ms on its
            // first real pass.
            this.timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += new EventHandler(this.CheckState);
            timer.Enabled = true;
            this.workoutSync = new NetWorkoutsSyncControl();
            Thread.CurrentThread.CurrentUICulture = Program.ProgramCulture;
        }

        /// <summary>
        /// Runs on the background thread: creates the web service client and the operation manager,
        /// then hooks the three manager events that persist the state.
        /// </summary>
        private void InitProc()
        {
            Thread.CurrentThread.CurrentUICulture = Program.ProgramCulture;
            this.service = new RENVEVIAService.RENVEVIAService();
            this.service.Url = Program.WEB_SERVICE_URL;
            this.operations = new NetOperationManager(this.service);
            this.operations.onOperationAdded += SaveActualStatus;
            this.operations.onOperationFinish += SaveActualStatus;
            this.operations.onOperationPauseStatusChange += SaveActualStatus;
            
        }

        /// <summary>
        /// Shared handler for added, finished and pause-changed operations; the operation argument
        /// is not used, and every event persists the whole state through Save.
        /// </summary>
        private void SaveActualStatus(NetOperation op)
        {
            if (NetSynchronization.SerializationActive)
                return;
            this.Save();
        }

        public void Dispose()
        {
            this.timer.Dispose();
        }

        /// <summary>
        /// Runs one scheduling pass on demand, outside the timer, behind the same guard as a tick.
        /// </summary>
        public void CheckState()
        {
            CheckState(null, null);
        }

        /// <summary>
        /// Returns early until InitProc has created the service. Each step below that acts clears
        /// retCheck and returns, so a later step only runs when every earlier one found nothing to
        /// do.
        /// </summary>
        private void CheckState(object sender, EventArgs e)
        {
            if (this.service == null)
                return;
            if (this.retCheck)
                return;
            this.timer.Interval = 700;
            this.retCheck = true;
            this.lockID++;
            long myLockID = this.lockID;

            // While an operation runs, nothing new is started; the running one is only stopped
            // once it exceeds its time budget.
            if (this.operations.IsOperationRunning)
            {
                NetOperation op = this.operations.RunningOperation;
                if (op != null)
                {
                    // The budget grows by 90 seconds per sequence position: position 0 allows 90 s
                    // and position 2 allows 270 s.
                    if (op.RunningTime.TotalSeconds > 90 * (op.SequencePosition + 1))
                        op.Stop();
                }
                this.retCheck = false;
                return;
            }

            // The count is taken before finished operations are cleared so that a change can be
            // detected and saved below.
            int opC = this.operations.Count;
            // The guard is dropped while finished operations are cleared, so a nested pass can run
            // meanwhile; lockID then differs, and this pass gives up and leaves the work to the
            // nested one.
            this.retCheck = false;

            this.operations.ClearFinishOperations();
            if (myLockID != this.lockID)
                return;
            this.retCheck = true;

            // Cleared every pass. It is set again only when a hot operation is started below, and
            // then holds that operation if it is a NetTracksListUpdate, otherwise null.
            this.trackUpdateOperation = null;

            if (opC != this.operations.Count)
                this.Save();

            // A pending application update outranks everything else; the first one in the manager
            // is started and the pass ends.
            foreach (NetOperation op in this.operations)
            {
                NetApplicationUpdateOperation o = op as NetApplicationUpdateOperation;
                if (o == null)
                    continue;
                o.Start();
                this.retCheck = false;
                return;
            }


            // Without a successful certification, hot operations are stopped manually and
            // certification is the only thing attempted.
            if (!this.Certificated)
            {
                foreach (NetOperation op in this.operations)
                {
                    if (op.HotOperation)
                        op.ManualStop();
                }
                this.retCheck = false;

                this.operations.ClearFinishOperations();
                if (myLockID != this.lockID)
                    return;
                this.retCheck = true;
                // Forgets the recorded address so that the address check takes a fresh baseline
                // once certification succeeds again.
                this.localIP = null;

                // Retries are suppressed while the current certification reports an activation
                // failure, a ban or a critical update; Recertificate lifts this by clearing the
                // current certification.
                if (this.ActivationFailed || this.Banned || this.CriticalUpdateNeed)
                {
                    this.retCheck = false;
                    return;
                }

                TimeSpan tss = DateTime.Now.Subtract(this.lastCertAttemp);
                // A negative span means the clock moved back; the attempt time is moved to now so
                // that the wait is the normal delay and not the size of the jump.
                if (tss.TotalSeconds < 0)
                {
                    this.lastCertAttemp = DateTime.Now;
                    tss = TimeSpan.Zero;
                }
                // The delay is 20 s plus 20 s per earlier attempt, so after 3 attempts the next
                // waits 80 s, and with the cap of 100 the longest wait is 2020 s. A pending
                // targetCertification skips the delay, and the first attempt passes at once
                // because lastCertAttemp starts at DateTime.MinValue.
                if ((tss.TotalSeconds < (20 + (this.certAttempSum * 20))) && this.targetCertification == null)
                {
                    this.retCheck = false;
                    return;
                }

                if (this.certification != null)
                    this.certification.Dispose();

                // Only self-created attempts count toward the delay; a certification requested by
                // Recertificate is used as it is and leaves certAttempSum untouched.
                if (this.targetCertification == null)
                {
                    Program.ID.CalculateID();
                    this.certification = new NetCertification();
                    this.lastCertAttemp = DateTime.Now;
                    this.certAttempSum++;
                    if (this.certAttempSum > 100)
                        this.certAttempSum = 100;
                }
                else this.certification = this.targetCertification;
                this.targetCertification = null;

                // The certification runs through the operation manager like any other operation,
                // and its Finished handler publishes the outcome.
                this.operations.Add(this.certification);
                this.certification.Finished += new NetOperationAction(certification_Finished);
                this.certification.Start();
                this.retCheck = false;
                return;

            }

            //if operations perform on actual ip adress
            TimeSpan ts = DateTime.Now.Subtract(this.lastIPChange);
            // The address check runs on every pass once more than 10 minutes have passed since the
            // last detected change; lastIPChange starts at DateTime.MinValue, so the check runs
            // from the first certified pass.
            if (ts.TotalMinutes > 10)
            {
                // The fingerprint is every IPv4 and IPv6 host address concatenated in resolver
                // order, so any difference, including a changed order, counts as an address
                // change.
                string ip = "";
                IPAddress[] ips = Dns.GetHostAddresses(Dns.GetHostName());
                foreach (IPAddress i in ips)
                {
                    if ((i.AddressFamily == AddressFamily.InterNetwork) || (i.AddressFamily == AddressFamily.InterNetworkV6))
                        ip += i.ToString();
                }
                // The first reading after certification only records the baseline; a later,
                // different reading forces recertification and restarts the 10-minute window.
                if (String.IsNullOrEmpty(this.localIP))
                    this.localIP = ip;
                else if (ip.CompareTo(this.localIP) != 0)
                {
                    this.localIP = ip;
                    this.lastIPChange = DateTime.Now;
                    this.Recertificate();
                    this.retCheck = false;
                    return;
                }
            }

            // Hot operations run ahead of user, track and ordinary work: the first one that is not
            // paused, finished or running is started.
            foreach(NetOperation op in this.operations)
                if (op.HotOperation && 
                    !op.Puased && !op.IsFinished && !op.IsRunning)
                    {
                        this.trackUpdateOperation = op as NetTracksListUpdate;
                        op.Start();
                        this.retCheck = false;
                        return;
                    }

            // An empty user list is only refreshed. A list aged 10 minutes or more is refreshed
            // and a list update is queued. Otherwise pending deletions are handled, then one
            // upload, then one download.
            if (this.usrsUpdates != null)
            {
                if (this.usrsUpdates.Count > 0)
                {
                    TimeSpan age = this.usrsUpdates.ListAge;
                    if (age.TotalMinutes >= 10)
                    {
                        this.usrsUpdates.Update(null);
                        NetUsersListUpdate opListUpdate = new NetUsersListUpdate(this.usrsUpdates);
                        // The update is only added to the manager here; a later pass starts it
                        // through the default step.
                        this.operations.Add(opListUpdate);
                        this.retCheck = false;
                        return;
                    }

                    else if (this.usrsUpdates.UsersToUpdate > 0)
                    {

                        //delete
                        User[] usersToDel = this.usrsUpdates.UsersToDelete;
                        // All pending deletions are handled in this single pass with the same
                        // steps as RemoveAction, and processing then goes on to uploads.
                        if (this.usrsUpdates.UsersToDelete.Length > 0)
                        {
                            foreach (User u in usersToDel)
                            {
                                this.usrsUpdates.ControledUsersManager.Remove(u);
                                u.Hidden = true;
                                try
                                {
                                    File.Delete(u.FilePath);
                                }
                                catch
                                {
                                }
                                User.SerializationActive = true;
                                u.FilePath = null;
                                User.SerializationActive = false;
                                u.Save();
                                if (this.UserDeletedFromNet != null)
                                    this.UserDeletedFromNet(u);
                            }
                        }

                        //upload
                        User[] usersToUpload = this.usrsUpdates.UsersToUpload;
                        // Only the first user waiting for upload is queued per pass; the others
                        // wait for later passes, and downloads follow the same rule.
                        if (usersToUpload.Length > 0)
                        {
                            NetUserUploadOperation opUpload = new NetUserUploadOperation(usersToUpload[0]);
                            opUpload.Finished += new NetOperationAction(opUserUpload_Finished);
                            this.operations.Add(opUpload);
                            this.retCheck = false;
                            return;
                        }

                        //download
                        User[] usersToDownload = this.usrsUpdates.UsersToDownload;
                        if (usersToDownload.Length > 0)
                        {
                            NetUserDownloadOperation opDownload = new NetUserDownloadOperation(usersToDownload[0]);
                            opDownload.Finished += new NetOperationAction(opUserDownload_Finished);
                            this.operations.Add(opDownload);
                            this.retCheck = false;
                            return;
                        }

                    }
                }
                else
                {
                    this.usrsUpdates.Update(null);
                }
            }

            // When the track list is older than 30 minutes its update info is filled and a route
            // list update is started directly, not through the operation manager.
            if (this.tracks != null)
            {
                if (this.tracks.UpdateAge.TotalMinutes > 30)
                {
                    this.tracks.FillUpdateInfo();
                    OAuth.OAuthRoutesListUpdate opListUpdate = new NetSync.OAuth.OAuthRoutesListUpdate(this.tracks);
                    opListUpdate.Start();
                    this.retCheck = false;
                    return;
                }
            }


            //default
            foreach(NetOperation op in this.operations)
                if (!op.Puased && !op.IsFinished && !op.IsRunning)
                {
                    // Fallback step: the first queued operation that is not paused, finished or
                    // running is started, whether or not it is hot.
                    op.Start();
                    this.retCheck = false;
                    return;
                }

            this.retCheck = false;
        }

        /// <summary>
        /// Dereferences tracks, so ManagedTracks must be assigned before this is called.
        /// </summary>
        public void UpdateNetTrackList()
        {
            this.tracks.ClearUpdateInfo();
        }

        /// <summary>
        /// The new certification is not started here but picked up by the next CheckState ahead
        /// of the retry delay.
        /// </summary>
        public NetCertification Recertificate()
        {
            // Clearing certification makes Certificated false, so the next pass enters the
            // certification branch; the machine ID is recalculated before the replacement is
            // created.
            Program.ID.CalculateID();
            if (this.certification != null)
                this.certification.Dispose();
            this.certification = null;
            this.targetCertification = new NetCertification();
            return this.targetCertification;
        }


        /// <summary>
        /// Results for users no longer in the update list are ignored. On error the local change
        /// time takes the internet one, and on success the reverse happens, so both outcomes leave
        /// the two times equal.
        /// </summary>
        void opUserDownload_Finished(NetOperation op)
        {
            NetUserDownloadOperation opDownload = (NetUserDownloadOperation)op;
            UserUpdateInfo uui = this.usrsUpdates[opDownload.UserToUpdate];
            if (uui == null)
                return;
            if (op.IsError)
            {
                // A bad access or a deactivated account also removes the user locally before the
                // timestamps are aligned.
                if ((opDownload.BadAccessInfo) || (opDownload.IsDeactivated))
                {
                    this.RemoveAction(opDownload);
                }
                uui.LocalLastChange = uui.InternetLastChange;
                return;
            }
            // Users with a negative GID are kept only if their stored password matches the
            // downloaded one; a null or different password removes them locally.
            if (opDownload.UserToUpdate.GID < 0)
            {
                if ((opDownload.UserToUpdate.Password == null)
                    || (opDownload.UserToUpdate.Password.CompareTo(opDownload.UserDownloaded.Password) != 0))
                {
                    this.RemoveAction(opDownload);
                    return;
                }
            }
            // Copies the downloaded data into the local user, saves it, and then disposes the
            // downloaded copy.
            opDownload.UserToUpdate.Update(opDownload.UserDownloaded);
            opDownload.UserToUpdate.Save();
            uui.InternetLastChange = uui.LocalLastChange;
            opDownload.UserDownloaded.Dispose();
        }

        /// <summary>
        /// Removes the user from the controlled manager, hides it, deletes its file while ignoring
        /// any error, clears and saves its path, raises UserDeletedFromNet, and disposes the
        /// downloaded copy if there is one.
        /// </summary>
        private void RemoveAction(NetUserDownloadOperation opDOwnload)
        {
            this.usrsUpdates.ControledUsersManager.Remove(opDOwnload.UserToUpdate);
            opDOwnload.UserToUpdate.Hidden = true;
            try
            {
                File.Delete(opDOwnload.UserToUpdate.FilePath);
            }
            catch
            {
            }
            User.SerializationActive = true;
            opDOwnload.UserToUpdate.FilePath = null;
            User.SerializationActive = false;
            opDOwnload.UserToUpdate.Save();
            if (this.UserDeletedFromNet != null)
                this.UserDeletedFromNet(opDOwnload.UserToUpdate);
            if (opDOwnload.UserDownloaded != null)
                opDOwnload.UserDownloaded.Dispose();
        }

        /// <summary>
        /// Copies the local change time into the internet one whenever the operation finishes,
        /// failed or not; users no longer in the list are skipped.
        /// </summary>
        void opUserUpload_Finished(NetOperation op)
        {
            NetUserUploadOperation opUpload = (NetUserUploadOperation)op;
            UserUpdateInfo uui = this.usrsUpdates[opUpload.User];
            if (uui != null)
                uui.InternetLastChange = uui.LocalLastChange;
        }

        [XmlIgnore]
        public string Minimum_GE_Version
        {
            get
            {
                return this.minimum_ge_version;
            }
        }

        /// <summary>
        /// Certification counts as successful when it is missing or has a positive log number; the
        /// number (-1 with no certification) is then passed to every logged operation.
        /// </summary>
        void certification_Finished(NetOperation op)
        {
            // The minimum version is copied on every finish, successful or not, as long as a
            // certification exists.
            if (certification != null)
                minimum_ge_version = this.certification.Minimum_GE_Version;
            if (certification == null || certification.LogNumber > 0)
            {

                // Every logged operation in the manager receives the new log number, including
                // ones queued before this certification.
                foreach (NetOperation oper in this.operations)
                {
                    NetOperationLoged opLog = oper as NetOperationLoged;
                    if (opLog != null)
                        opLog.LogNumber = certification != null ? certification.LogNumber : -1;
                }
                if (this.CertificationSuccess != null) CertificationSuccess(this);
            }
            else
            {
                if (this.CertificationFailed != null) CertificationFailed(this);
            }
        }


    }
}
