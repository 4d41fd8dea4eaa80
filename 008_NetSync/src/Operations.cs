/*
 * Defines three web-service operations that follow one pattern. The constructor binds a completion
 * handler to ResultProccessing, and Initialize hooks it onto the matching completed event of the
 * service. CallWebMethod starts the async call, SuccessAction reads the reply, and Dispose unhooks
 * the handler. NetSetTrackData sends a serialized track with its video size and keeps the returned
 * IDs. NetGenerateTrackFromRecordOperation asks the server to import a track from a record ID.
 * NetDeactivateRide sends a serialized ride and notes whether users were still active. Negative
 * server codes end an operation through BadEndAction, and caught exceptions set the error flags
 * and go to Program.ProgramError.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.ComponentModel;
using NetSync.RENVEVIAService;
using Training;
using Data.Record;
using Data.Track;
using Data.NetTraining;
using Data.NetTraining.NetProfileRide;
using System.Windows.Forms;
using System.Net.Json;

namespace NetSync {
	namespace Operations {
        public class NetSetTrackData : NetOperationLoged {
            /// <summary>
            /// SuccessAction casts the server's returnCode straight to this enum. Negative values
            /// are failures and 0 to 6 are kinds of success. ERROR_COMMUNICATION is only the
            /// starting value, used until a reply arrives.
            /// </summary>
            public enum NetSetTrackDataResultType {
                ERROR_LOG = -1,
                ERROR_PARSINGDATA = -2,
                ERROR_TRACK_NOT_EXIST = -3,
                ERROR_NET_VERSION_HIGHER = -4,
                ERROR_LOCKED = -5,
                ERROR_GENERAL_ERROR = -6,
                ERROR_AUTHENTICATE_PASS_FAILED = -7,
                ERROR_COMMUNICATION = -99,
                SUCCESS_ALL = 0,
                SUCCESS_NO_VIDEO = 1,
                SUCCESS_WITH_VIDEO = 2,
                SUCCESS_ALL_REACTIVATED = 3,
                SUCCESS_NO_VIDEO_REACTIVATED = 4,
                SUCCESS_WITH_VIDEO_REACTIVATED = 5,
                SUCCESS_TRACK_ALREADY_UPLOADED = 6
            }

            private Track track = null;
            [XmlElement]
            public Track Track {
                get {
                    return track;
                }
            }

            private string locFromGE = null;
            private string password = null;

            /// <summary>
            /// Until SuccessAction runs, callers see ERROR_COMMUNICATION and -1 IDs, which is also
            /// what remains after a call that threw.
            /// </summary>
            private NetSetTrackDataResultType resCode = NetSetTrackDataResultType.ERROR_COMMUNICATION;
            private int resTrackID = -1;
            private int resCountryID = -1;
            private int resTrackCurVersion = -1;

            public int ResultTrackCurrentVersion {
                get {
                    return this.resTrackCurVersion;
                }
            }

            public int ResultCountryID {
                get {
                    return this.resCountryID;
                }
            }

            public int ResultTrackID {
                get {
                    return this.resTrackID;
                }
            }

            public NetSetTrackDataResultType ResultCode {
                get {
                    return this.resCode;
                }
            }

            private RENVEVIAService.SetTrackDataCompletedEventHandler handler = null;

            public NetSetTrackData(Track t, string pass) {
                this.password = pass;
                this.track = t;
                handler = new RENVEVIAService.SetTrackDataCompletedEventHandler(ResultProccessing);
            }

            /// <summary>
            /// loc is passed unchanged as the second argument of SetTrackDataAsync; with the
            /// two-argument constructor it stays null.
            /// </summary>
            public NetSetTrackData(Track t, string pass, string loc)
                : this(t, pass) {
                locFromGE = loc;
            }

            public override void Dispose() {
                // The handler is unhooked only when a service has been set, and it is nulled so
                // that a second Dispose skips this block.
                if ((handler != null) && (service != null)) {
                    service.SetTrackDataCompleted -= handler;
                    handler = null;
                }
                base.Dispose();
            }

            internal override void Initialize(RENVEVIAService.RENVEVIAService s) {
                base.Initialize(s);
                service.SetTrackDataCompleted += handler;
            }

            protected override void CallWebMethod() {
                try {
                    long videoSize = 0;
                    // videoSize stays 0 unless Video is non-empty and the file at VideoPath
                    // exists; only its length is sent, never the video itself.
                    if ((track.Video != null) && (track.Video != "")) {
                        FileInfo video = new FileInfo(track.VideoPath);
                        if (video.Exists)
                            videoSize = video.Length;
                    }
                    string stringToSend = track.SaveToString();
                    service.SetTrackDataAsync(stringToSend, locFromGE, password, videoSize, logNumber);
                } catch (Exception err) {
                    // A failure while preparing or starting the call sets attempt to 999, marks
                    // the operation finished with an error and clears running.
                    this.attempt = 999;
                    error = true;
                    finish = true;
                    running = false;
                    errorDescription = Resource.OperationErrorGeneral;
                    Program.ProgramError(err);
                }
            }


            protected override void SuccessAction(System.ComponentModel.AsyncCompletedEventArgs e) {
                try {
                    RENVEVIAService.SetTrackDataCompletedEventArgs args = (RENVEVIAService.SetTrackDataCompletedEventArgs)e;
                    // The IDs and ResultCode are stored before the code is checked, so they can be
                    // read even when the server reports a failure.
                    resTrackID = args.Result.TrackID;
                    resTrackCurVersion = args.Result.TrackCurVersion;
                    resCountryID = args.Result.CountryID;
                    resCode = (NetSetTrackDataResultType)args.Result.returnCode;
                    // Any negative code goes to BadEndAction with attempt set to 999;
                    // base.SuccessAction runs only for codes of 0 or above.
                    if (args.Result.returnCode < 0) {
                        this.attempt = 999;
                        BadEndAction();
                        return;
                    }

                    base.SuccessAction(e);
                } catch (Exception err) {
                    this.attempt = 999;
                    error = true;
                    finish = true;
                    running = false;
                    errorDescription = Resource.OperationErrorGeneral;
                    Program.ProgramError(err);
                }
            }

            //Constructor for XMLSerialization of NetOperation (not for using in code)
            public NetSetTrackData()
                : this(null, null) {
            }

            public override bool HotOperation {
                get {
                    return true;
                }
            }
        }


        /// <summary>
        /// Not logged, unlike the other two, because it derives from NetOperation. RecordID has to
        /// be set before the call is made.
        /// </summary>
        public class NetGenerateTrackFromRecordOperation : NetOperation {
            private RENVEVIAService.ImportTrackFromRecordCompletedEventHandler handler = null;
            private int recID;
            private int retID;

            public NetGenerateTrackFromRecordOperation() {
                handler = new RENVEVIAService.ImportTrackFromRecordCompletedEventHandler(this.ResultProccessing);
            }

            public int RecordID {
                get {
                    return recID;
                }
                set {
                    this.recID = value;
                }
            }

            /// <summary>
            /// Holds the raw int the service returned. SuccessAction does not treat any value as a
            /// failure.
            /// </summary>
            public int RecturnCode {
                get {
                    return this.retID;
                }
            }

            public override void Dispose() {
                // base.Dispose runs first; after it, the handler is unhooked and the service
                // reference is cleared.
                base.Dispose();
                if (service != null) {
                    service.ImportTrackFromRecordCompleted -= handler;
                    service = null;
                }
            }

            internal override void Initialize(RENVEVIAService.RENVEVIAService s) {
                base.Initialize(s);
                service.ImportTrackFromRecordCompleted += handler;
            }

            protected override void CallWebMethod() {
                // Only the record ID comes from this object; the other three arguments are fixed
                // as 0 and two empty strings.
                service.ImportTrackFromRecordAsync(recID, 0, "", "");
            }

            protected override void SuccessAction(System.ComponentModel.AsyncCompletedEventArgs e) {
                try {
                    RENVEVIAService.ImportTrackFromRecordCompletedEventArgs args = (RENVEVIAService.ImportTrackFromRecordCompletedEventArgs)e;

                    // Stored before base.SuccessAction so the value is set by the time the base
                    // class finishes the operation.
                    retID = args.Result;

                    base.SuccessAction(e);
                } catch (Exception err) {
                    this.attempt = 999;
                    error = true;
                    finish = true;
                    running = false;
                    errorDescription = Resource.OperationErrorGeneral;
                    Program.ProgramError(err);
                }
            }
		}

        public class NetDeactivateRide : NetOperationLoged {
            /// <summary>
            /// args.Result is compared with these codes. Only ERROR_ACTIVE_USERS is told apart;
            /// every other non-zero code is handled the same way.
            /// </summary>
            private const int DeactivateRide_SUCCESS = 0;
            private const int DeactivateRide_ERROR_ACTIVE_USERS = -3;
            private const int DeactivateRide_ERROR_LOG = -1;
            private const int DeactivateRide_ERROR_RIDE_NOT_EXIST = -2;
            private const int DeactivateRide_ERROR_PARSE_ERROR = -4;
            private const int DeactivateRide_ERROR_GENERAL = -5;

            private Data.NetTraining.NetProfileRide.NetProfileRide rideToDeactivate = null;
            private RENVEVIAService.DeactivateRideCompletedEventHandler hander;
            private bool usrsActive = false;

            public bool UsersActive {
                get {
                    return usrsActive;
                }
            }

            /// <summary>
            /// XmlIgnore keeps the ride out of the serialized form, so an operation built through
            /// the serializer constructor has a null ride.
            /// </summary>
            [XmlIgnore]
            public Data.NetTraining.NetProfileRide.NetProfileRide Ride {
                get {
                    return rideToDeactivate;
                }
            }

            public NetDeactivateRide(Data.NetTraining.NetProfileRide.NetProfileRide ride) {
                this.hander = new RENVEVIAService.DeactivateRideCompletedEventHandler(ResultProccessing);
                rideToDeactivate = ride;
            }

            //Constructor for XMLSerialization of NetOperation (not for using in code)
            public NetDeactivateRide()
                : this(null) {
                // Calling this constructor outside serialization throws, so code has to pass a
                // ride.
                if (!NetSynchronization.SerializationActive) {
                    throw new Exception("This ctor is only for serializer !!");
                }
            }

            internal override void Initialize(RENVEVIAService.RENVEVIAService s) {
                base.Initialize(s);
                service.DeactivateRideCompleted += hander;
            }

            public override void Dispose() {
                base.Dispose();
                if (service != null) {
                    service.DeactivateRideCompleted -= hander;
                    service = null;
                }
            }

            public override bool HotOperation {
                get {
                    return true;
                }
            }

            protected override void CallWebMethod() {
                try {
                    // The log number comes first, then the ride serialized with SaveToString.
                    service.DeactivateRideAsync(logNumber, rideToDeactivate.SaveToString());
                } catch (Exception err) {
                    this.attempt = 999;
                    error = true;
                    finish = true;
                    running = false;
                    errorDescription = Resource.OperationErrorGeneral;
                    Program.ProgramError(err);
                }
            }

            protected override void SuccessAction(System.ComponentModel.AsyncCompletedEventArgs e) {
                try {
                    RENVEVIAService.DeactivateRideCompletedEventArgs args = (RENVEVIAService.DeactivateRideCompletedEventArgs)e;
                    // Any non-zero result ends the operation through BadEndAction with attempt set
                    // to 999; UsersActive becomes true only for -3, so callers can tell that case
                    // apart.
                    if (args.Result != DeactivateRide_SUCCESS) {
                        if (args.Result == DeactivateRide_ERROR_ACTIVE_USERS) {
                            usrsActive = true;
                        }
                        this.attempt = 999;
                        BadEndAction();
                        return;
                    }
                    base.SuccessAction(e);
                } catch (Exception err) {
                    this.attempt = 999;
                    error = true;
                    finish = true;
                    running = false;
                    errorDescription = Resource.OperationErrorGeneral;
                    Program.ProgramError(err);
                }
            }
		}
	}
}
