/*
 * Signs and sends one call to Program.API_URL with OAuth 1.0 and hands the parsed JSON reply to a
 * derived type. Start reuses the token stored in OAuthConfig.Default; if none is stored, it first
 * fetches an access token, saves it and then continues in that download's callback. Derived types
 * supply MethodUrl, HttpMethod, the query parameters (SetUpParameters) and the handling of the
 * reply's data member (OperationResult). Replies arrive on background threads, so every outcome
 * calls the onFinish handlers through Program.MainForm.Invoke when required, with SuccessFinished
 * telling whether a data member was found. Any exception while reading the reply clears the stored
 * token so the next Start requests a new one.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace NetSync.OAuth
{
    public class OAuthOperation
    {
        /// <summary>
        /// Action on operations
        /// </summary>
        /// <param name="op">Oprtation</param>
        public delegate void OAuthOperationAction(OAuthOperation op);


        /// <summary>
        /// OAuth operation services
        /// </summary>
        private OAuthBase oauth = new OAuthBase();

        /// <summary>
        /// OAuth Paremeters
        /// </summary>
        protected List<OAuthBase.QueryParameter> parameters = new List<OAuthBase.QueryParameter>();

        /// <summary>
        /// Action finish handler
        /// </summary>
        private OAuthOperationAction h = null;

        /// <summary>
        /// Gets or sets finish handler
        /// </summary>
        public event OAuthOperationAction onFinish
        {
            add
            {
                // Handlers are combined into the private delegate h, which every completion path
                // invokes once per operation.
                h += value;
            }
            remove
            {
                h -= value;
            }
        }



        /// <summary>
        /// Success operation flag
        /// </summary>
        private bool success;

        /// <summary>
        /// Http request to OAuth server
        /// </summary>
        private System.Net.HttpWebRequest requestOperation;



        /// <summary>
        /// Start authorization
        /// </summary>
        public void Start()
        {
            // oauth application keys
            string oauth_consumer_key = "http://consumer.example";
            // Timestamp and nonce are fresh for each signing, so a retried request never reuses
            // them.
            string oauth_timestamp = oauth.GenerateTimeStamp();
            string oauth_nonce = oauth.GenerateNonce();
            string consumerKey = "YOUR_CONSUMER_KEY";
            string consumerSecret = "YOUR_CONSUMER_SECRET";


            string oauth_token = OAuthConfig.Default.TokenKey;
            string oauth_token_secret = OAuthConfig.Default.TokenSecret;

            // A token or secret shorter than two characters counts as missing, which covers the
            // empty strings stored after a failed reply.
            if (oauth_token == null
                || oauth_token_secret == null
                || oauth_token.Length < 2
                || oauth_token_secret.Length < 2)
            {
                string sig;
                string distrSig;
                // The token request is signed as a GET with no token or secret; the two out values
                // are the URL and parameter string that the request URL is built from.
                string signature = this.oauth.GenerateSignature(
                    new Uri(Program.API_URL + "/oauth/access-token"),
                    new Uri(Program.API_URL + "/oauth/access-token"),
                    oauth_consumer_key, consumerKey,
                        consumerSecret, null, null, "GET", oauth_timestamp, null, oauth_nonce, out sig, out distrSig);

                // For example the result reads sig, a question mark, distrSig, then an
                // oauth_signature parameter holding the URL-encoded signature.
                Uri resurl = new Uri(sig + "?" + distrSig + "&oauth_signature=" + OAuthBase.UrlEncode(signature));
                System.Net.WebClient tokenRequest = new System.Net.WebClient();
                tokenRequest.DownloadStringCompleted += new System.Net.DownloadStringCompletedEventHandler(token_DownloadStringCompleted);
                // Asynchronous; the reply is handled in token_DownloadStringCompleted, which goes
                // on to StartOperationWithToken.
                tokenRequest.DownloadStringAsync(resurl);
            }
            else
            {
                StartOperationWithToken();
            }
        }

        /// <summary>
        /// Gets Http method for oauth operation
        /// </summary>
        protected virtual string HttpMethod
        {
            get
            {
                return "GET";
            }
        }

        /// <summary>
        /// sets uo paremeters
        /// </summary>
        protected virtual void SetUpParameters()
        {

        }

        /// <summary>
        /// Gets flag if operation was finished succesfully
        /// </summary>
        public bool SuccessFinished
        {
            get
            {
                return success;
            }
        }
        
        /// <summary>
        /// Start operation
        /// </summary>
        private void StartOperationWithToken()
        {
            try
            {
                string oauth_consumer_key = "http://consumer.example";
                string oauth_timestamp = oauth.GenerateTimeStamp();
                string oauth_nonce = oauth.GenerateNonce();
                string consumerKey = "YOUR_CONSUMER_KEY";
                string consumerSecret = "YOUR_CONSUMER_SECRET";


                string oauth_token = OAuthConfig.Default.TokenKey;
                string oauth_token_secret = OAuthConfig.Default.TokenSecret;

                // Derived types fill parameters here, before they are encoded below.
                SetUpParameters();


                string sig;
                string distrSig;
                Uri authUri = new Uri(MethodUrl);
                Uri url = new Uri(MethodUrl);
                byte[] httpRequestData = null;
                string paramters = "";
                // For parameters a=1 and b=2 the loop builds a=1&b=2& and the trailing ampersand
                // is removed below, giving a=1&b=2; with no parameters the string stays empty.
                foreach (OAuthBase.QueryParameter p in parameters)
                {
                    paramters += OAuthBase.UrlEncode(p.Name) + "=" + OAuthBase.UrlEncode(p.Value) + "&";
                }
                if (paramters.Length > 0)
                    paramters = paramters.Remove(paramters.Length - 1);



                // For POST and PUT the parameters travel in the form body while only the signing
                // URI carries them as a query; for other methods both URIs carry them.
                if (HttpMethod == "POST" || HttpMethod == "PUT")
                {
                    httpRequestData = System.Text.ASCIIEncoding.ASCII.GetBytes(paramters);
                    authUri = new Uri(MethodUrl + "?" + paramters);
                }
                else
                {
                    authUri = new Uri(MethodUrl + "?" + paramters);
                    url = new Uri(MethodUrl + "?" + paramters);
                }
                string signature = this.oauth.GenerateSignature(
                    authUri,
                    url,
                    oauth_consumer_key, consumerKey,
                        consumerSecret, oauth_token, oauth_token_secret, HttpMethod, oauth_timestamp, null, oauth_nonce, OAuthBase.SignatureTypes.HMACSHA1, out sig, out distrSig);




                // The request URL is built the same way as for the token request, with the encoded
                // signature appended last.
                Uri resurl = new Uri(sig + "?" + distrSig + "&oauth_signature=" + OAuthBase.UrlEncode(signature));




                System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)(System.Net.WebRequest.Create(resurl));
                request.Method = HttpMethod;
                if (httpRequestData != null)
                {
                    request.ContentType = "application/x-www-form-urlencoded";
                    request.ContentLength = httpRequestData.Length;
                    // The body is written before BeginGetResponse, as HttpWebRequest requires.
                    System.IO.Stream data = request.GetRequestStream();
                    data.Write(httpRequestData, 0, httpRequestData.Length);
                    data.Close();

                }

                // Stored in a field because the completion callback needs the request to call
                // EndGetResponse.
                requestOperation = request;

                // The callback runs on a background thread, hence the marshalling to the main form
                // in every result path.
                requestOperation.BeginGetResponse(new AsyncCallback(operation_DownloadStringCompleted), null);
            }
            catch (Exception)
            {
                // Any failure while building or sending the request is reported at once as
                // unsuccessful; no retry is attempted.
                success = false;
                if (Program.MainForm.InvokeRequired)
                {
                    Program.MainForm.Invoke(new System.Threading.ThreadStart(SaveFinishCall));
                }
                else
                {
                    if (h != null)
                        h(this);
                }
            }

        }


        private void SaveFinishCall()
        {
            // Invoked on the UI thread through Program.MainForm.Invoke so finish handlers can
            // touch controls.
            if (h != null)
                h(this);
        }


        /// <summary>
        /// Web request token finish
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        void token_DownloadStringCompleted(object sender, System.Net.DownloadStringCompletedEventArgs e)
        {
            // A failed or cancelled token request ends the operation as unsuccessful and nothing
            // is saved.
            if (e.Error != null || e.Cancelled)
            {
                success = false;
                if (Program.MainForm.InvokeRequired)
                {
                    Program.MainForm.Invoke(new System.Threading.ThreadStart(SaveFinishCall));
                }
                else
                {
                    if (h != null)
                        h(this);
                }
                return;
            }
            string oauth_token;
            string oauth_token_secret;

            // Example: for oauth_token=abc&oauth_token_secret=def the key sits at index 0,
            // skipping its 12 characters leaves abc&oauth_token_secret=def, and cutting at the
            // ampersand gives abc. If the key is absent, the whole reply text is used.
            string tmp = e.Result;
            int i = tmp.IndexOf("oauth_token=");
            if (i >= 0)
            {
                tmp = tmp.Substring(i + 12);
                i = tmp.IndexOf("&");
                if (i >= 0)
                {
                    tmp = tmp.Substring(0, i);
                }
            }
            oauth_token = tmp;

            tmp = e.Result;
            // In the same example this key starts at index 16; skipping its 19 characters leaves
            // def, and with no ampersand after it the rest of the text is the secret.
            i = tmp.IndexOf("oauth_token_secret=");
            if (i >= 0)
            {
                tmp = tmp.Substring(i + 19);
                i = tmp.IndexOf("&");
                if (i >= 0)
                {
                    tmp = tmp.Substring(0, i);
                }
            }
            oauth_token_secret = tmp;
            OAuthConfig.Default.TokenKey = oauth_token;
            OAuthConfig.Default.TokenSecret = oauth_token_secret;
            // Saved so later Start calls skip the token request, then the actual call starts from
            // inside this callback.
            OAuthConfig.Default.Save();
            StartOperationWithToken();
        }




        /// <summary>
        /// Web request operation finish
        /// </summary>
        /// <param name="result">Asynchronous request result</param>
        private void operation_DownloadStringCompleted(IAsyncResult result)
        {
            // An incomplete result or a request with no response both end as unsuccessful without
            // touching the stored token.
            if (!result.IsCompleted)
            {
                success = false;
                if (Program.MainForm.InvokeRequired)
                {
                    Program.MainForm.Invoke(new System.Threading.ThreadStart(SaveFinishCall));
                }
                else
                {
                    if (h != null)
                        h(this);
                }
                return;
            }
            if (!requestOperation.HaveResponse)
            {
                success = false;
                if (Program.MainForm != null && Program.MainForm.InvokeRequired)
                {
                    Program.MainForm.Invoke(new System.Threading.ThreadStart(SaveFinishCall));
                }
                else
                {
                    if (h != null)
                        h(this);
                }
                return;
            }
            try
            {
                // EndGetResponse throws for failed HTTP replies, which lands in the catch below
                // and clears the stored token.
                System.Net.HttpWebResponse resp = (System.Net.HttpWebResponse)(requestOperation.EndGetResponse(result));
                System.IO.Stream r = resp.GetResponseStream();
                System.IO.StreamReader re = new System.IO.StreamReader(r);
                string jsonData = re.ReadToEnd();
                re.Close();
                r.Close();
                System.Net.Json.JsonTextParser parser = new System.Net.Json.JsonTextParser();
                System.Net.Json.JsonObject jsonResult = parser.Parse(jsonData);
                // Walks two levels of the parsed JSON and stops at the first member named data;
                // the casts throw, and so reach the catch, if the reply has another shape.
                foreach (System.Net.Json.JsonObject o1 in ((System.Net.Json.JsonCollection)jsonResult))
                {
                    foreach (System.Net.Json.JsonObject o2 in ((System.Net.Json.JsonCollection)o1))
                    {
                        if (o2.Name == "data")
                        {
                            success = true;
                            // The derived type reads its result before the finish handlers run, so
                            // handlers can already see it.
                            OperationResult(o2);
                            if (Program.MainForm != null && Program.MainForm.InvokeRequired)
                            {
                                Program.MainForm.Invoke(new System.Threading.ThreadStart(SaveFinishCall));
                            }
                            else
                            {
                                if (h != null)
                                    h(this);
                            }
                            return;
                        }
                    }
                }
                // A well-formed reply without a data member is a failure, but the token is kept.
                success = false;
                if (Program.MainForm != null && Program.MainForm.InvokeRequired)
                {
                    Program.MainForm.Invoke(new System.Threading.ThreadStart(SaveFinishCall));
                }
                else
                {
                    if (h != null)
                        h(this);
                }
            }
            catch (Exception)
            {
                // Empty strings are shorter than two characters, so the next Start requests a
                // fresh token.
                OAuthConfig.Default.TokenKey = "";
                OAuthConfig.Default.TokenSecret = "";
                OAuthConfig.Default.Save();
                success = false;
                if (Program.MainForm != null && Program.MainForm.InvokeRequired)
                {
                    Program.MainForm.Invoke(new System.Threading.ThreadStart(SaveFinishCall));
                }
                else
                {
                    if (h != null)
                        h(this);
                }
            }
        }

        /// <summary>
        /// Hook for derived types; receives only the data member of the reply.
        /// </summary>
        protected virtual void OperationResult(System.Net.Json.JsonObject resultObject)
        {
        }


        protected virtual string MethodUrl
        {
            get
            {
                // By default the call targets the same access-token address used to obtain the
                // token.
                return Program.API_URL + "/oauth/access-token";
            }
        }

    }

    

}
