/*
 * Fills a wizard page with a list of the available routes and lets the user move on only once one
 * is selected.
 */
using System;
using System.Windows.Forms;
using SelraNia.UI.TrainingUI.Wizzard;

namespace SelraNia.UI.TrainingUI.TrackSelect
{
    /// <summary>
    /// First page of the route training wizard: the local routes, one to pick. Next goes on only
    /// with a route chosen.
    /// </summary>
    public class TrackSelectControl : WizzardPagePanel
    {
        private ListBox lstTracks;

        public TrackSelectControl(Data.Track.TracksManager tracks, WizzardHeader h)
            : base(h)
        {
            lstTracks = new ListBox();
            lstTracks.Dock = DockStyle.Fill;
            // DisplayMember shows each Track's Name, while the item itself stays the Track object,
            // so SelectedTrack can cast it back.
            lstTracks.DisplayMember = "Name";
            foreach (Data.Track.Track t in tracks)
                lstTracks.Items.Add(t);
            pnlContent.Controls.Add(lstTracks);
            btnBack.Visible = false;
            btnNext.Enabled = false;
            lstTracks.SelectedIndexChanged += delegate { btnNext.Enabled = SelectedTrack != null; };
            // Double-click works as a shortcut for Next, guarded so that an empty selection never
            // advances.
            lstTracks.DoubleClick += delegate { if (SelectedTrack != null) CallNextStep(); };
        }

        public Data.Track.Track SelectedTrack
        {
            get { return lstTracks.SelectedItem as Data.Track.Track; }
            set { lstTracks.SelectedItem = value; }
        }

        protected override void CallNextStep()
        {
            // Any call to CallNextStep on this page comes through this override, so the check
            // holds whatever triggered the step.
            if (SelectedTrack != null)
                base.CallNextStep();
        }
    }
}
