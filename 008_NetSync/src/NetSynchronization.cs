/*
 * Holds the state of network synchronisation: the operation manager, the web service client, the
 * current and pending certifications, the user auto-update list, the managed track list and the
 * workouts sync control. Most status properties read the current certification's status and return
 * a fixed fallback when there is no certification. The scheduling code raises the events for
 * certification success or failure and for users deleted from the network. Save writes the state
 * to sync.xml in the data folder.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;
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
    /// <summary>
    /// Signature of the synchronisation events; the sender is the NetSynchronization that raises
    /// them.
    /// </summary>
    public delegate void NetSynchronizationAction(NetSynchronization sender);


    public partial class NetSynchronization
    {
        /// <summary>
        /// Backing flag for SerializationActive; while it is set, operation events skip the
        /// automatic save.
        /// </summary>
        static bool serialAct = false;

        #region Members

        NetOperationManager operations;
        RENVEVIAService.RENVEVIAService service;

        Thread thInit;

        string localIP;
        string minimum_ge_version;

        /// <summary>
        /// Number of self-started certification attempts, capped at 100 by the scheduler; each
        /// attempt adds 20 s to the retry delay.
        /// </summary>
        int certAttempSum = 0;

        /// <summary>
        /// Pending certification created by Recertificate; the next scheduling pass uses it in
        /// place of a new one and skips the retry delay.
        /// </summary>
        NetCertification targetCertification;
        NetCertification certification;

        /// <summary>
        /// Created by the ManagedUsers setter; while it is null, the scheduler skips user
        /// synchronisation.
        /// </summary>
        UsersAutoUpdateList usrsUpdates = null;
        System.Windows.Forms.Timer timer;

        #endregion

        #region Constructor

        public event NetSynchronizationAction CertificationSuccess;

        public event NetSynchronizationAction CertificationFailed;

        public event UserAction UserDeletedFromNet;

        [XmlIgnore]
        public UsersAutoUpdateList UsersUpdateList
        {
            get
            {
                return this.usrsUpdates;
            }
        }

        NetWorkoutsSyncControl workoutSync;

        [XmlIgnore]
        public NetWorkoutsSyncControl WorkoutsSynchronization
        {
            get
            {
                return this.workoutSync;
            }
            set
            {
                this.workoutSync = value;
            }
        }

        /// <summary>
        /// Set by the scheduler to the hot operation it just started when that operation is a track
        /// list update, otherwise null.
        /// </summary>
        NetTracksListUpdate trackUpdateOperation;

        [XmlIgnore]
        public NetTracksListUpdate TracksListUpdateOperation
        {
            get
            {
                return this.trackUpdateOperation;
            }
        }

        /// <summary>
        /// Returns -1 whenever there is no certification or its status is not Success; otherwise
        /// returns the certification's own number.
        /// </summary>
        [XmlIgnore]
        public int LogNumber
        {
            get
            {
                if (certification == null)
                    return -1;
                else if (certification.CertificationStatus != CertificationResult.Success)
                    return -1;
                else return certification.LogNumber;
            }
        }

        [XmlIgnore]
        public ApplicationUpdateInfo UpdateInfo
        {
            get
            {
                if (certification == null)
                    return null;
                return certification.UpdateInfo;
            }
        }


        /// <summary>
        /// The data path is joined to sync.xml without adding a separator, so the path must already
        /// end with one.
        /// </summary>
        public bool Save()
        {
            return this.SaveToFile(new FileInfo(Utils.GetDataPath()+"sync.xml"));
        }

        #endregion

        #region Certification

        [XmlIgnore]
        public bool Certificated
        {
            get
            {
                if (certification == null)
                    return false;
                else return (certification.CertificationStatus == CertificationResult.Success);
            }
        }

        [XmlIgnore]
        public bool CertificationInProgress
        {
            get
            {
                // Also true before any certification exists, so callers see certification as in
                // progress until one has finished.
                if (certification == null) return true;
                else return !certification.IsFinished;
            }
        }

        [XmlIgnore]
        public bool ActivationFailed
        {
            get
            {
                // Licence expiry and a ban also count as activation failures, which stops the
                // scheduler from retrying certification.
                if (certification == null) return false;
                else return (certification.CertificationStatus == CertificationResult.ActivationError) 
                    || (certification.CertificationStatus == CertificationResult.PCBanned)
                    || (certification.CertificationStatus == CertificationResult.LicenceExpired);
            }
        }

        [XmlIgnore]
        public bool CriticalUpdateNeed
        {
            get
            {
                if (certification == null) return false;
                else return (certification.CertificationStatus == CertificationResult.CriticalUpdateError);
            }
        }

        [XmlIgnore]
        public bool OutOfService
        {
            get
            {
                if (certification == null) return false;
                else return (certification.CertificationStatus == CertificationResult.OutOfService);
            }
        }

        [XmlIgnore]
        public bool LicenceExpired
        {
            get
            {
                if (certification == null) return false;
                else return (certification.CertificationStatus == CertificationResult.LicenceExpired);
            }
        }

        [XmlIgnore]
        public int DemoFreeDays
        {
            get
            {
                // No free days are reported once activation has failed.
                if (certification == null)
                    return 0;
                else if (this.ActivationFailed)
                    return 0;
                else return certification.FreeDays;
            }
        }

        [XmlIgnore]
        public LicenceExpiration LicenceExpirationInfo
        {
            get
            {
                if (certification == null)
                    return new LicenceExpiration();
                else return new LicenceExpiration(this.certification);
            }
        }

        [XmlIgnore]
        public bool Banned
        {
            get
            {
                if (certification == null)
                    return false;
                else return (certification.CertificationStatus == CertificationResult.PCBanned);
            }
        }

        #region Network tracks

        TrackNetManager tracks = null;

        [XmlIgnore]
        public TrackNetManager ManagedTracks
        {
            get
            {
                return this.tracks;
            }
            set
            {
                this.tracks = value;
            }
        }

        #endregion

        #endregion
        #region IO
        public static bool SerializationActive
        {
            get { return NetSynchronization.serialAct; }
        }
        #endregion
        #region Operation management

        #region Users

        [XmlIgnore]
        public UsersManager ManagedUsers
        {
            // Assigning null is ignored and assigning the manager already wrapped does nothing;
            // any other manager replaces the list, and the old list is disposed.
            get
            {
                if(this.usrsUpdates == null)
                    return null;
                return this.usrsUpdates.ControledUsersManager;
            }
            set
            {
                if (value == null)
                    return;
                if (this.usrsUpdates != null)
                {
                    if (this.usrsUpdates.ControledUsersManager == value)
                        return;
                    else this.usrsUpdates.Dispose();
                }
                this.usrsUpdates = new UsersAutoUpdateList(value);
            }
        }

        /// <summary>
        /// MinValue lets the first certification attempt start without any delay.
        /// </summary>
        private DateTime lastCertAttemp = DateTime.MinValue;
        private DateTime lastIPChange = DateTime.MinValue;


        #endregion

        #endregion


        



    }
}
