/*
 * Asks the service for the prices of extending a licence and answers price queries from the stored
 * reply. The constructor binds the completion handler, and Initialize subscribes it to
 * GetLicenceExtendingInfoCompleted. CallWebMethod starts the asynchronous call with the licence
 * number, the mapped distribution and the log number. SuccessAction keeps the reply for GetPrice
 * and TestLicence, and Dispose unsubscribes the handler before the base clean-up.
 */
using System;
using System.ComponentModel;
using Data;

namespace NetSync.Operations {
    /// <summary>
    /// GET PRICES FROM NET
    /// </summary>
    public class NetLicenceExtensionInfoOperation : NetOperationLoged {

        /// <summary>
        /// Leaves licence and handler null and distribution at HOME.
        /// </summary>
        public NetLicenceExtensionInfoOperation() {}
        private string licence = null;
        private RENVEVIAService.ExtendingInfoResult result = null;

        public string LicenceNumber {
            get {
                return licence;
            }
        }
        /// <summary>
        /// False until a reply has been stored.
        /// </summary>
        public bool TestLicence {
            get {
                if(result == null) return false;
                return result.TestLicence;
            }
        }

        //event handlers
        private RENVEVIAService.GetLicenceExtendingInfoCompletedEventHandler handler = null;

        private ExtensionDistributionInfo distribution = ExtensionDistributionInfo.HOME;
        
        public ExtensionDistributionInfo Distribution {
            get {
                return distribution;
            }
        }

        public enum ExtensionPeriodInfo {
            MONTHS_6 = 0,
            MONTHS_12 = 1,
            MONTHS_24 = 2
        }
        /// <summary>
        /// These values belong to the operation. CallWebMethod maps Distribution to the service's
        /// enum by member, not by numeric value.
        /// </summary>
        public enum ExtensionDistributionInfo {
            PROFI = 0,
            HOME = 1
        }
        public enum ExtensionCurrencyInfo {
            CZK = 0,
            EUR = 1
        }
        /// <summary>
        /// Return price of licence extension for specified variables
        /// </summary>
        /// <param name="currency"></param>
        /// <param name="period"></param>
        /// <returns></returns>
        public float GetPrice(ExtensionCurrencyInfo currency,ExtensionPeriodInfo period) {
            // Returns 0 before any reply and for a period outside the three members. Any currency
            // other than CZK is read as EUR. Example: (EUR, MONTHS_12) returns Price12_eur.
            if(result == null) return 0;
            switch(period) {
                case ExtensionPeriodInfo.MONTHS_6: {
                        if(currency == ExtensionCurrencyInfo.CZK) {
                            return result.Price6_czk;
                        } else {
                            return result.Price6_eur;
                        }
                    }
                case ExtensionPeriodInfo.MONTHS_12: {
                        if(currency == ExtensionCurrencyInfo.CZK) {
                            return result.Price12_czk;
                        } else {
                            return result.Price12_eur;
                        }
                    }
                case ExtensionPeriodInfo.MONTHS_24: {
                        if(currency == ExtensionCurrencyInfo.CZK) {
                            return result.Price24_czk;
                        } else {
                            return result.Price24_eur;
                        }
                    }
            }
            return 0;
        }


        /// <summary>
        /// Because this is true, ClearHotOperations removes the operation while it is not running.
        /// </summary>
        public override bool HotOperation {
            get {
                return true;
            }
        }

        public NetLicenceExtensionInfoOperation(string _licence,ExtensionDistributionInfo _distrib) {
            this.distribution = _distrib;
            this.licence = _licence;
            handler = new RENVEVIAService.GetLicenceExtendingInfoCompletedEventHandler(ResultProccessing);
        }


        /// <summary>
        /// A null result sets attempt to 999 and ends through BadEndAction without storing
        /// anything, so GetPrice keeps returning 0.
        /// </summary>
        protected override void SuccessAction(AsyncCompletedEventArgs e) {
            try {
                RENVEVIAService.GetLicenceExtendingInfoCompletedEventArgs a = (RENVEVIAService.GetLicenceExtendingInfoCompletedEventArgs)e;
                if(a.Result == null) {
                    //bad action - do not raise success action
                    attempt = 999;
                    BadEndAction();
                    return;
                }
                result = a.Result;
                base.SuccessAction(e);
            } catch(Exception ex) {
                // Any exception, including a failed cast of e, marks the operation finished with
                // error and the general error text, and skips base.SuccessAction.
                attempt = 999;
                error = true;
                finish = true;
                running = false;
                errorDescription = Resource.OperationErrorGeneral;
                Program.ProgramError(ex);
            }
        }

        /// <summary>
        /// Unsubscribes before clearing service, so a reply arriving after disposal no longer
        /// reaches ResultProccessing.
        /// </summary>
        public override void Dispose() {
            if(service != null) {
                service.GetLicenceExtendingInfoCompleted -= handler;
                service = null;
            }
            base.Dispose();
        }

        protected override void CallWebMethod() {
            // HOME is the starting value, so any distribution value other than the two members is
            // sent as HOME.
            RENVEVIAService.PriceDistribution d = RENVEVIAService.PriceDistribution.HOME;
            switch(this.Distribution) {
                case ExtensionDistributionInfo.HOME: {
                        d = RENVEVIAService.PriceDistribution.HOME;
                        break;
                    }
                case ExtensionDistributionInfo.PROFI: {
                        d = RENVEVIAService.PriceDistribution.PROFI;
                        break;
                    }
            }
            service.GetLicenceExtendingInfoAsync(licence,d,this.logNumber);
        }

        /// <summary>
        /// Subscribes after base.Initialize. Each instance adds its own handler, which Dispose
        /// removes again.
        /// </summary>
        internal override void Initialize(RENVEVIAService.RENVEVIAService s) {
            base.Initialize(s);
            service.GetLicenceExtendingInfoCompleted += handler;
        }
    }
}
