/*
 * A settings form that hosts eight device tab panels inside a GraphicTab and opens on the TalroDor
 * tab. Every tab's onSave and onCancel events go to one shared pair of handlers. Save calls Save
 * on all eight tabs and then closes the form. Cancel checks each tab's Changed flag and asks a
 * yes/no question before closing if any tab changed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Device;
using Device.TalroDor;
using SelraNia.UI.Tab;
using SelraNia.UI.TrainingUI;
using SelraNia.UI.Dialog;

namespace SelraNia.UI.DeviceUI
{
    public class frmDevicesAll : Form
    {
        private IContainer components;

        private GraphicTab tab;
        /// <summary>
        /// Tab panels are created when the fields are initialized. The GraphicTab is created only
        /// in InitializeComponent, so the Panels.Add calls must come after that call.
        /// </summary>
        private tabDevicesTalroDor tabTalroDor = new tabDevicesTalroDor();
        private tabDevicesElnerio tabElnerio = new tabDevicesElnerio();
        private tabDevicesDaltania tabDaltania = new tabDevicesDaltania();
        private tabDevicesCyclus2 tabCyclus2 = new tabDevicesCyclus2();
        private tabDevicesANT tabANT = new tabDevicesANT();
        private tabDevicesAirStreem tabAir = new tabDevicesAirStreem();
        private tabDevicesElite tabElite = new tabDevicesElite();
        private tabDevicesErgoLine tabErgoLine = new tabDevicesErgoLine();
        /// <summary>
        /// Latched: once a cancel sees a change it is never reset. After answering No, every later
        /// cancel prompts again even if the tab flags were cleared.
        /// </summary>
        private bool bChanged = false;

        public frmDevicesAll()
        {
            InitializeComponent();
            this.Icon = SelraNia.Resource.univetsystem3;
            tab.Panels.Add(this.tabTalroDor);
            tab.Panels.Add(this.tabElnerio);
            tab.Panels.Add(this.tabDaltania);
            tab.Panels.Add(this.tabCyclus2);
            tab.Panels.Add(this.tabANT);
            tab.Panels.Add(this.tabAir);
            tab.Panels.Add(this.tabElite);
            tab.Panels.Add(this.tabErgoLine);
            tab.ActivatePanel(tabTalroDor);
            // The sender is ignored, so Save or Cancel on any one tab acts on all eight.
            tabTalroDor.onSave += new EventHandler(tab_onSave);
            tabElnerio.onSave += new EventHandler(tab_onSave);
            tabDaltania.onSave += new EventHandler(tab_onSave);
            tabCyclus2.onSave += new EventHandler(tab_onSave);
            tabANT.onSave += new EventHandler(tab_onSave);
            tabAir.onSave += new EventHandler(tab_onSave);
            tabElite.onSave += new EventHandler(tab_onSave);
            tabErgoLine.onSave += new EventHandler(tab_onSave);
            tabTalroDor.onCancel += new EventHandler(tab_onCancel);
            tabElnerio.onCancel += new EventHandler(tab_onCancel);
            tabDaltania.onCancel += new EventHandler(tab_onCancel);
            tabCyclus2.onCancel += new EventHandler(tab_onCancel);
            tabANT.onCancel += new EventHandler(tab_onCancel);
            tabAir.onCancel += new EventHandler(tab_onCancel);
            tabElite.onCancel += new EventHandler(tab_onCancel);
            tabErgoLine.onCancel += new EventHandler(tab_onCancel);
            // Cleared after the tabs are added and wired, so the cancel check counts only later
            // edits.
            tabTalroDor.Changed = false;
            tabElnerio.Changed = false;
            tabDaltania.Changed = false;
            tabCyclus2.Changed = false;
            tabANT.Changed = false;
            tabAir.Changed = false;
            tabElite.Changed = false;
            tabErgoLine.Changed = false;
        }

        void tab_onCancel(object sender, EventArgs e)
        {
            if (tabTalroDor.Changed)
                bChanged = true;
            if (tabElnerio.Changed)
                bChanged = true;
            if (tabDaltania.Changed)
                bChanged = true;
            if (tabCyclus2.Changed)
                bChanged = true;
            if (tabANT.Changed)
                bChanged = true;
            if (tabAir.Changed)
                bChanged = true;
            if (tabElite.Changed)
                bChanged = true;
            if (tabErgoLine.Changed)
                bChanged = true;
            // Answering No returns and keeps the form open. Yes, or any other dialog result,
            // closes the form without saving.
            if (bChanged)
            {
                RENVEVIADialog dialog = new RENVEVIADialog();
                dialog.DialogButtonsFormat = RENVEVIADialogButton.Yes | RENVEVIADialogButton.No;
                dialog.DialogTitle = Resource.SettingCloseWithoutSettingsTitle;
                dialog.DialogText = Resource.SettingCloseWithoutSettingsText;
                dialog.DialogHelpText = Resource.SettingCloseWithoutSettingsHelp;
                if (dialog.ShowDialog(this) == DialogResult.No)
                    return;

            }
            this.Close();
        }

        /// <summary>
        /// All tabs are saved in a fixed order whether or not they changed, and the form closes
        /// only after the last Save returns.
        /// </summary>
        void tab_onSave(object sender, EventArgs e)
        {
            tabTalroDor.Save();
            tabElnerio.Save();
            tabDaltania.Save();
            tabCyclus2.Save();
            tabANT.Save();
            tabAir.Save();
            tabElite.Save();
            tabErgoLine.Save();
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            // tabTalroDor doubles as the already-disposed flag. Only it and tabElnerio are disposed
            // here.
            if (tabTalroDor != null)
            {
                tabTalroDor.Dispose();
                tabElnerio.Dispose();
                tabTalroDor = null;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {            
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmDevicesAll));
            this.tab = new SelraNia.UI.Tab.GraphicTab();
            this.SuspendLayout();
            // 
            // tab
            // 
            resources.ApplyResources(this.tab, "tab");
            this.tab.BackColor = Color.Transparent;
            this.tab.Name = "tab";
            // 
            // frmDevicesAll
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.None;
            this.Font = new Font("Arial", 10F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.Controls.Add(this.tab);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDevicesAll";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
