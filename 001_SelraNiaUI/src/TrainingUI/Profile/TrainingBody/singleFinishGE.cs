/*
 * Shows the finish window with a text and two buttons, raising OnAgain to repeat the ride and
 * OnFinish to end it, from a click or a device remote press. The remote subscription taken in the
 * constructor is released once, on the first finish or in Dispose.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.UI.GE.Controls;
using SelraNia.UI.Panels;
using Device;

namespace SelraNia.UI.TrainingUI.Profile.TrainingBody
{
    public class singleFinishGE : WindowBox
    {
        GeneralDevice device;
        DeviceButtonAction handlerButton;
        private IContainer components;
        private GraphicLabel lbFinishText;
        private Button btnAgain;
        private Button btnEnd;

        public singleFinishGE(GeneralDevice dev): base()
        {
            InitializeComponent();

            // The delegate is kept in a field so the same instance can be detached later.
            handlerButton = new DeviceButtonAction(device_ButtonClick);
            device = dev;
            device.ButtonClick += handlerButton;
        }
        void device_ButtonClick(GeneralDevice dev, DeviceButton button)
        {
            // Remote presses are ignored while the window is hidden or googleLayerVisible is
            // false.
            if (Visible && googleLayerVisible)
            {
                // A long left or right press on the remote repeats the ride; a short press ends it.
                if (button == DeviceButton.RemoteControlLeftLong || button == DeviceButton.RemoteControlRightLong)
                    this.btnAgain_Click(null, null);
                // The middle button also ends the ride.
                if (button == DeviceButton.RemoteControlLeft || button == DeviceButton.RemoteControlMiddle || button == DeviceButton.RemoteControlRight)
                    this.btnEnd_Click(null, null);   
            }
        }
        public override void UpdateGoogleRegion()
        {
            base.UpdateGoogleRegion();
            UpdateRegionTransparency(true);
        }

        public event EventHandler OnAgain;
        public event EventHandler OnFinish;

        private void btnEnd_Click(object sender, EventArgs e)
        {
            // A null device means finish already ran, so OnFinish is raised at most once; the
            // handler is detached first so later remote presses do nothing.
            if (this.device == null)
                return;
            this.device.ButtonClick -= handlerButton;
            this.device = null;
            if (OnFinish != null)
                OnFinish(this, null);
        }

        private void btnAgain_Click(object sender, EventArgs e)
        {
            // Repeating keeps the subscription, so OnAgain can be raised again and again.
            if (OnAgain != null)
                OnAgain(this, null);
        }

        
        protected override void Dispose(bool disposing)
        {
            // device is null after a finish, so the handler is detached only once.
            if (device != null)
            {
                device.ButtonClick -= handlerButton;
                device = null;
            }

            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(singleFinishGE));
            this.lbFinishText = new GraphicLabel();
            this.btnAgain = new Button();
            this.btnEnd = new Button();
            this.pnlFill.SuspendLayout();
            this.pnlFillMiddle.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlFill
            // 
            resources.ApplyResources(this.pnlFill, "pnlFill");
            // 
            // pnlFillMiddle
            // 
            this.pnlFillMiddle.Controls.Add(this.btnAgain);
            this.pnlFillMiddle.Controls.Add(this.btnEnd);
            this.pnlFillMiddle.Controls.Add(this.lbFinishText);
            resources.ApplyResources(this.pnlFillMiddle, "pnlFillMiddle");
            // 
            // lbFinishText
            // 
            this.lbFinishText.BackColor = Color.Transparent;
            resources.ApplyResources(this.lbFinishText, "lbFinishText");
            this.lbFinishText.ForeColor = Color.Gold;
            this.lbFinishText.HorizontalTextAligment = StringAlignment.Center;
            this.lbFinishText.Name = "lbFinishText";
            this.lbFinishText.TextBackColor = Color.Black;
            this.lbFinishText.TextBackColoring = true;
            this.lbFinishText.TextBackDown = true;
            this.lbFinishText.TextBackLeft = true;
            this.lbFinishText.TextBackRight = true;
            this.lbFinishText.TextBackTop = true;
            this.lbFinishText.VerticalStringAligment = StringAlignment.Center;
            // 
            // btnAgain
            // 
            resources.ApplyResources(this.btnAgain, "btnAgain");
            this.btnAgain.BackColor = Color.WhiteSmoke;
            this.btnAgain.ForeColor = Color.Black;
            this.btnAgain.Name = "btnAgain";
            this.btnAgain.UseVisualStyleBackColor = false;
            this.btnAgain.Click += new EventHandler(this.btnAgain_Click);
            // 
            // btnEnd
            // 
            resources.ApplyResources(this.btnEnd, "btnEnd");
            this.btnEnd.BackColor = Color.WhiteSmoke;
            this.btnEnd.ForeColor = Color.Black;
            this.btnEnd.Name = "btnEnd";
            this.btnEnd.UseVisualStyleBackColor = false;
            this.btnEnd.Click += new EventHandler(this.btnEnd_Click);
            // 
            // singleFinishGE
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.None;
            this.Font = new Font("Arial", 10F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.Name = "singleFinishGE";
            this.pnlFill.ResumeLayout(false);
            this.pnlFillMiddle.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
