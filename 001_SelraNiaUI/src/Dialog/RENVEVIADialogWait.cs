using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace SelraNia.UI.Dialog
{
    /// <summary>
    /// Wait dialog with a sliding bar, run with its own message loop on a separate thread (like
    /// RENVEVIADialogProgress) so it keeps moving while the calling thread is busy.
    /// </summary>
    public class RENVEVIADialogWait : RENVEVIADialog, ISCGWaitDialog
    {
        private static string initTitle;
        private static string initText;
        private static string initHelp;
        private static RENVEVIADialogWait retDialog = null;

        protected WaitSlider slider;
        private float percFinish = 0;
        private volatile bool closeRequested = false;

        public event EventHandler Storno;

        public RENVEVIADialogWait()
            : base()
        {
            this.slider = new WaitSlider();
            this.slider.Name = "slider";
            this.slider.Location = new Point(12, 166);
            this.slider.Size = new Size(396, 18);
            this.slider.WaitProgress = true;
            this.pnlTabBody.Controls.Add(this.slider);
            this.btnCancel.Click += new EventHandler(btnCancel_Storno);
            this.DialogButtonsFormat = RENVEVIADialogButton.None;
            this.ControlBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Name = "RENVEVIADialogWait";
        }

        public float PercFinish
        {
            get { return percFinish; }
            set { percFinish = value; }
        }

        void btnCancel_Storno(object sender, EventArgs e)
        {
            if (Storno != null)
                Storno(this, EventArgs.Empty);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Closed before its window was up.
            if (closeRequested)
                Close();
        }

        /// <summary>
        /// Thread entry: the texts come through the statics; the dialog's own message loop blocks
        /// this thread until the dialog is closed, then the dialog is disposed and the thread ends.
        /// Not ShowDialog: under Mono it disables and re-enables every open form of the program
        /// from this thread, walking the main window's controls while its thread changes them.
        /// </summary>
        private static void Init()
        {
            RENVEVIADialogWait dialog = new RENVEVIADialogWait();
            dialog.DialogHelpText = initHelp;
            dialog.DialogText = initText;
            dialog.DialogTitle = initTitle;
            dialog.Text = initTitle;
            retDialog = dialog;
            Application.Run(dialog);
            dialog.Dispose();
        }

        public static RENVEVIADialogWait ShowInDifferentThread(string dTitle, string dText, string dHelpText)
        {
            initTitle = dTitle;
            initText = dText;
            initHelp = dHelpText;
            retDialog = null;
            Thread tr = new Thread(Init);
            tr.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            tr.IsBackground = true;
            tr.SetApartmentState(ApartmentState.STA);
            tr.Start();
            while (retDialog == null) Thread.Sleep(10);
            return retDialog;
        }

        private static void CloseCall(object sender, EventArgs e)
        {
            ((RENVEVIADialogWait)sender).Close();
        }

        /// <summary>
        /// Has the dialog's thread close the dialog, which then disposes it; a dialog whose window
        /// is not up yet closes as soon as it is shown.
        /// </summary>
        public static void DisposeInDifferentThread(RENVEVIADialogWait dialog)
        {
            if (dialog == null || dialog.IsDisposed) return;
            dialog.closeRequested = true;
            try
            {
                if (dialog.IsHandleCreated)
                    dialog.BeginInvoke(new EventHandler(CloseCall), new object[] { dialog, EventArgs.Empty });
            }
            catch (InvalidOperationException)
            {
                // The window went away meanwhile.
            }
        }
    }
}
