/*
 * Hosts the add-user flow as tabs: a manual-input panel and a search panel are added at start,
 * with manual input shown first. When the search panel raises its result event, a results panel is
 * added and shown with the search results. Choosing a name there switches back to manual input and
 * fills in that name. Adding a user, or the close event of any panel, closes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SelraNia;
using SelraNia.UI;
using SelraNia.UI.Tab;

namespace SelraNia.UI.User.Add
{
	public class frmAddUser : frmResize
	{
		private IContainer components;
		private GraphicTab tab;
		private tabInput tabManual = new tabInput();
		private tabSearch tabFind = new tabSearch();
		private tabResult tabRes = new tabResult();

		public frmAddUser()
		{
			InitializeComponent();
			try
			{
				// A missing background image is reported through Program.ProgramError, and
				// construction goes on to set up the tabs.
				BackgroundImage = Image.FromFile(AppDomain.CurrentDomain.BaseDirectory + @"imgs\background_bellelio.jpg");
				Icon = SelraNia.Resource.univetsystem3;
			}
			catch (Exception exc)
			{
				Program.ProgramError(UI.Resource.BackgroundImageLost, exc);
			}

			tab.Panels.Add(tabManual);
			tab.Panels.Add(tabFind);
			tab.ActivatePanel(tabManual);

			tabFind.OnResultGet += new EventHandler(tabFind_OnResultGet);
			tabRes.OnUserNameSelect += new EventHandler(tabRes_OnUserNameSelect);
			tabManual.OnUserAdded += new EventHandler(OnCloseClick);
			tabRes.OnCloseClick  += new EventHandler(OnCloseClick);
			tabFind.OnCloseClick += new EventHandler(OnCloseClick);
			tabManual.OnCloseClick += new EventHandler(OnCloseClick);
		}

		private void tabRes_OnUserNameSelect(object sender, EventArgs e)
		{
			tab.ActivatePanel(tabManual);
			tabManual.SetInputName(tabRes.SelectedUserName);
		}

		private void OnCloseClick(object sender, EventArgs e)
		{
			Close();
		}

		private void tabFind_OnResultGet(object sender, EventArgs e)
		{
			tab.Panels.Add(tabRes);
			tab.ActivatePanel(tabRes);
			tabRes.DisplayResults(tabFind.Results);
			BringToFront();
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
			ComponentResourceManager resources = new ComponentResourceManager(typeof(frmAddUser));
			tab = new GraphicTab();
			SuspendLayout();
			resources.ApplyResources(pnlWait, "pnlWait");
			tab.BackColor = Color.Transparent;
			resources.ApplyResources(tab, "tab");
			tab.Name = "tab";
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.None;
			Font = new Font("Arial", 10f, FontStyle.Regular, GraphicsUnit.Pixel);
			Controls.Add(tab);
			DoubleBuffered = true;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "frmAddUser";
			Controls.SetChildIndex(pnlWait, 0);
			Controls.SetChildIndex(tab, 0);
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
