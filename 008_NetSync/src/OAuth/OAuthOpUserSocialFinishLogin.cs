/*
 * Completes a social-network login on the API. The caller sets OpSocialType, ConfirmCode and, for
 * Twitter, Verifier before the operation runs. SetUpParameters turns these into POST parameters.
 * OperationResult then reads the answer into IsNewUser, UserToken and UserName, which are meant to
 * be read after the operation finishes. Members missing from the answer leave their defaults:
 * false for IsNewUser, null for the strings.
 */
using System.Net.Json;

namespace NetSync.OAuth
{
    public class OAuthOpUserSocialFinishLogin : OAuthOperation
    {
        private OAuthOpUserSocialInitLogin.SocialType sType;
        public OAuthOpUserSocialInitLogin.SocialType OpSocialType
        {
            get { return sType; }
            set { sType = value; }
        }
        private string usrname;
        private string usrToken;
        private string code;
        private string verifier;
        private bool newUser = false;

        public bool IsNewUser
        {
            get { return newUser; }
        }
        public string ConfirmCode
        {
            get { return code; }
            set { code = value; }
        }
        public string Verifier
        {
            get { return verifier; }
            set { verifier = value; }
        }
        public string UserName
        {
            get { return usrname; }
        }
        public string UserToken
        {
            get { return usrToken; }
        }

        /// <summary>
        /// Every listed service sends its name and the confirmation code as token; only Twitter
        /// also sends a verifier. Any other SocialType value adds no parameters at all.
        /// </summary>
        protected override void SetUpParameters()
        {
            switch(sType)
            {
                case OAuthOpUserSocialInitLogin.SocialType.facebook:
                    parameters.Add(new OAuthBase.QueryParameter("service", "Facebook"));
                    parameters.Add(new OAuthBase.QueryParameter("token", code));
                    break;
                case OAuthOpUserSocialInitLogin.SocialType.mapmyride:
                    parameters.Add(new OAuthBase.QueryParameter("service", "MapMyFitness"));
                    parameters.Add(new OAuthBase.QueryParameter("token", code));
                    break;
                case OAuthOpUserSocialInitLogin.SocialType.twitter:
                    parameters.Add(new OAuthBase.QueryParameter("service", "Twitter"));
                    parameters.Add(new OAuthBase.QueryParameter("token", code));
                    parameters.Add(new OAuthBase.QueryParameter("verifier", verifier));
                    break;
            }
        }

        protected override void OperationResult(JsonObject resultObject)
        {
            // The answer must be a JSON object collection, or the cast throws. Top-level members
            // are matched by name, and any other member is ignored.
            foreach (JsonObject obj in (JsonObjectCollection)resultObject)
            {
                if (obj.Name == "newaccount")
                {
                    // Throws if newaccount is not a boolean.
                    newUser = (bool)obj.GetValue();
                }
                if (obj.Name == "accesstoken")
                {
                    // The token is taken from the key member inside accesstoken; a later key
                    // overwrites an earlier one.
                    foreach (JsonObject resObj in (JsonObjectCollection)obj)
                    {
                        if (resObj.Name == "key")
                            usrToken = (string)resObj.GetValue();
                    }
                }
                if (obj.Name == "userprofile")
                {
                    foreach (JsonObject resObj in (JsonObjectCollection)obj)
                    {
                        // The user name is read from the nested userprofile object, not from the
                        // top level.
                        if (resObj.Name == "username")
                            usrname = (string)resObj.GetValue();
                    }
                }
            }
        }

        protected override string HttpMethod
        {
            get { return "POST"; }
        }

        protected override string MethodUrl
        {
            get { return Program.API_URL + "/user/socials/finishlogin"; }
        }
    }
}
