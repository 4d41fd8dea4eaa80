/*
 * Runs the licence certification call against the web service and exposes its reply. CallWebMethod
 * sends the program identity and the saved error log. The completion event, wired up in Initialize
 * and detached in Dispose, reaches SuccessAction, which stores the result, clears the error log,
 * picks an error message for known failure codes and builds update information when a newer
 * version is reported. The read-only properties derive licence state from the stored result and
 * return fixed defaults until a result has arrived.
 */
using System;
using System.Xml.Serialization;

namespace NetSync.Operations
{
    public class NetCertification : NetOperation
    {
        /// <summary>
        /// Null until a reply has been processed; every property below checks this first and falls
        /// back to a default.
        /// </summary>
        RENVEVIAService.CertificateResult result = null;
        RENVEVIAService.CertificationCompletedEventHandler handler;
        /// <summary>
        /// Stays null unless a reply reports an ActualVersion above zero.
        /// </summary>
        public ApplicationUpdateInfo updateInfo = null;
        [XmlIgnore]
        public int LogNumber
        {
            get
            {
                // -1 stands for no certification result yet.
                if (result == null)
                    return -1;
                return result.LogID;
            }
        }
        [XmlIgnore]
        public string Minimum_GE_Version
        {
            get
            {
                if (result == null)
                    return null;
                return result.minGeVersion;
            }
        }
        [XmlIgnore]
        public int FreeDays
        {
            get
            {
                if (result == null)
                    return 0;

                // Trial days left out of 14, never below zero: 5 running days give 9, and 20 give
                // 0.
                return Math.Max(0, 14 - result.PCRunningDays);
            }
        }
        [XmlIgnore]
        public bool IsSubscrision
        {
            get
            {
                if (result == null)
                    return false;

                // A reply with a real expiry date counts as a subscription; DateTime.MinValue
                // means no expiry was given.
                return result.ExpireDate != DateTime.MinValue;
            }
        }
        [XmlIgnore]
        public DateTime ExpirationDate
        {
            get
            {
                if (result == null)
                    return DateTime.MinValue;

                return result.ExpireDate;
            }
        }
        [XmlIgnore]
        public ApplicationUpdateInfo UpdateInfo
        {
            get
            {
                return updateInfo;
            }
        }

        #region overrides
        [XmlIgnore]
        public TimeSpan CertificationAge
        {
            get
            {
                TimeSpan s = (DateTime.Now - strtTime);

                // A negative age, as after the system clock is set back, is reported as zero, and
                // the start time moves to now so later reads count from there.
                if (s.TotalSeconds < 0)
                {
                    s = TimeSpan.Zero;
                    strtTime = DateTime.Now;
                }
                
                return s;
            }
        }
        public CertificationResult CertificationStatus
        {
            get
            {
                // Codes are checked in this order, so -14 matches before the general below -10
                // rule. For example, -12 falls through to ActivationError, -4, -2 and -1 end as
                // InternalError, and zero or above is Success.
                if (result == null)
                    return CertificationResult.NotFinished;

                if (result.ReturnCode == -5)
                {
                    return CertificationResult.OutOfService;
                }

                if (result.ReturnCode == -3)
                {
                    return CertificationResult.PCBanned;
                }
                if (result.ReturnCode == -14)
                {
                    return CertificationResult.CriticalUpdateError;
                }

                if (result.ReturnCode == -6)
                {
                    return CertificationResult.LicenceExpired;
                }
                if (result.ReturnCode == -7)
                {
                    return CertificationResult.TestLicenceLimit;
                }

                if (result.ReturnCode < -10)
                {
                    return CertificationResult.ActivationError;
                }

                if (result.ReturnCode < 0)
                {
                    return CertificationResult.InternalError;
                }

                return CertificationResult.Success;
            }
        }

        public NetCertification()
        {
            // The handler is created once and kept, so Dispose can remove the same delegate that
            // Initialize added.
            handler = new RENVEVIAService.CertificationCompletedEventHandler(this.ResultProccessing);
        }

        public override bool HotOperation
        {
            get { return true; }
        }

        internal override void Initialize(RENVEVIAService.RENVEVIAService s)
        {
            base.Initialize(s);
            // Resets the attempt counter before the completion handler is attached for a new run.
            attempt = 0;
            service.CertificationCompleted += handler;
        }

        public override void Dispose()
        {
            base.Dispose();
            if (service != null)
            {
                service.CertificationCompleted -= handler;
                service = null;
            }
        }

        protected override void SuccessAction(System.ComponentModel.AsyncCompletedEventArgs e)
        {
            try
            {
                RENVEVIAService.CertificationCompletedEventArgs el =
                (RENVEVIAService.CertificationCompletedEventArgs)e;

                // Stored before the base step so the status properties reflect this reply from
                // here on.
                result = el.Result;
                base.SuccessAction(e);
                //Clear Errors from last session
                Program.ErrorManager.Errors.Clear();
                Program.ErrorManager.Save();


                // Only these codes set a message; other codes, such as -5, -14 or zero, leave
                // errorDescription unchanged.
                switch (result.ReturnCode)
                {
                    case -13:
                        {
                            errorDescription = Resource.OpreationCertificateNoActivations;
                            break;
                        }
                    case -12:
                        {
                            errorDescription = Resource.OpreationCertificateActivateGeneral;
                            break;
                        }
                    case -11:
                        {
                            errorDescription = Resource.OpreationCertificateBadSerialNumber;
                            break;
                        }
                    case -4:
                        {
                            errorDescription = Resource.OparationCertificateGeneral;
                            break;
                        }
                    case -3:
                        {
                            errorDescription = Resource.OparationCertificateBaned;
                            break;
                        }
                    case -2:
                        {
                            errorDescription = Resource.OperationCertificateRemapError;
                            break;
                        }
                    case -1:
                        {
                            errorDescription = Resource.OparationCertificatePCIDError;
                            break;
                        }

                    case -6:
                        {
                            errorDescription = Resource.OparationCertificateLicenceExpired;
                            break;
                        }

                    case -7:
                        {
                            errorDescription = Resource.OparationCertificateTestLicenceLimitError;
                            break;
                        }
                }

                // Without a reported version the previous updateInfo is not replaced.
                if (result.ActualVersion > 0)
                {
                    updateInfo = new ApplicationUpdateInfo(result.UpdateInfo,
                        result.ActualVersion, result.UpdateSize, result.CriticalUpate, result.UpdateID);
                }
            }
            catch(Exception ex)
            {
                // Any failure while reading the reply puts the operation in its end state. Attempt
                // is set to 999, error and finish are set and running is cleared, the same pattern
                // used when the call itself fails.
                attempt = 999;
                error = true;
                finish = true;
                running = false;
                errorDescription = Resource.OperationErrorGeneral;
                Program.ProgramError(ex);
            }
        }

        protected override void CallWebMethod()
        {

            try
            {
                // Sends the program ID and the current error log, both as strings; the reply
                // arrives later through the CertificationCompleted handler.
                service.CertificationAsync(Program.ID.SaveToString(),
                    Program.ErrorManager.SaveToString());
            }
            catch 
            {
                // A call that throws here never starts, so the operation is ended at once with the
                // general error message, without reporting the exception.
                attempt = 999;
                error = true;
                finish = true;
                running = false;
                errorDescription = Resource.OperationErrorGeneral;
            }
        }
        #endregion overrides
    }
}
