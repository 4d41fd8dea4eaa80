/*
 * Joins an online ride when the page is activated by queuing a connect operation with the
 * program's network control, then reacts when that operation finishes. A refused or failed join
 * shows a message matched to the result and stays on the page. A successful join raises OnConnect
 * and checks the start at once: a race whose start lies ahead shows a countdown on a half-second
 * timer until the start passes, while any other ride, or a race already under way, moves straight
 * to the next step. The finish may arrive off the UI thread, so its handling is always posted to
 * it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Data.NetTraining.NetProfileRide;
using Device;
using NetSync;
using NetSync.Operations;
using SelraNia.UI.Panels;
using SelraNia.UI.TrainingUI.Wizzard;

namespace SelraNia.UI.TrainingUI.Profile.NetTraining
{
    /// <summary>
    /// Last step of the internet ride wizard: joins the ride on the server (OnConnect), then, for
    /// a race, counts down to its start and goes on to the ride (a rider joining late goes on at
    /// once, RaceTime telling how long the race has run). A refused join shows why; the rider can
    /// go back.
    /// </summary>
    public class panelConnectingStep : WizzardPagePanel
    {
        private NetProfileRide ride;
        private NetConnectToRide operation;
        private GraphicLabel lbState;
        private Timer tmrStart;

        public event EventHandler OnConnect;

        public panelConnectingStep(NetProfileRide r, WizzardHeader h, Dictionary<Data.User.User, GeneralDevice> riders)
            : base(h)
        {
            ride = r;
            // Only the riders' names are used, for the heading line; the devices in the dictionary
            // are not read here.
            List<string> names = new List<string>();
            foreach (Data.User.User u in riders.Keys)
                names.Add(u.UserName);
            lbState = new GraphicLabel();
            lbState.Dock = DockStyle.Fill;
            lbState.ForeColor = Color.White;
            lbState.Font = new Font("Arial", 18F, FontStyle.Bold, GraphicsUnit.Pixel);
            lbState.HorizontalTextAligment = StringAlignment.Center;
            lbState.VerticalStringAligment = StringAlignment.Center;
            GraphicLabel lbRiders = new GraphicLabel();
            lbRiders.Dock = DockStyle.Top;
            lbRiders.Height = 40;
            lbRiders.ForeColor = Color.Gold;
            lbRiders.LabelText = ride.Name + ": " + string.Join(", ", names.ToArray());
            pnlContent.Controls.Add(lbState);
            pnlContent.Controls.Add(lbRiders);
            btnNext.Visible = false;
            tmrStart = new Timer();
            tmrStart.Interval = 500;
            tmrStart.Tick += new EventHandler(tmrStart_Tick);
        }

        /// <summary>
        /// Seconds since the start of the ride; negative before it.
        /// </summary>
        public double RaceTime
        {
            // Compares UtcNow with StartTime, so StartTime is treated as UTC; e.g. 90 seconds
            // before the start this gives -90.
            get { return (DateTime.UtcNow - ride.StartTime).TotalSeconds; }
        }

        public override void Activate()
        {
            base.Activate();
            lbState.LabelText = Resource.ConnectingText;
            // Each activation creates a new operation and replaces the previous one; finishes of
            // older operations are dropped by the identity check below.
            operation = new NetConnectToRide(ride);
            operation.Finished += new NetOperationAction(operation_Finished);
            SelraNia.Program.NetControl.Operations.Add(operation);
        }

        void operation_Finished(NetOperation op)
        {
            if (IsDisposed)
                return;
            BeginInvoke(new MethodInvoker(delegate
            {
                // Checked again inside the posted delegate because the page can be disposed, or
                // the operation replaced, between posting and running.
                if (op != operation || IsDisposed)
                    return;
                // An error counts as refused even if Result reads success; the switch then falls
                // to the general message unless Result names a known refusal.
                if (op.IsError || operation.Result != NetConnectToRide.ConnectRideResult.success)
                {
                    switch (operation.Result)
                    {
                        case NetConnectToRide.ConnectRideResult.RideNotExistError: lbState.LabelText = Resource.ConnectRideNotExist; break;
                        case NetConnectToRide.ConnectRideResult.AlreadyLogedError: lbState.LabelText = Resource.ConnectAlreadyLoged; break;
                        case NetConnectToRide.ConnectRideResult.CapacityLimitError: lbState.LabelText = Resource.ConnectCapacityLimit; break;
                        default: lbState.LabelText = Resource.ConnectGeneralError; break;
                    }
                    return;
                }
                if (OnConnect != null)
                    OnConnect(this, EventArgs.Empty);
                // Called directly so the first countdown text, or the step change, happens now
                // rather than 500 ms later.
                tmrStart_Tick(null, null);
                // IsDisposed guards against the step change above having disposed the page; the
                // timer runs only while a race start is still ahead.
                if (!IsDisposed && ride is NetProfileRace && RaceTime < 0)
                    tmrStart.Start();
            }));
        }

        void tmrStart_Tick(object sender, EventArgs e)
        {
            if (ride is NetProfileRace && RaceTime < 0)
            {
                // The remaining time is the negated RaceTime, e.g. RaceTime -75 formats 75 seconds
                // into the StartIn text.
                lbState.LabelText = string.Format(Resource.StartIn, Data.Utils.GetShortestTime(TimeSpan.FromSeconds(-RaceTime), 0));
                return;
            }
            // Stopping before CallNextStep keeps a later tick from calling it a second time.
            tmrStart.Stop();
            CallNextStep();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                tmrStart.Stop();
                tmrStart.Dispose();
                // Clearing the operation makes any finish still posted fail the identity check and
                // return.
                operation = null;
            }
            base.Dispose(disposing);
        }
    }
}
