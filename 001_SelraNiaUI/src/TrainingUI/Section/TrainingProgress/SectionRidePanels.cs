using System;
using System.Drawing;
using System.Windows.Forms;
using Training.Section;

namespace SelraNia.UI.TrainingUI.Section.TrainingProgress
{
    /// <summary>
    /// A panel over the workout ride with a row of buttons, each raising its event.
    /// </summary>
    public class SectionActionPanel : SelraNia.UI.Panels.GraphicPanel
    {
        private int next = 10;

        public SectionActionPanel()
        {
            Size = new Size(400, 60);
            BackColor = Color.FromArgb(200, Color.Black);
        }

        protected Button AddAction(string text, EventHandler click)
        {
            Button b = new Button();
            b.Text = text;
            b.SetBounds(next, 15, 120, 30);
            b.BackColor = Color.WhiteSmoke;
            b.Click += click;
            next += 130;
            Controls.Add(b);
            return b;
        }

        protected void Raise(EventHandler h)
        {
            if (h != null)
                h(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Before the ride: start it, leave, or (when the workout's video can be had) add the video.
    /// </summary>
    public class PanelStart : SectionActionPanel
    {
        public event EventHandler OnStart;
        public event EventHandler OnEnd;
        public event EventHandler OnVideo;
        private Button btnVideo;

        public PanelStart(bool video)
        {
            AddAction("Start", delegate { Raise(OnStart); });
            AddAction("End", delegate { Raise(OnEnd); });
            btnVideo = AddAction("Video", delegate { Raise(OnVideo); });
            Video = video;
        }

        public bool Video
        {
            get { return btnVideo.Visible; }
            set { btnVideo.Visible = value; }
        }
    }

    /// <summary>
    /// The paused ride: go on or leave.
    /// </summary>
    public class PanelPause : SectionActionPanel
    {
        public event EventHandler OnResume;
        public event EventHandler OnEnd;

        public PanelPause()
        {
            AddAction("Resume", delegate { Raise(OnResume); });
            AddAction("End", delegate { Raise(OnEnd); });
        }
    }

    /// <summary>
    /// The workout is over: ride it again or leave.
    /// </summary>
    public class PanelEnd : SectionActionPanel
    {
        public event EventHandler OnRepeat;
        public event EventHandler OnEnd;

        public PanelEnd()
        {
            AddAction("Repeat", delegate { Raise(OnRepeat); });
            AddAction("End", delegate { Raise(OnEnd); });
        }
    }

    /// <summary>
    /// The small window the ride shrinks into: its values above (pnlBody), its buttons below
    /// (pnlDown), staying on top.
    /// </summary>
    public class frmMinimizeWindow : Form
    {
        public SelraNia.UI.Panels.GraphicPanel pnlBody;
        public SelraNia.UI.Panels.GraphicPanel pnlDown;

        public frmMinimizeWindow()
        {
            pnlBody = new SelraNia.UI.Panels.GraphicPanel();
            pnlBody.Dock = DockStyle.Fill;
            pnlDown = new SelraNia.UI.Panels.GraphicPanel();
            pnlDown.Dock = DockStyle.Bottom;
            pnlDown.Height = 40;
            Controls.Add(pnlBody);
            Controls.Add(pnlDown);
            TopMost = true;
            ShowInTaskbar = false;
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            BackColor = Color.Black;
            ClientSize = new Size(320, 200);
        }
    }

    /// <summary>
    /// Adding the video of a workout: pick a file of one's own, or download the workout's video
    /// when it has a download link.
    /// </summary>
    public class frmVideoAdd : Form
    {
        public event EventHandler onVideoSelect;
        public event EventHandler onVideoDownload;

        public frmVideoAdd(SectionsProfile profile)
        {
            Text = profile.VideoBrand;
            ClientSize = new Size(300, 110);
            StartPosition = FormStartPosition.CenterParent;
            Button select = new Button();
            select.Text = "...";
            select.SetBounds(10, 20, 130, 30);
            select.Click += delegate { Close(); if (onVideoSelect != null) onVideoSelect(this, EventArgs.Empty); };
            Button download = new Button();
            download.Text = "Download";
            download.SetBounds(160, 20, 130, 30);
            download.Enabled = !string.IsNullOrEmpty(profile.DownloadLink);
            download.Click += delegate { Close(); if (onVideoDownload != null) onVideoDownload(this, EventArgs.Empty); };
            Controls.Add(select);
            Controls.Add(download);
        }
    }

    /// <summary>
    /// The settings of the workout ride (heart-rate zone lines, video in the main view), saved
    /// on OK; OnSettingsChanged tells the ride.
    /// </summary>
    public class frmSectionTrainingSettings : Form
    {
        public event EventHandler OnSettingsChanged;

        public frmSectionTrainingSettings()
        {
            Settings.SectionTrainingSettings s = Settings.SectionTrainingSettings.Default;
            ClientSize = new Size(300, 130);
            StartPosition = FormStartPosition.CenterParent;
            CheckBox chkHr = new CheckBox();
            chkHr.Text = "HR zones";
            chkHr.Checked = s.HRZoneLines;
            chkHr.SetBounds(10, 10, 280, 24);
            CheckBox chkVideo = new CheckBox();
            chkVideo.Text = "Video";
            chkVideo.Checked = s.MainViewVideo;
            chkVideo.SetBounds(10, 40, 280, 24);
            Button ok = new Button();
            ok.Text = "OK";
            ok.SetBounds(200, 85, 90, 30);
            ok.Click += delegate
            {
                s.HRZoneLines = chkHr.Checked;
                s.MainViewVideo = chkVideo.Checked;
                s.Save();
                if (OnSettingsChanged != null)
                    OnSettingsChanged(this, EventArgs.Empty);
                Close();
            };
            Controls.Add(chkHr);
            Controls.Add(chkVideo);
            Controls.Add(ok);
            AcceptButton = ok;
        }
    }
}
