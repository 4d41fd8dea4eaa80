//------------------------------------------------------------------------------
// The web service proxy of RENVEVIAService (the maker's SOAP web service), in the form
// wsdl.exe generates: SoapHttpClientProtocol with the event-based async pattern.
// Holds the operations the callers of NetSync use; the types are in Types.cs.
//------------------------------------------------------------------------------

namespace NetSync.RENVEVIAService {
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Threading;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [WebServiceBinding(Name = "RENVEVIAServiceSoap", Namespace = "http://tempuri.org/")]
    [DesignerCategory("code")]
    public partial class RENVEVIAService : SoapHttpClientProtocol {

        private SendOrPostCallback CertificationOperationCompleted;
        private SendOrPostCallback DeactivateLicenceOperationCompleted;
        private SendOrPostCallback UpgradeToSubscriptionOperationCompleted;
        private SendOrPostCallback GetLicenceExtendingInfoOperationCompleted;
        private SendOrPostCallback ConnectToRideOperationCompleted;
        private SendOrPostCallback CreateNetRideOperationCompleted;
        private SendOrPostCallback DisconnectFromRideOperationCompleted;
        private SendOrPostCallback DeactivateRideOperationCompleted;
        private SendOrPostCallback RefreshRideDataOperationCompleted;
        private SendOrPostCallback DownloadRecordDataOperationCompleted;
        private SendOrPostCallback UploadRecordDataOperationCompleted;
        private SendOrPostCallback GetServerTimeUTCOperationCompleted;
        private SendOrPostCallback GetTrackRecordListOperationCompleted;
        private SendOrPostCallback UpdateTrackListOperationCompleted;
        private SendOrPostCallback StopUploadingOperationCompleted;
        private SendOrPostCallback SetTrackDataOperationCompleted;
        private SendOrPostCallback SetTrackFilePartOperationCompleted;
        private SendOrPostCallback GetRoutesListOperationCompleted;
        private SendOrPostCallback ImportTrackFromRecordOperationCompleted;
        private SendOrPostCallback GeometryReconstructionOperationCompleted;
        private SendOrPostCallback TracksReconstructionOperationCompleted;
        private SendOrPostCallback DownloadUserOperationCompleted;
        private SendOrPostCallback GetProfileRidesListOperationCompleted;
        private SendOrPostCallback UploadUserSyncOperationCompleted;
        private SendOrPostCallback FindUserOperationCompleted;
        private SendOrPostCallback UsersListUpdateOperationCompleted;
        private SendOrPostCallback GetTrackDataOperationCompleted;
        private SendOrPostCallback GetTrackFilePartOperationCompleted;
        private SendOrPostCallback GetUpdateSegmentOperationCompleted;

        public RENVEVIAService() {
            this.Url = global::NetSync.Program.WEB_SERVICE_URL;
        }

        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }

        public event CertificationCompletedEventHandler CertificationCompleted;

