using System.Net.Json;

namespace NetSync.OAuth
{
    /// <summary>
    /// Starts a social-network sign-in: the service answers the address of the network's sign-in
    /// page, which the program shows; OAuthOpUserSocialFinishLogin ends it.
    /// </summary>
    public class OAuthOpUserSocialInitLogin : OAuthOperation
    {
        /// <summary>
        /// The networks; the capitalised names are those the program's sign-in window uses.
        /// </summary>
        public enum SocialType
        {
            facebook,
            mapmyride,
            twitter,
            google,
            Facebook = facebook,
            Twitter = twitter,
            Google = google
        }

        private SocialType sType;
        private string url;

        public SocialType OpSocialType
        {
            get { return sType; }
            set { sType = value; }
        }

        /// <summary>
        /// Address of the network's sign-in page, once the operation has succeeded.
        /// </summary>
        public string OpSocialUrl
        {
            get { return url; }
        }

        protected override void SetUpParameters()
        {
            switch (sType)
            {
                case SocialType.facebook:
                    parameters.Add(new OAuthBase.QueryParameter("service", "Facebook"));
                    break;
                case SocialType.mapmyride:
                    parameters.Add(new OAuthBase.QueryParameter("service", "MapMyFitness"));
                    break;
                case SocialType.twitter:
                    parameters.Add(new OAuthBase.QueryParameter("service", "Twitter"));
                    break;
                case SocialType.google:
                    parameters.Add(new OAuthBase.QueryParameter("service", "Google"));
                    break;
            }
        }

        protected override void OperationResult(JsonObject resultObject)
        {
            foreach (JsonObject obj in (JsonObjectCollection)resultObject)
            {
                if (obj.Name == "url")
                    url = (string)obj.GetValue();
            }
        }

        protected override string HttpMethod
        {
            get { return "POST"; }
        }

        protected override string MethodUrl
        {
            get { return Program.API_URL + "/user/socials/initlogin"; }
        }
    }
}
