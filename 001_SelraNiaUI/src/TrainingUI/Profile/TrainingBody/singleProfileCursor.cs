using System;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.UI.GE.Controls;
using Training.Profile;

namespace SelraNia.UI.TrainingUI.Profile.TrainingBody
{
    /// <summary>
    /// Marker of one rider on the profile box: it stands with its bottom centre on the profile
    /// line at the rider's distance and moves with each change of the rider's position.
    /// </summary>
    public class singleProfileCursor : GEControlElement
    {
        private ProfileTrainingPosition pos;
        private singleProfileBox box;
        private ProfileTrainingPosition.ProfileTrainingPositionAction changeHandler;

        public singleProfileCursor(singleProfileBox profileBox, ProfileTrainingPosition position)
            : base()
        {
            box = profileBox;
            pos = position;
            Size = new Size(16, 16);
            changeHandler = new ProfileTrainingPosition.ProfileTrainingPositionAction(pos_onChange);
            pos.onChange += changeHandler;
        }

        void pos_onChange(ProfileTrainingPosition p)
        {
            if (InvokeRequired)
                BeginInvoke(new MethodInvoker(UpdatePosition));
            else
                UpdatePosition();
        }

        /// <summary>
        /// Moves the cursor to the rider's distance on the profile.
        /// </summary>
        public void UpdatePosition()
        {
            if (Parent == null || IsDisposed)
                return;
            Point target = Parent.PointToClient(box.ProfileWindow.PointToScreen(box.ProfileWindow.GetPointFromDest(pos.Distance)));
            Point loc = new Point(target.X - Width / 2, target.Y - Height);
            if (loc != Location)
            {
                Location = loc;
                UpdateGoogleRegion();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Point[] tip = new Point[] { new Point(0, 0), new Point(Width - 1, 0), new Point(Width / 2, Height - 1) };
            e.Graphics.FillPolygon(Brushes.Gold, tip);
        }

        protected override void Dispose(bool disposing)
        {
            if (pos != null)
            {
                pos.onChange -= changeHandler;
                pos = null;
            }
            base.Dispose(disposing);
        }
    }
}
