namespace SelraNia.UI.TrackEditorUI.Tools
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Data.Track;
    using SelraNia.UI.TrackEditorUI.PointList;
    using TrackEditor;

    /// <summary>
    /// Base of the route editor's tool panels: a title strip (pnlTop) with a splitter that folds the
    /// panel down to the strip, over the panel's body (pnlUsers), and the editor the tools work on.
    /// </summary>
    public class EditorToolPanel : GraphicControl
    {
        protected TrackEditorController editor;
        protected Track track;
        protected bool minimalized;
        protected Panel pnlUsers;
        protected Panel pnlTop;
        protected VerticalSplitter splitter;
        private int normalHeight;

        public EditorToolPanel()
        {
            pnlUsers = new Panel();
            pnlTop = new Panel();
            splitter = new VerticalSplitter();

            pnlUsers.SuspendLayout();
            pnlTop.SuspendLayout();
            SuspendLayout();

            splitter.Dock = DockStyle.Right;
            splitter.Width = 12;
            splitter.SplitterSize = 10;
            splitter.onMinimalize += new EventHandler(splitter_onMinimalize);

            pnlTop.Dock = DockStyle.Top;
            pnlTop.Height = 22;
            pnlTop.BackColor = Color.Transparent;
            pnlTop.Controls.Add(splitter);

            pnlUsers.Dock = DockStyle.Fill;
            pnlUsers.BackColor = Color.Transparent;
            pnlUsers.Controls.Add(pnlTop);

            Controls.Add(pnlUsers);
            BackColor = Color.FromArgb(85, 85, 85);

            pnlTop.ResumeLayout(false);
            pnlUsers.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// The editor the tools work on; its route is the panel's Track.
        /// </summary>
        public virtual TrackEditorController Editor
        {
            get { return editor; }
            set
            {
                editor = value;
                track = editor != null ? editor.Track : null;
            }
        }

        public Track Track
        {
            get { return track; }
        }

        /// <summary>
        /// Folds the panel down to its title strip, or opens it again at the height it had.
        /// </summary>
        protected virtual void splitter_onMinimalize(object sender, EventArgs e)
        {
            minimalized = !minimalized;
            if (minimalized)
            {
                normalHeight = Height;
                Height = pnlTop.Height;
            }
            else
                Height = normalHeight;
        }
    }
}
