namespace SelraNia.UI.TrackEditorUI.InitialSync
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Data.Track;
    using TrackEditor;

    /// <summary>
    /// The video's first synchronisation with its route: the time in the video where the route
    /// starts and the time where it ends become the video points at the route's start and end
    /// (the video points there before are replaced); the change is an undo step of the editor.
    /// </summary>
    public class frmInitialSync : Form
    {
        private TrackEditorEditControl editControl;
        private DateTimePicker dtStart;
        private DateTimePicker dtEnd;
        private Button btnOK;
        private Button btnCancel;

        public frmInitialSync(TrackEditorEditControl edit)
        {
            editControl = edit;
            Track t = edit.Track;

            dtStart = NewTimePicker(12, 30);
            dtEnd = NewTimePicker(12, 80);
            dtStart.Value = VideoTimeAt(t, false);
            dtEnd.Value = VideoTimeAt(t, true);

            Label lbStart = new Label();
            lbStart.Text = EditorResource.VideoSyncStart;
            lbStart.SetBounds(12, 10, 260, 18);
            Label lbEnd = new Label();
            lbEnd.Text = EditorResource.VideoSyncEnd;
            lbEnd.SetBounds(12, 60, 260, 18);

            btnOK = new Button();
            btnOK.Text = "OK";
            btnOK.SetBounds(96, 116, 85, 24);
            btnOK.Click += new EventHandler(btnOK_Click);
            btnCancel = new Button();
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.SetBounds(187, 116, 85, 24);

            Text = Tools.Resource.FunctionsVideoAutoSync;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(284, 152);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { lbStart, dtStart, lbEnd, dtEnd, btnOK, btnCancel });
        }

        private static DateTimePicker NewTimePicker(int x, int y)
        {
            DateTimePicker dt = new DateTimePicker();
            dt.Format = DateTimePickerFormat.Custom;
            dt.CustomFormat = "HH:mm:ss";
            dt.ShowUpDown = true;
            dt.SetBounds(x, y, 120, 20);
            return dt;
        }

        /// <summary>
        /// The video time of the route's first (or last) video point, or zero when it has none.
        /// </summary>
        private static DateTime VideoTimeAt(Track t, bool last)
        {
            DateTime time = new DateTime(1900, 1, 1);
            if (t.VideoPoints.Count > 0)
                time = t.VideoPoints[last ? t.VideoPoints.Count - 1 : 0].VideoTimeDateTime;
            return time;
        }

        /// <summary>
        /// Seconds from the start of the video (the picker holds the time of day of 1 January 1900).
        /// </summary>
        public double StartTime
        {
            get { return dtStart.Value.TimeOfDay.TotalSeconds; }
            set { dtStart.Value = new DateTime(1900, 1, 1).AddSeconds(value); }
        }

        public double EndTime
        {
            get { return dtEnd.Value.TimeOfDay.TotalSeconds; }
            set { dtEnd.Value = new DateTime(1900, 1, 1).AddSeconds(value); }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (EndTime <= StartTime)
            {
                dtEnd.Focus();
                return;
            }

            Track t = editControl.Track;
            t.VideoPoints.BeginEdit();
            foreach (VideoPoint p in t.VideoPoints.ToArray())
                t.VideoPoints.Remove(p);

            VideoPoint start = new VideoPoint(0, StartTime);
            VideoPoint end = new VideoPoint(t.Distance, EndTime);
            t.VideoPoints.Add(start);
            t.VideoPoints.Add(end);
            t.VideoPoints.EndEdit();

            TrackEditorController editor = TrackEditorEditControl.MainEditorInstance;
            if (editor != null)
                editor.EditAddStep(new EditStep(editor, Tools.Resource.FunctionsVideoAutoSync));

            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
