/*
 * Runs a social-network login inside an embedded browser. The constructor starts an init
 * operation; when it succeeds, the browser loads the returned address but stays hidden behind the
 * wait label until a page finishes loading. The navigation handler watches for a redirect to a
 * matching host, takes the confirmation code (plus a verifier for Twitter) from its query, cancels
 * it and builds the finish operation, which the timer starts about a second later. When that
 * operation finishes, its results are copied into fields and the form closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SelraNia;
using SelraNia.UI;
using SelraNia.UI.Tab;
using NetSync.OAuth;

namespace SelraNia.UI.User.Add
{
	public class frmAddUserSocial : frmResize
	{
  /// <summary>
  /// These stay null and false unless the finish operation reports back before the form closes.
  /// </summary>
  private string usrName;
		private string usrToken;
		private bool   nUser = false;

		private IContainer components;
		private WebBrowser web;
		private Timer tmrOpStart;
		private Label lbWait;

		public bool isNewUser { get { return nUser; } }
		public string UserName { get { return usrName; } }
		public string UserToken { get { return usrToken; } }


		OAuthOpUserSocialInitLogin.SocialType serviceType;
		private OAuthOpUserSocialInitLogin opInit;
		private OAuthOpUserSocialFinishLogin opFinish;

		public frmAddUserSocial(OAuthOpUserSocialInitLogin.SocialType sType)
		{
			serviceType = sType;
			InitializeComponent();
			opInit = new OAuthOpUserSocialInitLogin();
			opInit.OpSocialType = sType;

			opInit.onFinish += new OAuthOperation.OAuthOperationAction(op_onFinish);
			// Without a certified connection the init operation is never started, so no page loads
			// and the message stays shown.
			if (!Program.NetControl.Certificated)
			{
				lbWait.Text = "Internet connection problem";
				lbWait.Visible = true;
				lbWait.BringToFront();
				return;
			}
			opInit.Start();
		}

		void op_onFinish(OAuthOperation op)
		{
			// On a failed init the browser is never given an address.
			if (!op.SuccessFinished)
				return;

			OAuthOpUserSocialInitLogin theOp = (OAuthOpUserSocialInitLogin)op;

			web.BringToFront();
			web.Visible = false;
			web.ScriptErrorsSuppressed = true;
			web.ScrollBarsEnabled = false;

			web.ProgressChanged += new WebBrowserProgressChangedEventHandler(web_ProgressChanged);
			web.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(web_DocumentCompleted);
			web.Navigating += new WebBrowserNavigatingEventHandler(web_Navigating);
			web.Url = new Uri(theOp.OpSocialUrl);

			lbWait.Visible = true;
			lbWait.BringToFront();
		}

		void web_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
		{
			// Once a code has been captured, later page loads keep the browser hidden.
			if (opFinish != null)
				return;
			lbWait.Visible = false;
			web.Visible = true;
		}

		void web_ProgressChanged(object sender, WebBrowserProgressChangedEventArgs e)
		{
		}

		
		void web_Navigating(object sender, WebBrowserNavigatingEventArgs e)
		{
			if (opInit == null)
				return;
			// Only the first matching redirect is handled; once the finish operation exists,
			// further navigations pass through.
			if (opFinish != null)
				return;
			// Acts only while the host of the navigation target's address contains this text. Other
			// pages load normally.
			if (e.Url == null || !e.Url.Host.ToLower().Contains("evrinia"))
				return;

			switch (opInit.OpSocialType)
			{
				#region Facebook
				case OAuthOpUserSocialInitLogin.SocialType.facebook:
					{
						if (!e.Url.Query.Contains("code="))
							break;

						string sLine = e.Url.Query;
						int i = sLine.IndexOf("code=");
						sLine = sLine.Substring(i + "code=".Length);
						// The code runs up to the next parameter or the end of the query, so
						// "?code=abc&state=1" yields "abc".
						i = sLine.IndexOf("&");
						if (i >= 0)
							sLine = sLine.Substring(0, i);

						web.Visible = false;
						lbWait.Visible = true;
						// Cancelling keeps the redirect page from loading in the browser.
						e.Cancel = true;
						web.Stop();

						opFinish = new OAuthOpUserSocialFinishLogin();
						opFinish.OpSocialType = OAuthOpUserSocialInitLogin.SocialType.facebook;
						opFinish.ConfirmCode = sLine;
						opFinish.onFinish += new OAuthOperation.OAuthOperationAction(opFinish_onFinish);
						// The tick handler starts opFinish once more than one second has passed
						// since this time.
						tmOpStart = DateTime.Now;
						tmrOpStart.Enabled = true;
					}
					break;
				#endregion

				#region Google
				case OAuthOpUserSocialInitLogin.SocialType.google:
					break;
				#endregion

				#region Twitter
				case OAuthOpUserSocialInitLogin.SocialType.twitter:
					{
						if (!e.Url.Query.Contains("token="))
							break;

						string sLine = e.Url.Query;
						int i = sLine.IndexOf("token=");
						sLine = sLine.Substring(i + "token=".Length);
						// This case is handled only when another parameter follows the token and a
						// verifier is present. For "?oauth_token=t1&oauth_verifier=v2" the token
						// is "t1" and the verifier is "v2", because IndexOf finds "token=" inside
						// "oauth_token=".
						if (sLine.Contains("&"))
						{
							i = sLine.IndexOf("&");
							if (i > 0)
							{
								sLine = sLine.Substring(0, i);
							}
							string verifier = e.Url.Query;
							if (!verifier.Contains("verifier="))
								return;

							i = verifier.IndexOf("verifier=");;
							verifier = verifier.Substring(i + "verifier=".Length);

							i = verifier.IndexOf("&");
							if (i > 0)
							{
								verifier = verifier.Substring(0, i);
							}


							web.Visible = false;
							e.Cancel = true;
							web.Stop();
							lbWait.Visible = true;

							opFinish = new OAuthOpUserSocialFinishLogin();
							opFinish.OpSocialType = OAuthOpUserSocialInitLogin.SocialType.twitter;
							opFinish.ConfirmCode = sLine;
							opFinish.Verifier = verifier;
							opFinish.onFinish += new OAuthOperation.OAuthOperationAction(opFinish_onFinish);
							tmOpStart = DateTime.Now;
							tmrOpStart.Enabled = true;
						}
					}
					break;
					#endregion
			}
		}

		 /// <summary>
		 /// This runs without checking SuccessFinished, so the fields take whatever the operation
		 /// holds and the form closes either way.
		 /// </summary>
		 void opFinish_onFinish(OAuthOperation op)
		{
		 	// Results are copied into fields so the public getters still return them after the form
		 	// closes.
		 	usrName = opFinish.UserName;
			usrToken = opFinish.UserToken;
			nUser = opFinish.IsNewUser;
		 
			Close();
		}

		private void button1_Click(object sender, EventArgs e)
		{
		}

		private DateTime tmOpStart = DateTime.MinValue;
		/// <summary>
		/// The timer is enabled from InitializeComponent with tmOpStart at MinValue, so the first
		/// tick sees a huge span, turns itself off and starts nothing because opFinish is still
		/// null. A negative span, from the clock moving back, also counts as elapsed.
		/// </summary>
		private void tmrOpStart_Tick(object sender, EventArgs e)
		{
			TimeSpan	tSp = DateTime.Now.Subtract(tmOpStart);
			if (tSp.TotalSeconds < 0 ||
				tSp.TotalSeconds > 1)
			{
				tmrOpStart.Enabled = false;
				if (opFinish !=null)
					opFinish.Start();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(frmAddUserSocial));
			web = new WebBrowser();
			tmrOpStart = new Timer(components);
			lbWait = new Label();
			SuspendLayout();
			resources.ApplyResources(pnlWait, "pnlWait");
			resources.ApplyResources(web, "web");
			web.Name = "web";
			web.ScriptErrorsSuppressed = true;
			tmrOpStart.Enabled = true;
			tmrOpStart.Tick += new EventHandler(tmrOpStart_Tick);
			resources.ApplyResources(lbWait, "lbWait");
			lbWait.ImageKey = "";
			lbWait.Name = "lbWait";
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.None;
			Font = new Font("Arial", 10f, FontStyle.Regular, GraphicsUnit.Pixel);
			Controls.Add(lbWait);
			Controls.Add(web);
			Name = "frmAddUserSocial";
			Controls.SetChildIndex(pnlWait, 0);
			Controls.SetChildIndex(web, 0);
			Controls.SetChildIndex(lbWait, 0);
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
