using System;
using NetSync.Operations;

namespace NetSync
{
    /// <summary>
    /// Kind of licence as the last certification reported it: a subscription licence has an
    /// expiry date; without a certification it has none.
    /// </summary>
    public class LicenceExpiration
    {
        private bool expiredAble = false;

        public LicenceExpiration()
        {
        }

        public LicenceExpiration(NetCertification certification)
        {
            if (certification == null)
                return;
            this.expiredAble = certification.IsSubscrision;
        }

        /// <summary>
        /// True for a subscription licence, which has an expiry date.
        /// </summary>
        public bool IsExpiredAble
        {
            get { return this.expiredAble; }
        }
    }
}
