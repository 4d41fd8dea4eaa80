/*
 * A modal progress dialog that runs on its own thread and is driven from the calling thread.
 * ShowInDifferentThread puts the texts in the static inf, starts a thread on Init and sleeps in 10
 * ms steps until the dialog's Load handler publishes it in the static retDialog. The caller then
 * moves the bar with SetProgressValueInDifferentThread, which runs SetValueCall on the dialog's
 * thread through Invoke. It ends the dialog with DisposeInDifferentThread, which posts Close; Init
 * disposes the form after ShowDialog returns. Because inf and retDialog are static and shared,
 * calls to ShowInDifferentThread must not overlap.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace SelraNia.UI.Dialog
{
    public class RENVEVIADialogProgress : Form
    {
        /// <summary>
        /// Filled fraction of the bar, kept between 0 and 1 when written through ProgressValue.
        /// </summary>
        private float progValue = 0.0f;
        /// <summary>
        /// Holds the texts between ShowInDifferentThread and Init, because a thread start passes no
        /// arguments.
        /// </summary>
        private static InitInfo inf;
        /// <summary>
        /// Stays null until the dialog's Load handler runs; ShowInDifferentThread polls it to learn
        /// when the window is up.
        /// </summary>
        private static RENVEVIADialogProgress retDialog = null;

        private struct InitInfo
        {
            public string dTitle;
            public string dText;
            public string dHelpText;
            public InitInfo( string sTitle, string sText, string sHelp ) 
            {
                dTitle = sTitle;
                dText = sText;
                dHelpText = sHelp;
            }
        }

        #region Controls
        private System.ComponentModel.IContainer components = null;
        protected SelraNia.UI.Panels.ImagePanel pnlTabBody;
        protected SelraNia.UI.Panels.GraphicPanel imgHelp;
        private SelraNia.UI.Panels.GraphicFlowPanel graphicFlowPanel1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnNo;
        private System.Windows.Forms.Button btnYes;
        private System.Windows.Forms.Button btnOK;
        protected System.Windows.Forms.Label lbTitle;
        protected System.Windows.Forms.Label lbText;
        protected System.Windows.Forms.Label lbHelp;
        private SelraNia.UI.Panels.ImagePanel pnlBack;
        private System.Windows.Forms.Panel slider;
       #endregion

        #region Public Properties

        /// <summary>
        /// The setter clamps the value to 0..1 and sizes the slider to that share of pnlBack's
        /// width less 4 pixels. It touches controls, so it must run on the dialog's thread.
        /// </summary>
        public float ProgressValue
        {
            get
            {
                return progValue;
            }
            set
            {
                progValue = value;
                if (progValue < 0) progValue = 0;
                if (progValue > 1) progValue = 1;
                // For example, a pnlBack 204 pixels wide and a value of 0.5 give Round(200 * 0.5)
                // = 100.
                int val = (int)Math.Round((pnlBack.Width - 4) * progValue);
                // Skips the resize and repaint when the rounded width has not changed, so small
                // steps cause no redraw.
                if (val != slider.Width)
                {
                    slider.Width = val;
                    slider.Refresh();
                }
            }
        }

        /// <summary>
        /// Button flags shown by default; DialogButtonsFormat replaces them.
        /// </summary>
        private RENVEVIADialogButton format = RENVEVIADialogButton.OK;

        /// <summary>
        /// Centres the dialog over Program.MainForm, so the main form must exist before this is
        /// constructed.
        /// </summary>
        public RENVEVIADialogProgress()
        {
            InitializeComponent();

            // Init Progress

            ProgressValue = 0.0f;

            // Set Position

            Rectangle bounds = Program.MainForm.Bounds;
            // For example, a main form at Top 100 and 600 high with a 200 high dialog gives Top =
            // 100 + 200 = 300.
            this.Top = bounds.Top + (bounds.Height - this.Height) / 2;
            this.Left = bounds.Left + (bounds.Width - this.Width) / 2;
            this.Icon = SelraNia.Resource.univetsystem3;
        }

        public string DialogTitle
        {
            get
            {
                return this.lbTitle.Text;
            }
            set
            {
                this.lbTitle.Text = value;
            }
        }

        public string DialogText
        {
            get
            {
                return this.lbText.Text;
            }
            set
            {
                this.lbText.Text = value;
            }
        }

        public string DialogHelpText
        {
            get
            {
                return this.lbHelp.Text;
            }
            set
            {
                this.lbHelp.Text = value;
            }
        }

        /// <summary>
        /// Each button is visible only when its flag is set in the value, so None hides all four.
        /// </summary>
        public RENVEVIADialogButton DialogButtonsFormat
        {
            get
            {
                return format;
            }
            set
            {
                format = value;

                this.btnOK.Visible = ((format & RENVEVIADialogButton.OK) == RENVEVIADialogButton.OK);
                this.btnNo.Visible = ((format & RENVEVIADialogButton.No) == RENVEVIADialogButton.No);
                this.btnYes.Visible = ((format & RENVEVIADialogButton.Yes) == RENVEVIADialogButton.Yes);
                this.btnCancel.Visible = ((format & RENVEVIADialogButton.Cancel) == RENVEVIADialogButton.Cancel);
            }
        }
        #endregion

        #region Event
        /// <summary>
        /// Closing ends ShowDialog, which returns on the dialog's own thread.
        /// </summary>
        private void btnOK_Click( object sender, EventArgs e )
        {
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click( object sender, EventArgs e )
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        private void btnYes_Click( object sender, EventArgs e )
        {
            this.DialogResult = DialogResult.Yes;
            Close();
        }

        private void btnNo_Click( object sender, EventArgs e )
        {
            this.DialogResult = DialogResult.No;
            Close();
        }
        #endregion

        private delegate void InitAction( string dTitle, string dText, string dHelpText );
        /// <summary>
        /// Thread entry point. A thread start takes no arguments, so the texts come through the
        /// static inf. ShowDialog blocks this thread until the dialog is closed; then it is disposed.
        /// </summary>
        private static void Init() 
        {
            RENVEVIADialogProgress Dialog = new RENVEVIADialogProgress();
            Dialog.DialogHelpText = inf.dHelpText;
            Dialog.DialogText = inf.dText;
            Dialog.DialogTitle = inf.dTitle;
            Dialog.Text = inf.dTitle;
            // No button is left to close the dialog, so it closes only through
            // DisposeInDifferentThread.
            Dialog.DialogButtonsFormat = RENVEVIADialogButton.None;
            // Writes the field directly and so does not resize the slider, which keeps the zero
            // width set in the constructor.
            Dialog.progValue = 0.0f;
            // Published once the window is up, so the waiting caller can Invoke on it at once.
            Dialog.Load += delegate { retDialog = Dialog; };
            Dialog.ShowDialog();
            // ShowDialog does not dispose a modal form, so the form is disposed here once the
            // dialog has closed.
            Dialog.Dispose();
        }

        /// <summary>
        /// Runs on the dialog's thread after BeginInvoke. It only closes the form; Init disposes
        /// it.
        /// </summary>
        private static void DisposeCall( object sender, EventArgs e ) 
        {
            ( (RENVEVIADialogProgress)sender ).Close();
        }

        private delegate void ValueSetAction( RENVEVIADialogProgress sender, float val );
        /// <summary>
        /// Runs on the dialog's thread through Invoke, updates the bar and raises the dialog above
        /// other windows.
        /// </summary>
        private static void SetValueCall(RENVEVIADialogProgress sender,  float val ) 
        {
            sender.ProgressValue = val;
            sender.BringToFront();
        }

        /// <summary>
        /// Polls IsAccessible up to 5 times at 50 ms (about 250 ms in all). Then it posts Close
        /// to the dialog thread without waiting for it to run.
        /// </summary>
        public static void DisposeInDifferentThread( RENVEVIADialogProgress dialog ) 
        {
            int count = 0;
            // A dialog that is already disposed has no window to post to.
            if (dialog.IsDisposed) return;
            while( !dialog.IsAccessible  &&  count < 5 ) 
            {
                System.Threading.Thread.Sleep( 50 );
                count++;
            }
            try 
            {
                // If posting fails, for example because the window handle is already gone, the
                // catch tries to hide the dialog instead.
                dialog.BeginInvoke( new EventHandler( DisposeCall ), new object[] { dialog, null } );
            }
            catch
            {
                try 
                {
                    dialog.Visible = false;
                }
                catch { }
            }
        }

        public static void SetProgressValueInDifferentThread( RENVEVIADialogProgress dialog, float val ) 
        {
            // Invoke blocks the caller until SetValueCall has finished on the dialog's thread.
            dialog.Invoke( new ValueSetAction( SetValueCall ), new object[] { dialog, val } );
        }

        public static RENVEVIADialogProgress ShowInDifferentThread(string dTitle, string dText, string dHelpText) 
        {
            // Must be stored before the thread starts, because Init reads it.
            inf = new InitInfo(dTitle, dText, dHelpText);
            // Cleared so that the wait below cannot return a dialog left from an earlier call.
            retDialog = null;
            Thread Tr = new System.Threading.Thread(Init);
            Tr.Start();
            while( retDialog == null) Thread.Sleep(10);
            return retDialog;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void FrontVoid( object sender, EventArgs e ) 
        {
            Program.MainForm.BringToFront();
        }

        #region Windows Form Designer generated code
        private void InitializeComponent() 
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( RENVEVIADialogProgress ) );
            this.pnlTabBody = new SelraNia.UI.Panels.ImagePanel();
            this.pnlBack = new SelraNia.UI.Panels.ImagePanel();
            this.slider = new System.Windows.Forms.Panel();
            this.imgHelp = new SelraNia.UI.Panels.GraphicPanel();
            this.graphicFlowPanel1 = new SelraNia.UI.Panels.GraphicFlowPanel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnNo = new System.Windows.Forms.Button();
            this.btnYes = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.lbTitle = new System.Windows.Forms.Label();
            this.lbText = new System.Windows.Forms.Label();
            this.lbHelp = new System.Windows.Forms.Label();
            this.pnlTabBody.SuspendLayout();
            this.pnlBack.SuspendLayout();
            this.graphicFlowPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTabBody
            // 
            resources.ApplyResources( this.pnlTabBody, "pnlTabBody" );
            this.pnlTabBody.BackColor = System.Drawing.Color.Transparent;
            this.pnlTabBody.Controls.Add( this.pnlBack );
            this.pnlTabBody.Controls.Add( this.imgHelp );
            this.pnlTabBody.Controls.Add( this.graphicFlowPanel1 );
            this.pnlTabBody.Controls.Add( this.lbTitle );
            this.pnlTabBody.Controls.Add( this.lbText );
            this.pnlTabBody.Controls.Add( this.lbHelp );
            this.pnlTabBody.ImageDown = null;
            this.pnlTabBody.ImageFill = ( (System.Drawing.Image)( resources.GetObject( "pnlTabBody.ImageFill" ) ) );
            this.pnlTabBody.ImageFillColor = System.Drawing.Color.Transparent;
            this.pnlTabBody.ImageLeft = null;
            this.pnlTabBody.ImageLeftDownCorner = ( (System.Drawing.Image)( resources.GetObject( "pnlTabBody.ImageLeftDownCorner" ) ) );
            this.pnlTabBody.ImageLeftTopCorner = ( (System.Drawing.Image)( resources.GetObject( "pnlTabBody.ImageLeftTopCorner" ) ) );
            this.pnlTabBody.ImageRight = null;
            this.pnlTabBody.ImageRightDownCorner = ( (System.Drawing.Image)( resources.GetObject( "pnlTabBody.ImageRightDownCorner" ) ) );
            this.pnlTabBody.ImageRightTopCorner = ( (System.Drawing.Image)( resources.GetObject( "pnlTabBody.ImageRightTopCorner" ) ) );
            this.pnlTabBody.ImageTop = null;
            this.pnlTabBody.Name = "pnlTabBody";
            // 
            // pnlBack
            // 
            resources.ApplyResources( this.pnlBack, "pnlBack" );
            this.pnlBack.Controls.Add( this.slider );
            this.pnlBack.ImageDown = ( (System.Drawing.Image)( resources.GetObject( "pnlBack.ImageDown" ) ) );
            this.pnlBack.ImageFill = ( (System.Drawing.Image)( resources.GetObject( "pnlBack.ImageFill" ) ) );
            this.pnlBack.ImageFillColor = System.Drawing.Color.Transparent;
            this.pnlBack.ImageLeft = ( (System.Drawing.Image)( resources.GetObject( "pnlBack.ImageLeft" ) ) );
            this.pnlBack.ImageLeftDownCorner = ( (System.Drawing.Image)( resources.GetObject( "pnlBack.ImageLeftDownCorner" ) ) );
            this.pnlBack.ImageLeftTopCorner = ( (System.Drawing.Image)( resources.GetObject( "pnlBack.ImageLeftTopCorner" ) ) );
            this.pnlBack.ImageRight = ( (System.Drawing.Image)( resources.GetObject( "pnlBack.ImageRight" ) ) );
            this.pnlBack.ImageRightDownCorner = ( (System.Drawing.Image)( resources.GetObject( "pnlBack.ImageRightDownCorner" ) ) );
            this.pnlBack.ImageRightTopCorner = ( (System.Drawing.Image)( resources.GetObject( "pnlBack.ImageRightTopCorner" ) ) );
            this.pnlBack.ImageTop = ( (System.Drawing.Image)( resources.GetObject( "pnlBack.ImageTop" ) ) );
            this.pnlBack.Name = "pnlBack";
            // 
            // slider
            // 
            resources.ApplyResources( this.slider, "slider" );
            this.slider.BackColor = System.Drawing.Color.Firebrick;
            this.slider.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.slider.Name = "slider";
            // 
            // imgHelp
            // 
            resources.ApplyResources( this.imgHelp, "imgHelp" );
            this.imgHelp.Name = "imgHelp";
            // 
            // graphicFlowPanel1
            // 
            resources.ApplyResources( this.graphicFlowPanel1, "graphicFlowPanel1" );
            this.graphicFlowPanel1.Controls.Add( this.btnCancel );
            this.graphicFlowPanel1.Controls.Add( this.btnNo );
            this.graphicFlowPanel1.Controls.Add( this.btnYes );
            this.graphicFlowPanel1.Controls.Add( this.btnOK );
            this.graphicFlowPanel1.Name = "graphicFlowPanel1";
            // 
            // btnCancel
            // 
            resources.ApplyResources( this.btnCancel, "btnCancel" );
            this.btnCancel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnCancel.ForeColor = System.Drawing.Color.Black;
            this.btnCancel.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler( this.btnCancel_Click );
            // 
            // btnNo
            // 
            resources.ApplyResources( this.btnNo, "btnNo" );
            this.btnNo.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnNo.ForeColor = System.Drawing.Color.Black;
            this.btnNo.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.btnNo.Name = "btnNo";
            this.btnNo.UseVisualStyleBackColor = false;
            this.btnNo.Click += new System.EventHandler( this.btnNo_Click );
            // 
            // btnYes
            // 
            resources.ApplyResources( this.btnYes, "btnYes" );
            this.btnYes.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnYes.ForeColor = System.Drawing.Color.Black;
            this.btnYes.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.btnYes.Name = "btnYes";
            this.btnYes.UseVisualStyleBackColor = false;
            this.btnYes.Click += new System.EventHandler( this.btnYes_Click );
            // 
            // btnOK
            // 
            resources.ApplyResources( this.btnOK, "btnOK" );
            this.btnOK.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnOK.ForeColor = System.Drawing.Color.Black;
            this.btnOK.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new System.EventHandler( this.btnOK_Click );
            // 
            // lbTitle
            // 
            resources.ApplyResources( this.lbTitle, "lbTitle" );
            this.lbTitle.ForeColor = System.Drawing.Color.White;
            this.lbTitle.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.lbTitle.Name = "lbTitle";
            // 
            // lbText
            // 
            resources.ApplyResources( this.lbText, "lbText" );
            this.lbText.ForeColor = System.Drawing.Color.White;
            this.lbText.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.lbText.Name = "lbText";
            // 
            // lbHelp
            // 
            resources.ApplyResources( this.lbHelp, "lbHelp" );
            this.lbHelp.ForeColor = System.Drawing.Color.White;
            this.lbHelp.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.lbHelp.Name = "lbHelp";
            // 
            // RENVEVIADialogProgress
            // 
            resources.ApplyResources( this, "$this" );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Font = new System.Drawing.Font( "Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel );
            this.ControlBox = false;
            this.Controls.Add( this.pnlTabBody );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RENVEVIADialogProgress";
            this.ShowInTaskbar = false;
            this.pnlTabBody.ResumeLayout( false );
            this.pnlBack.ResumeLayout( false );
            this.graphicFlowPanel1.ResumeLayout( false );
            this.ResumeLayout( false );

        }
        #endregion
    }
}
