/*
 * Shows three large stacked buttons on a dark panel and turns their clicks into the menu's own
 * events, so a host reacts to the choice without reaching the buttons. The buttons run top to
 * bottom in a flow panel that is inset 40 pixels on every side.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.UI.Panels;

namespace SelraNia.UI.TrackEditorUI
{
    /// <summary>
    /// The route editor's start screen: a new route, a route imported from a file or a device, or
    /// a new route made for a video.
    /// </summary>
    public class TrackEditorMenu : GraphicControl
    {
        /// <summary>
        /// Each event may have no subscriber, and a click then does nothing.
        /// </summary>
        public event EventHandler OnNewTrackClick = null;
        public event EventHandler OnImportClick = null;
        public event EventHandler OnVideoClick = null;

        private GraphicFlowPanel pnlButtons;
        private Button btnNewTrack;
        private Button btnImport;
        private Button btnVideo;

        public TrackEditorMenu()
        {
            pnlButtons = new GraphicFlowPanel();
            pnlButtons.FlowDirection = FlowDirection.TopDown;
            pnlButtons.Dock = DockStyle.Fill;
            pnlButtons.Padding = new Padding(40);
            pnlButtons.BackColor = Color.Transparent;

            btnNewTrack = NewButton("btnNewTrack", EditorResource.MenuNewTrack);
            btnImport = NewButton("btnImport", EditorResource.MenuImport);
            btnVideo = NewButton("btnVideo", EditorResource.MenuVideo);
            // The menu, not the button, is passed as the sender, and the null test skips raising
            // the event when nobody has subscribed.
            btnNewTrack.Click += delegate { if (OnNewTrackClick != null) OnNewTrackClick(this, EventArgs.Empty); };
            btnImport.Click += delegate { if (OnImportClick != null) OnImportClick(this, EventArgs.Empty); };
            btnVideo.Click += delegate { if (OnVideoClick != null) OnVideoClick(this, EventArgs.Empty); };

            pnlButtons.Controls.AddRange(new Control[] { btnNewTrack, btnImport, btnVideo });
            Controls.Add(pnlButtons);
            BackColor = Color.FromArgb(85, 85, 85);
            Font = new Font("Arial", 10F, FontStyle.Regular, GraphicsUnit.Pixel);
            Name = "TrackEditorMenu";
        }

        /// <summary>
        /// Builds one flat button with white text, 320 by 48 pixels. Its 16-pixel bottom margin
        /// spaces it from the next button in the flow.
        /// </summary>
        private static Button NewButton(string name, string text)
        {
            Button b = new Button();
            b.Name = name;
            b.Text = text;
            b.Size = new Size(320, 48);
            b.Margin = new Padding(0, 0, 0, 16);
            b.FlatStyle = FlatStyle.Flat;
            b.ForeColor = Color.White;
            b.Font = new Font("Arial", 14F, FontStyle.Bold, GraphicsUnit.Pixel);
            return b;
        }
    }
}
