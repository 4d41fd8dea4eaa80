using System;
using System.Windows.Forms;

namespace SelraNia.UI
{
    /// <summary>
    /// The hidden main window of the /sync start: the message loop shows the main window of its
    /// context, so this one is a transparent 1x1 window off the screen, out of the task bar. Its
    /// window lets NetSync hand its results back to the UI thread (NetSync.Program.MainForm). It
    /// closes, and with it the program, when the record and route transfers that the start queued
    /// have ended, or when the certification fails, since no transfer can run without it.
    /// </summary>
    public class frmSyncMode : Form
    {
        private Timer tmrCheck;

        public frmSyncMode()
        {
            this.ShowInTaskbar = false;
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.Manual;
            this.Location = new System.Drawing.Point(-32000, -32000);
            this.Size = new System.Drawing.Size(1, 1);
            this.Opacity = 0;
            this.Text = Application.ProductName;
            this.CreateHandle();

            Program.NetControl.CertificationFailed += new NetSync.NetSynchronizationAction(NetControl_CertificationFailed);

            this.tmrCheck = new Timer();
            this.tmrCheck.Interval = 1000;
            this.tmrCheck.Tick += new EventHandler(tmrCheck_Tick);
            this.tmrCheck.Enabled = true;
        }

        private void tmrCheck_Tick(object sender, EventArgs e)
        {
            if (Program.NetTransfares.RecordsTransfares.Length == 0 && Program.NetTransfares.TracksTransfares.Length == 0)
                EndSync();
        }

        private void NetControl_CertificationFailed(NetSync.NetSynchronization sender)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new NetSync.NetSynchronizationAction(NetControl_CertificationFailed), new object[] { sender });
                return;
            }
            EndSync();
        }

        private void EndSync()
        {
            if (this.IsDisposed)
                return;
            this.tmrCheck.Enabled = false;
            Program.NetControl.CertificationFailed -= new NetSync.NetSynchronizationAction(NetControl_CertificationFailed);
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                this.tmrCheck.Dispose();
            base.Dispose(disposing);
        }
    }
}