        [SoapDocumentMethod("http://tempuri.org/Certification", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public CertificateResult Certification(string pcID, string errors) {
            object[] results = this.Invoke("Certification", new object[] { pcID, errors });
            return ((CertificateResult)(results[0]));
        }

        public void CertificationAsync(string pcID, string errors) {
            this.CertificationAsync(pcID, errors, null);
        }

        public void CertificationAsync(string pcID, string errors, object userState) {
            if ((this.CertificationOperationCompleted == null)) {
                this.CertificationOperationCompleted = new SendOrPostCallback(this.OnCertificationOperationCompleted);
            }
            this.InvokeAsync("Certification", new object[] { pcID, errors }, this.CertificationOperationCompleted, userState);
        }

        private void OnCertificationOperationCompleted(object arg) {
            if ((this.CertificationCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.CertificationCompleted(this, new CertificationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public event DeactivateLicenceCompletedEventHandler DeactivateLicenceCompleted;

        [SoapDocumentMethod("http://tempuri.org/DeactivateLicence", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool DeactivateLicence(int logNumber) {
            object[] results = this.Invoke("DeactivateLicence", new object[] { logNumber });
            return ((bool)(results[0]));
        }

        public void DeactivateLicenceAsync(int logNumber) {
            this.DeactivateLicenceAsync(logNumber, null);
        }

        public void DeactivateLicenceAsync(int logNumber, object userState) {
            if ((this.DeactivateLicenceOperationCompleted == null)) {
                this.DeactivateLicenceOperationCompleted = new SendOrPostCallback(this.OnDeactivateLicenceOperationCompleted);
            }
            this.InvokeAsync("DeactivateLicence", new object[] { logNumber }, this.DeactivateLicenceOperationCompleted, userState);
        }

        private void OnDeactivateLicenceOperationCompleted(object arg) {
            if ((this.DeactivateLicenceCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.DeactivateLicenceCompleted(this, new DeactivateLicenceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public event UpgradeToSubscriptionCompletedEventHandler UpgradeToSubscriptionCompleted;

        [SoapDocumentMethod("http://tempuri.org/UpgradeToSubscription", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool UpgradeToSubscription(string licenceNumber, int userID, int logNumber) {
            object[] results = this.Invoke("UpgradeToSubscription", new object[] { licenceNumber, userID, logNumber });
            return ((bool)(results[0]));
        }

        public void UpgradeToSubscriptionAsync(string licenceNumber, int userID, int logNumber) {
            this.UpgradeToSubscriptionAsync(licenceNumber, userID, logNumber, null);
        }

        public void UpgradeToSubscriptionAsync(string licenceNumber, int userID, int logNumber, object userState) {
            if ((this.UpgradeToSubscriptionOperationCompleted == null)) {
                this.UpgradeToSubscriptionOperationCompleted = new SendOrPostCallback(this.OnUpgradeToSubscriptionOperationCompleted);
            }
            this.InvokeAsync("UpgradeToSubscription", new object[] { licenceNumber, userID, logNumber }, this.UpgradeToSubscriptionOperationCompleted, userState);
        }

        private void OnUpgradeToSubscriptionOperationCompleted(object arg) {
            if ((this.UpgradeToSubscriptionCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.UpgradeToSubscriptionCompleted(this, new UpgradeToSubscriptionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public event GetLicenceExtendingInfoCompletedEventHandler GetLicenceExtendingInfoCompleted;

        [SoapDocumentMethod("http://tempuri.org/GetLicenceExtendingInfo", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public ExtendingInfoResult GetLicenceExtendingInfo(string licence, PriceDistribution distribution, int logNumber) {
            object[] results = this.Invoke("GetLicenceExtendingInfo", new object[] { licence, distribution, logNumber });
            return ((ExtendingInfoResult)(results[0]));
        }

        public void GetLicenceExtendingInfoAsync(string licence, PriceDistribution distribution, int logNumber) {
            this.GetLicenceExtendingInfoAsync(licence, distribution, logNumber, null);
        }

        public void GetLicenceExtendingInfoAsync(string licence, PriceDistribution distribution, int logNumber, object userState) {
            if ((this.GetLicenceExtendingInfoOperationCompleted == null)) {
                this.GetLicenceExtendingInfoOperationCompleted = new SendOrPostCallback(this.OnGetLicenceExtendingInfoOperationCompleted);
            }
            this.InvokeAsync("GetLicenceExtendingInfo", new object[] { licence, distribution, logNumber }, this.GetLicenceExtendingInfoOperationCompleted, userState);
        }

        private void OnGetLicenceExtendingInfoOperationCompleted(object arg) {
            if ((this.GetLicenceExtendingInfoCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.GetLicenceExtendingInfoCompleted(this, new GetLicenceExtendingInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public event ConnectToRideCompletedEventHandler ConnectToRideCompleted;

        [SoapDocumentMethod("http://tempuri.org/ConnectToRide", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public int ConnectToRide(int logNumber, string ride) {
            object[] results = this.Invoke("ConnectToRide", new object[] { logNumber, ride });
            return ((int)(results[0]));
        }

        public void ConnectToRideAsync(int logNumber, string ride) {
            this.ConnectToRideAsync(logNumber, ride, null);
        }

        public void ConnectToRideAsync(int logNumber, string ride, object userState) {
            if ((this.ConnectToRideOperationCompleted == null)) {
                this.ConnectToRideOperationCompleted = new SendOrPostCallback(this.OnConnectToRideOperationCompleted);
            }
            this.InvokeAsync("ConnectToRide", new object[] { logNumber, ride }, this.ConnectToRideOperationCompleted, userState);
        }

        private void OnConnectToRideOperationCompleted(object arg) {
            if ((this.ConnectToRideCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.ConnectToRideCompleted(this, new ConnectToRideCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public event CreateNetRideCompletedEventHandler CreateNetRideCompleted;

        [SoapDocumentMethod("http://tempuri.org/CreateNetRide", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public int CreateNetRide(int logNumber, string ride) {
            object[] results = this.Invoke("CreateNetRide", new object[] { logNumber, ride });
            return ((int)(results[0]));
        }

        public void CreateNetRideAsync(int logNumber, string ride) {
            this.CreateNetRideAsync(logNumber, ride, null);
        }

        public void CreateNetRideAsync(int logNumber, string ride, object userState) {
            if ((this.CreateNetRideOperationCompleted == null)) {
                this.CreateNetRideOperationCompleted = new SendOrPostCallback(this.OnCreateNetRideOperationCompleted);
            }
            this.InvokeAsync("CreateNetRide", new object[] { logNumber, ride }, this.CreateNetRideOperationCompleted, userState);
        }

        private void OnCreateNetRideOperationCompleted(object arg) {
            if ((this.CreateNetRideCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.CreateNetRideCompleted(this, new CreateNetRideCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public event DisconnectFromRideCompletedEventHandler DisconnectFromRideCompleted;

        [SoapDocumentMethod("http://tempuri.org/DisconnectFromRide", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public int DisconnectFromRide(int logNumber, string ride) {
            object[] results = this.Invoke("DisconnectFromRide", new object[] { logNumber, ride });
            return ((int)(results[0]));
        }

        public void DisconnectFromRideAsync(int logNumber, string ride) {
            this.DisconnectFromRideAsync(logNumber, ride, null);
        }

        public void DisconnectFromRideAsync(int logNumber, string ride, object userState) {
            if ((this.DisconnectFromRideOperationCompleted == null)) {
                this.DisconnectFromRideOperationCompleted = new SendOrPostCallback(this.OnDisconnectFromRideOperationCompleted);
            }
            this.InvokeAsync("DisconnectFromRide", new object[] { logNumber, ride }, this.DisconnectFromRideOperationCompleted, userState);
        }

        private void OnDisconnectFromRideOperationCompleted(object arg) {
            if ((this.DisconnectFromRideCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.DisconnectFromRideCompleted(this, new DisconnectFromRideCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public event DeactivateRideCompletedEventHandler DeactivateRideCompleted;

        [SoapDocumentMethod("http://tempuri.org/DeactivateRide", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public int DeactivateRide(int logNumber, string ride) {
            object[] results = this.Invoke("DeactivateRide", new object[] { logNumber, ride });
            return ((int)(results[0]));
        }

        public void DeactivateRideAsync(int logNumber, string ride) {
            this.DeactivateRideAsync(logNumber, ride, null);
        }

        public void DeactivateRideAsync(int logNumber, string ride, object userState) {
            if ((this.DeactivateRideOperationCompleted == null)) {
                this.DeactivateRideOperationCompleted = new SendOrPostCallback(this.OnDeactivateRideOperationCompleted);
            }
            this.InvokeAsync("DeactivateRide", new object[] { logNumber, ride }, this.DeactivateRideOperationCompleted, userState);
        }

        private void OnDeactivateRideOperationCompleted(object arg) {
            if ((this.DeactivateRideCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.DeactivateRideCompleted(this, new DeactivateRideCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public event RefreshRideDataCompletedEventHandler RefreshRideDataCompleted;

        [SoapDocumentMethod("http://tempuri.org/RefreshRideData", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string RefreshRideData(int logNumber, string ride) {
            object[] results = this.Invoke("RefreshRideData", new object[] { logNumber, ride });
            return ((string)(results[0]));
        }

        public void RefreshRideDataAsync(int logNumber, string ride) {
            this.RefreshRideDataAsync(logNumber, ride, null);
        }

        public void RefreshRideDataAsync(int logNumber, string ride, object userState) {
            if ((this.RefreshRideDataOperationCompleted == null)) {
                this.RefreshRideDataOperationCompleted = new SendOrPostCallback(this.OnRefreshRideDataOperationCompleted);
            }
            this.InvokeAsync("RefreshRideData", new object[] { logNumber, ride }, this.RefreshRideDataOperationCompleted, userState);
        }

        private void OnRefreshRideDataOperationCompleted(object arg) {
            if ((this.RefreshRideDataCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.RefreshRideDataCompleted(this, new RefreshRideDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public event DownloadRecordDataCompletedEventHandler DownloadRecordDataCompleted;

        [SoapDocumentMethod("http://tempuri.org/DownloadRecordData", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public DownloadRecordDataResult DownloadRecordData(int phaseID, int segment, int logNumber) {
            object[] results = this.Invoke("DownloadRecordData", new object[] { phaseID, segment, logNumber });
            return ((DownloadRecordDataResult)(results[0]));
        }

        public void DownloadRecordDataAsync(int phaseID, int segment, int logNumber) {
            this.DownloadRecordDataAsync(phaseID, segment, logNumber, null);
        }

        public void DownloadRecordDataAsync(int phaseID, int segment, int logNumber, object userState) {
            if ((this.DownloadRecordDataOperationCompleted == null)) {
                this.DownloadRecordDataOperationCompleted = new SendOrPostCallback(this.OnDownloadRecordDataOperationCompleted);
            }
            this.InvokeAsync("DownloadRecordData", new object[] { phaseID, segment, logNumber }, this.DownloadRecordDataOperationCompleted, userState);
        }

        private void OnDownloadRecordDataOperationCompleted(object arg) {
            if ((this.DownloadRecordDataCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.DownloadRecordDataCompleted(this, new DownloadRecordDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public event UploadRecordDataCompletedEventHandler UploadRecordDataCompleted;

        [SoapDocumentMethod("http://tempuri.org/UploadRecordData", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public UploadRecordDataResult UploadRecordData(byte[] data, string userName, string password, int logNumber, int segmentIndex, int partID, long fileLength) {
            object[] results = this.Invoke("UploadRecordData", new object[] { data, userName, password, logNumber, segmentIndex, partID, fileLength });
            return ((UploadRecordDataResult)(results[0]));
        }

        public void UploadRecordDataAsync(byte[] data, string userName, string password, int logNumber, int segmentIndex, int partID, long fileLength) {
            this.UploadRecordDataAsync(data, userName, password, logNumber, segmentIndex, partID, fileLength, null);
        }

        public void UploadRecordDataAsync(byte[] data, string userName, string password, int logNumber, int segmentIndex, int partID, long fileLength, object userState) {
            if ((this.UploadRecordDataOperationCompleted == null)) {
                this.UploadRecordDataOperationCompleted = new SendOrPostCallback(this.OnUploadRecordDataOperationCompleted);
            }
            this.InvokeAsync("UploadRecordData", new object[] { data, userName, password, logNumber, segmentIndex, partID, fileLength }, this.UploadRecordDataOperationCompleted, userState);
        }

        private void OnUploadRecordDataOperationCompleted(object arg) {
            if ((this.UploadRecordDataCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.UploadRecordDataCompleted(this, new UploadRecordDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public event GetServerTimeUTCCompletedEventHandler GetServerTimeUTCCompleted;

        [SoapDocumentMethod("http://tempuri.org/GetServerTimeUTC", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public System.DateTime GetServerTimeUTC() {
            object[] results = this.Invoke("GetServerTimeUTC", new object[] {  });
            return ((System.DateTime)(results[0]));
        }

        public void GetServerTimeUTCAsync() {
            this.GetServerTimeUTCAsync(null);
        }

        public void GetServerTimeUTCAsync(object userState) {
            if ((this.GetServerTimeUTCOperationCompleted == null)) {
                this.GetServerTimeUTCOperationCompleted = new SendOrPostCallback(this.OnGetServerTimeUTCOperationCompleted);
            }
            this.InvokeAsync("GetServerTimeUTC", new object[] {  }, this.GetServerTimeUTCOperationCompleted, userState);
        }

        private void OnGetServerTimeUTCOperationCompleted(object arg) {
            if ((this.GetServerTimeUTCCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.GetServerTimeUTCCompleted(this, new GetServerTimeUTCCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public event GetTrackRecordListCompletedEventHandler GetTrackRecordListCompleted;

        [SoapDocumentMethod("http://tempuri.org/GetTrackRecordList", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string GetTrackRecordList(int trackGID, string geometryHash, int logNumber) {
            object[] results = this.Invoke("GetTrackRecordList", new object[] { trackGID, geometryHash, logNumber });
            return ((string)(results[0]));
        }

        public void GetTrackRecordListAsync(int trackGID, string geometryHash, int logNumber) {
            this.GetTrackRecordListAsync(trackGID, geometryHash, logNumber, null);
        }

        public void GetTrackRecordListAsync(int trackGID, string geometryHash, int logNumber, object userState) {
            if ((this.GetTrackRecordListOperationCompleted == null)) {
                this.GetTrackRecordListOperationCompleted = new SendOrPostCallback(this.OnGetTrackRecordListOperationCompleted);
            }
            this.InvokeAsync("GetTrackRecordList", new object[] { trackGID, geometryHash, logNumber }, this.GetTrackRecordListOperationCompleted, userState);
        }

        private void OnGetTrackRecordListOperationCompleted(object arg) {
            if ((this.GetTrackRecordListCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.GetTrackRecordListCompleted(this, new GetTrackRecordListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public event UpdateTrackListCompletedEventHandler UpdateTrackListCompleted;

        [SoapDocumentMethod("http://tempuri.org/UpdateTrackList", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool UpdateTrackList(int logNumber) {
            object[] results = this.Invoke("UpdateTrackList", new object[] { logNumber });
            return ((bool)(results[0]));
        }

        public void UpdateTrackListAsync(int logNumber) {
            this.UpdateTrackListAsync(logNumber, null);
        }

        public void UpdateTrackListAsync(int logNumber, object userState) {
            if ((this.UpdateTrackListOperationCompleted == null)) {
                this.UpdateTrackListOperationCompleted = new SendOrPostCallback(this.OnUpdateTrackListOperationCompleted);
            }
            this.InvokeAsync("UpdateTrackList", new object[] { logNumber }, this.UpdateTrackListOperationCompleted, userState);
        }

        private void OnUpdateTrackListOperationCompleted(object arg) {
            if ((this.UpdateTrackListCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.UpdateTrackListCompleted(this, new UpdateTrackListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public event StopUploadingCompletedEventHandler StopUploadingCompleted;

        [SoapDocumentMethod("http://tempuri.org/StopUploading", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public int StopUploading(int trackGID, int logNumber) {
            object[] results = this.Invoke("StopUploading", new object[] { trackGID, logNumber });
            return ((int)(results[0]));
        }

        public void StopUploadingAsync(int trackGID, int logNumber) {
            this.StopUploadingAsync(trackGID, logNumber, null);
        }

        public void StopUploadingAsync(int trackGID, int logNumber, object userState) {
            if ((this.StopUploadingOperationCompleted == null)) {
                this.StopUploadingOperationCompleted = new SendOrPostCallback(this.OnStopUploadingOperationCompleted);
            }
            this.InvokeAsync("StopUploading", new object[] { trackGID, logNumber }, this.StopUploadingOperationCompleted, userState);
        }

        private void OnStopUploadingOperationCompleted(object arg) {
            if ((this.StopUploadingCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.StopUploadingCompleted(this, new StopUploadingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public event SetTrackDataCompletedEventHandler SetTrackDataCompleted;

        [SoapDocumentMethod("http://tempuri.org/SetTrackData", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public SetTrackDataResult SetTrackData(string track, string geLocation, string password, long videoSize, int logNumber) {
            object[] results = this.Invoke("SetTrackData", new object[] { track, geLocation, password, videoSize, logNumber });
            return ((SetTrackDataResult)(results[0]));
        }

        public void SetTrackDataAsync(string track, string geLocation, string password, long videoSize, int logNumber) {
            this.SetTrackDataAsync(track, geLocation, password, videoSize, logNumber, null);
        }

        public void SetTrackDataAsync(string track, string geLocation, string password, long videoSize, int logNumber, object userState) {
            if ((this.SetTrackDataOperationCompleted == null)) {
                this.SetTrackDataOperationCompleted = new SendOrPostCallback(this.OnSetTrackDataOperationCompleted);
            }
            this.InvokeAsync("SetTrackData", new object[] { track, geLocation, password, videoSize, logNumber }, this.SetTrackDataOperationCompleted, userState);
        }

        private void OnSetTrackDataOperationCompleted(object arg) {
            if ((this.SetTrackDataCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.SetTrackDataCompleted(this, new SetTrackDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public event SetTrackFilePartCompletedEventHandler SetTrackFilePartCompleted;

        [SoapDocumentMethod("http://tempuri.org/SetTrackFilePart", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public int SetTrackFilePart(int trackID, int logNumber, int partType, string fileName, int segment, long fileLength, byte[] data) {
            object[] results = this.Invoke("SetTrackFilePart", new object[] { trackID, logNumber, partType, fileName, segment, fileLength, data });
            return ((int)(results[0]));
        }

        public void SetTrackFilePartAsync(int trackID, int logNumber, int partType, string fileName, int segment, long fileLength, byte[] data) {
            this.SetTrackFilePartAsync(trackID, logNumber, partType, fileName, segment, fileLength, data, null);
        }

        public void SetTrackFilePartAsync(int trackID, int logNumber, int partType, string fileName, int segment, long fileLength, byte[] data, object userState) {
            if ((this.SetTrackFilePartOperationCompleted == null)) {
                this.SetTrackFilePartOperationCompleted = new SendOrPostCallback(this.OnSetTrackFilePartOperationCompleted);
            }
            this.InvokeAsync("SetTrackFilePart", new object[] { trackID, logNumber, partType, fileName, segment, fileLength, data }, this.SetTrackFilePartOperationCompleted, userState);
        }

        private void OnSetTrackFilePartOperationCompleted(object arg) {
            if ((this.SetTrackFilePartCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.SetTrackFilePartCompleted(this, new SetTrackFilePartCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public event GetRoutesListCompletedEventHandler GetRoutesListCompleted;

        [SoapDocumentMethod("http://tempuri.org/GetRoutesList", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public GetRoutesListResult GetRoutesList(int logNumber, int segment, int listID) {
            object[] results = this.Invoke("GetRoutesList", new object[] { logNumber, segment, listID });
            return ((GetRoutesListResult)(results[0]));
        }

        public void GetRoutesListAsync(int logNumber, int segment, int listID) {
            this.GetRoutesListAsync(logNumber, segment, listID, null);
        }

        public void GetRoutesListAsync(int logNumber, int segment, int listID, object userState) {
            if ((this.GetRoutesListOperationCompleted == null)) {
                this.GetRoutesListOperationCompleted = new SendOrPostCallback(this.OnGetRoutesListOperationCompleted);
            }
            this.InvokeAsync("GetRoutesList", new object[] { logNumber, segment, listID }, this.GetRoutesListOperationCompleted, userState);
        }

        private void OnGetRoutesListOperationCompleted(object arg) {
            if ((this.GetRoutesListCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.GetRoutesListCompleted(this, new GetRoutesListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public event ImportTrackFromRecordCompletedEventHandler ImportTrackFromRecordCompleted;

        [SoapDocumentMethod("http://tempuri.org/ImportTrackFromRecord", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public int ImportTrackFromRecord(int recordID, int trackID, string name, string description) {
            object[] results = this.Invoke("ImportTrackFromRecord", new object[] { recordID, trackID, name, description });
            return ((int)(results[0]));
        }

        public void ImportTrackFromRecordAsync(int recordID, int trackID, string name, string description) {
            this.ImportTrackFromRecordAsync(recordID, trackID, name, description, null);
        }

        public void ImportTrackFromRecordAsync(int recordID, int trackID, string name, string description, object userState) {
            if ((this.ImportTrackFromRecordOperationCompleted == null)) {
                this.ImportTrackFromRecordOperationCompleted = new SendOrPostCallback(this.OnImportTrackFromRecordOperationCompleted);
            }
            this.InvokeAsync("ImportTrackFromRecord", new object[] { recordID, trackID, name, description }, this.ImportTrackFromRecordOperationCompleted, userState);
        }

        private void OnImportTrackFromRecordOperationCompleted(object arg) {
            if ((this.ImportTrackFromRecordCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.ImportTrackFromRecordCompleted(this, new ImportTrackFromRecordCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public event GeometryReconstructionCompletedEventHandler GeometryReconstructionCompleted;

        [SoapDocumentMethod("http://tempuri.org/GeometryReconstruction", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void GeometryReconstruction(string city) {
            this.Invoke("GeometryReconstruction", new object[] { city });
        }

        public void GeometryReconstructionAsync(string city) {
            this.GeometryReconstructionAsync(city, null);
        }

        public void GeometryReconstructionAsync(string city, object userState) {
            if ((this.GeometryReconstructionOperationCompleted == null)) {
                this.GeometryReconstructionOperationCompleted = new SendOrPostCallback(this.OnGeometryReconstructionOperationCompleted);
            }
            this.InvokeAsync("GeometryReconstruction", new object[] { city }, this.GeometryReconstructionOperationCompleted, userState);
        }

        private void OnGeometryReconstructionOperationCompleted(object arg) {
            if ((this.GeometryReconstructionCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.GeometryReconstructionCompleted(this, new AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public event TracksReconstructionCompletedEventHandler TracksReconstructionCompleted;

        [SoapDocumentMethod("http://tempuri.org/TracksReconstruction", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void TracksReconstruction(int logNumber) {
            this.Invoke("TracksReconstruction", new object[] { logNumber });
        }

        public void TracksReconstructionAsync(int logNumber) {
            this.TracksReconstructionAsync(logNumber, null);
        }

        public void TracksReconstructionAsync(int logNumber, object userState) {
            if ((this.TracksReconstructionOperationCompleted == null)) {
                this.TracksReconstructionOperationCompleted = new SendOrPostCallback(this.OnTracksReconstructionOperationCompleted);
            }
            this.InvokeAsync("TracksReconstruction", new object[] { logNumber }, this.TracksReconstructionOperationCompleted, userState);
        }

        private void OnTracksReconstructionOperationCompleted(object arg) {
            if ((this.TracksReconstructionCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.TracksReconstructionCompleted(this, new AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public event DownloadUserCompletedEventHandler DownloadUserCompleted;

        [SoapDocumentMethod("http://tempuri.org/DownloadUser", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string DownloadUser(string userName, string password, int logNumber) {
            object[] results = this.Invoke("DownloadUser", new object[] { userName, password, logNumber });
            return ((string)(results[0]));
        }

        public void DownloadUserAsync(string userName, string password, int logNumber) {
            this.DownloadUserAsync(userName, password, logNumber, null);
        }

        public void DownloadUserAsync(string userName, string password, int logNumber, object userState) {
            if ((this.DownloadUserOperationCompleted == null)) {
                this.DownloadUserOperationCompleted = new SendOrPostCallback(this.OnDownloadUserOperationCompleted);
            }
            this.InvokeAsync("DownloadUser", new object[] { userName, password, logNumber }, this.DownloadUserOperationCompleted, userState);
        }

        private void OnDownloadUserOperationCompleted(object arg) {
            if ((this.DownloadUserCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.DownloadUserCompleted(this, new DownloadUserCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public event GetProfileRidesListCompletedEventHandler GetProfileRidesListCompleted;

        [SoapDocumentMethod("http://tempuri.org/GetProfileRidesList", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string GetProfileRidesList(string userName, string password, int logNumber) {
            object[] results = this.Invoke("GetProfileRidesList", new object[] { userName, password, logNumber });
            return ((string)(results[0]));
        }

        public void GetProfileRidesListAsync(string userName, string password, int logNumber) {
            this.GetProfileRidesListAsync(userName, password, logNumber, null);
        }

        public void GetProfileRidesListAsync(string userName, string password, int logNumber, object userState) {
            if ((this.GetProfileRidesListOperationCompleted == null)) {
                this.GetProfileRidesListOperationCompleted = new SendOrPostCallback(this.OnGetProfileRidesListOperationCompleted);
            }
            this.InvokeAsync("GetProfileRidesList", new object[] { userName, password, logNumber }, this.GetProfileRidesListOperationCompleted, userState);
        }

        private void OnGetProfileRidesListOperationCompleted(object arg) {
            if ((this.GetProfileRidesListCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.GetProfileRidesListCompleted(this, new GetProfileRidesListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public event UploadUserSyncCompletedEventHandler UploadUserSyncCompleted;

        [SoapDocumentMethod("http://tempuri.org/UploadUserSync", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public System.DateTime UploadUserSync(string user, int logNumber) {
            object[] results = this.Invoke("UploadUserSync", new object[] { user, logNumber });
            return ((System.DateTime)(results[0]));
        }

        public void UploadUserSyncAsync(string user, int logNumber) {
            this.UploadUserSyncAsync(user, logNumber, null);
        }

        public void UploadUserSyncAsync(string user, int logNumber, object userState) {
            if ((this.UploadUserSyncOperationCompleted == null)) {
                this.UploadUserSyncOperationCompleted = new SendOrPostCallback(this.OnUploadUserSyncOperationCompleted);
            }
            this.InvokeAsync("UploadUserSync", new object[] { user, logNumber }, this.UploadUserSyncOperationCompleted, userState);
        }

        private void OnUploadUserSyncOperationCompleted(object arg) {
            if ((this.UploadUserSyncCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.UploadUserSyncCompleted(this, new UploadUserSyncCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public event FindUserCompletedEventHandler FindUserCompleted;

        [SoapDocumentMethod("http://tempuri.org/FindUser", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public FindUsersResult[] FindUser(string userName, string lastName, string firstName, string team, string city, int country, int logNumber) {
            object[] results = this.Invoke("FindUser", new object[] { userName, lastName, firstName, team, city, country, logNumber });
            return ((FindUsersResult[])(results[0]));
        }

        public void FindUserAsync(string userName, string lastName, string firstName, string team, string city, int country, int logNumber) {
            this.FindUserAsync(userName, lastName, firstName, team, city, country, logNumber, null);
        }

        public void FindUserAsync(string userName, string lastName, string firstName, string team, string city, int country, int logNumber, object userState) {
            if ((this.FindUserOperationCompleted == null)) {
                this.FindUserOperationCompleted = new SendOrPostCallback(this.OnFindUserOperationCompleted);
            }
            this.InvokeAsync("FindUser", new object[] { userName, lastName, firstName, team, city, country, logNumber }, this.FindUserOperationCompleted, userState);
        }

        private void OnFindUserOperationCompleted(object arg) {
            if ((this.FindUserCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.FindUserCompleted(this, new FindUserCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public event UsersListUpdateCompletedEventHandler UsersListUpdateCompleted;

        [SoapDocumentMethod("http://tempuri.org/UsersListUpdate", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string UsersListUpdate(int logNumber, string list) {
            object[] results = this.Invoke("UsersListUpdate", new object[] { logNumber, list });
            return ((string)(results[0]));
        }

        public void UsersListUpdateAsync(int logNumber, string list) {
            this.UsersListUpdateAsync(logNumber, list, null);
        }

        public void UsersListUpdateAsync(int logNumber, string list, object userState) {
            if ((this.UsersListUpdateOperationCompleted == null)) {
                this.UsersListUpdateOperationCompleted = new SendOrPostCallback(this.OnUsersListUpdateOperationCompleted);
            }
            this.InvokeAsync("UsersListUpdate", new object[] { logNumber, list }, this.UsersListUpdateOperationCompleted, userState);
        }

        private void OnUsersListUpdateOperationCompleted(object arg) {
            if ((this.UsersListUpdateCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.UsersListUpdateCompleted(this, new UsersListUpdateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public event GetTrackDataCompletedEventHandler GetTrackDataCompleted;

        [SoapDocumentMethod("http://tempuri.org/GetTrackData", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string GetTrackData(int trackGID, int logNumber) {
            object[] results = this.Invoke("GetTrackData", new object[] { trackGID, logNumber });
            return ((string)(results[0]));
        }

        public void GetTrackDataAsync(int trackGID, int logNumber) {
            this.GetTrackDataAsync(trackGID, logNumber, null);
        }

        public void GetTrackDataAsync(int trackGID, int logNumber, object userState) {
            if ((this.GetTrackDataOperationCompleted == null)) {
                this.GetTrackDataOperationCompleted = new SendOrPostCallback(this.OnGetTrackDataOperationCompleted);
            }
            this.InvokeAsync("GetTrackData", new object[] { trackGID, logNumber }, this.GetTrackDataOperationCompleted, userState);
        }

        private void OnGetTrackDataOperationCompleted(object arg) {
            if ((this.GetTrackDataCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.GetTrackDataCompleted(this, new GetTrackDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public event GetTrackFilePartCompletedEventHandler GetTrackFilePartCompleted;

        [SoapDocumentMethod("http://tempuri.org/GetTrackFilePart", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public GetTrackFilePartResult GetTrackFilePart(int trackGID, int partType, string partName, int segment, int logNumber) {
            object[] results = this.Invoke("GetTrackFilePart", new object[] { trackGID, partType, partName, segment, logNumber });
            return ((GetTrackFilePartResult)(results[0]));
        }

        public void GetTrackFilePartAsync(int trackGID, int partType, string partName, int segment, int logNumber) {
            this.GetTrackFilePartAsync(trackGID, partType, partName, segment, logNumber, null);
        }

        public void GetTrackFilePartAsync(int trackGID, int partType, string partName, int segment, int logNumber, object userState) {
            if ((this.GetTrackFilePartOperationCompleted == null)) {
                this.GetTrackFilePartOperationCompleted = new SendOrPostCallback(this.OnGetTrackFilePartOperationCompleted);
            }
            this.InvokeAsync("GetTrackFilePart", new object[] { trackGID, partType, partName, segment, logNumber }, this.GetTrackFilePartOperationCompleted, userState);
        }

        private void OnGetTrackFilePartOperationCompleted(object arg) {
            if ((this.GetTrackFilePartCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.GetTrackFilePartCompleted(this, new GetTrackFilePartCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public event GetUpdateSegmentCompletedEventHandler GetUpdateSegmentCompleted;

        [SoapDocumentMethod("http://tempuri.org/GetUpdateSegment", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public byte[] GetUpdateSegment(int updateID, int segment) {
            object[] results = this.Invoke("GetUpdateSegment", new object[] { updateID, segment });
            return ((byte[])(results[0]));
        }

        public void GetUpdateSegmentAsync(int updateID, int segment) {
            this.GetUpdateSegmentAsync(updateID, segment, null);
        }

        public void GetUpdateSegmentAsync(int updateID, int segment, object userState) {
            if ((this.GetUpdateSegmentOperationCompleted == null)) {
                this.GetUpdateSegmentOperationCompleted = new SendOrPostCallback(this.OnGetUpdateSegmentOperationCompleted);
            }
            this.InvokeAsync("GetUpdateSegment", new object[] { updateID, segment }, this.GetUpdateSegmentOperationCompleted, userState);
        }

        private void OnGetUpdateSegmentOperationCompleted(object arg) {
            if ((this.GetUpdateSegmentCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.GetUpdateSegmentCompleted(this, new GetUpdateSegmentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }

    public delegate void CertificationCompletedEventHandler(object sender, CertificationCompletedEventArgs e);

    public partial class CertificationCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal CertificationCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public CertificateResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((CertificateResult)(this.results[0]));
            }
        }
    }

    public delegate void DeactivateLicenceCompletedEventHandler(object sender, DeactivateLicenceCompletedEventArgs e);

    public partial class DeactivateLicenceCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal DeactivateLicenceCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }

    public delegate void UpgradeToSubscriptionCompletedEventHandler(object sender, UpgradeToSubscriptionCompletedEventArgs e);

    public partial class UpgradeToSubscriptionCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal UpgradeToSubscriptionCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }

    public delegate void GetLicenceExtendingInfoCompletedEventHandler(object sender, GetLicenceExtendingInfoCompletedEventArgs e);

    public partial class GetLicenceExtendingInfoCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal GetLicenceExtendingInfoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public ExtendingInfoResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ExtendingInfoResult)(this.results[0]));
            }
        }
    }

    public delegate void ConnectToRideCompletedEventHandler(object sender, ConnectToRideCompletedEventArgs e);

    public partial class ConnectToRideCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal ConnectToRideCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public int Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((int)(this.results[0]));
            }
        }
    }

    public delegate void CreateNetRideCompletedEventHandler(object sender, CreateNetRideCompletedEventArgs e);

    public partial class CreateNetRideCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal CreateNetRideCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public int Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((int)(this.results[0]));
            }
        }
    }

    public delegate void DisconnectFromRideCompletedEventHandler(object sender, DisconnectFromRideCompletedEventArgs e);

    public partial class DisconnectFromRideCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal DisconnectFromRideCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public int Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((int)(this.results[0]));
            }
        }
    }

    public delegate void DeactivateRideCompletedEventHandler(object sender, DeactivateRideCompletedEventArgs e);

    public partial class DeactivateRideCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal DeactivateRideCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public int Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((int)(this.results[0]));
            }
        }
    }

    public delegate void RefreshRideDataCompletedEventHandler(object sender, RefreshRideDataCompletedEventArgs e);

    public partial class RefreshRideDataCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal RefreshRideDataCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public delegate void DownloadRecordDataCompletedEventHandler(object sender, DownloadRecordDataCompletedEventArgs e);

    public partial class DownloadRecordDataCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal DownloadRecordDataCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public DownloadRecordDataResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((DownloadRecordDataResult)(this.results[0]));
            }
        }
    }

    public delegate void UploadRecordDataCompletedEventHandler(object sender, UploadRecordDataCompletedEventArgs e);

    public partial class UploadRecordDataCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal UploadRecordDataCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public UploadRecordDataResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((UploadRecordDataResult)(this.results[0]));
            }
        }
    }

    public delegate void GetServerTimeUTCCompletedEventHandler(object sender, GetServerTimeUTCCompletedEventArgs e);

    public partial class GetServerTimeUTCCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal GetServerTimeUTCCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public System.DateTime Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((System.DateTime)(this.results[0]));
            }
        }
    }

    public delegate void GetTrackRecordListCompletedEventHandler(object sender, GetTrackRecordListCompletedEventArgs e);

    public partial class GetTrackRecordListCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal GetTrackRecordListCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public delegate void UpdateTrackListCompletedEventHandler(object sender, UpdateTrackListCompletedEventArgs e);

    public partial class UpdateTrackListCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal UpdateTrackListCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }

    public delegate void StopUploadingCompletedEventHandler(object sender, StopUploadingCompletedEventArgs e);

    public partial class StopUploadingCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal StopUploadingCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public int Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((int)(this.results[0]));
            }
        }
    }

    public delegate void SetTrackDataCompletedEventHandler(object sender, SetTrackDataCompletedEventArgs e);

    public partial class SetTrackDataCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal SetTrackDataCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public SetTrackDataResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SetTrackDataResult)(this.results[0]));
            }
        }
    }

    public delegate void SetTrackFilePartCompletedEventHandler(object sender, SetTrackFilePartCompletedEventArgs e);

    public partial class SetTrackFilePartCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal SetTrackFilePartCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public int Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((int)(this.results[0]));
            }
        }
    }

    public delegate void GetRoutesListCompletedEventHandler(object sender, GetRoutesListCompletedEventArgs e);

    public partial class GetRoutesListCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal GetRoutesListCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public GetRoutesListResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((GetRoutesListResult)(this.results[0]));
            }
        }
    }

    public delegate void ImportTrackFromRecordCompletedEventHandler(object sender, ImportTrackFromRecordCompletedEventArgs e);

    public partial class ImportTrackFromRecordCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal ImportTrackFromRecordCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public int Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((int)(this.results[0]));
            }
        }
    }

    public delegate void GeometryReconstructionCompletedEventHandler(object sender, AsyncCompletedEventArgs e);

    public delegate void TracksReconstructionCompletedEventHandler(object sender, AsyncCompletedEventArgs e);

    public delegate void DownloadUserCompletedEventHandler(object sender, DownloadUserCompletedEventArgs e);

    public partial class DownloadUserCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal DownloadUserCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public delegate void GetProfileRidesListCompletedEventHandler(object sender, GetProfileRidesListCompletedEventArgs e);

    public partial class GetProfileRidesListCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal GetProfileRidesListCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public delegate void UploadUserSyncCompletedEventHandler(object sender, UploadUserSyncCompletedEventArgs e);

    public partial class UploadUserSyncCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal UploadUserSyncCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public System.DateTime Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((System.DateTime)(this.results[0]));
            }
        }
    }

    public delegate void FindUserCompletedEventHandler(object sender, FindUserCompletedEventArgs e);

    public partial class FindUserCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal FindUserCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public FindUsersResult[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((FindUsersResult[])(this.results[0]));
            }
        }
    }

    public delegate void UsersListUpdateCompletedEventHandler(object sender, UsersListUpdateCompletedEventArgs e);

    public partial class UsersListUpdateCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal UsersListUpdateCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public delegate void GetTrackDataCompletedEventHandler(object sender, GetTrackDataCompletedEventArgs e);

    public partial class GetTrackDataCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal GetTrackDataCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public delegate void GetTrackFilePartCompletedEventHandler(object sender, GetTrackFilePartCompletedEventArgs e);

    public partial class GetTrackFilePartCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal GetTrackFilePartCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public GetTrackFilePartResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((GetTrackFilePartResult)(this.results[0]));
            }
        }
    }

    public delegate void GetUpdateSegmentCompletedEventHandler(object sender, GetUpdateSegmentCompletedEventArgs e);

    public partial class GetUpdateSegmentCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal GetUpdateSegmentCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public byte[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }
    }
}
