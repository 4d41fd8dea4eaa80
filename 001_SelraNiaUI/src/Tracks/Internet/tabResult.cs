/*
 * Shows the results of a place search as a tab panel. Find stores the finder and position control,
 * clears the list, covers the body with a progress panel and starts the finder with OnFindFinish
 * as its callback. OnFindFinish removes that panel and lists every result; when there is exactly
 * one, both map views move to it at once. Clicking a listed result moves both views to it, and the
 * splitter's minimize event is passed on as this tab's onMinimalize.
 */
namespace SelraNia.UI.Tracks.Internet
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;
    using SelraNia.UI;
    using SelraNia.UI.GraphicList;
    using SelraNia.UI.Panels;
    using SelraNia.UI.Tab;
    using SelraNia.UI.Tracks.LocalDetail.Tabs;
    using GoogleEarth.UI;

    public class tabResult : GraphicTabPanel
    {
        /// <summary>
        /// Stored by Find so OnFindFinish can move it later; it may be null.
        /// </summary>
        private GE_Position positor;
        private GE_Finder finder;
        private FindProgressPanel pnlWait;
        private EventHandler minimalizeHandler;
        private IContainer components;
        private TabSplitter splitter;
        protected GraphicPanel pnlTrackBody;
        private GraphicLabel lbTargetTitle;
        private GraphicLabel lbTarget;
        private LocationResultList resultList;
        private GraphicPanel pnlFind;
        private TextBox txtPlace;
        private Button btnFind;

        public event EventHandler onMinimalize
        {
            // The compare-exchange loop retries whenever another thread swapped the field between
            // the read and the write, so no subscriber is lost.
            add
            {
                EventHandler current = this.minimalizeHandler;
                EventHandler previous;
                do
                {
                    previous = current;
                    EventHandler combined = (EventHandler)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange<EventHandler>(ref this.minimalizeHandler, combined, previous);
                }
                while (current != previous);
            }
            remove
            {
                EventHandler current = this.minimalizeHandler;
                EventHandler previous;
                do
                {
                    previous = current;
                    EventHandler removed = (EventHandler)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange<EventHandler>(ref this.minimalizeHandler, removed, previous);
                }
                while (current != previous);
            }
        }

        private void splitter_onMinimalize(object sender, EventArgs e)
        {
            if (this.minimalizeHandler != null)
            {
                // Subscribers get this tab as sender and null rather than EventArgs.Empty.
                this.minimalizeHandler(this, null);
            }
        }

        /// <summary>
        /// Reads this.finder, so Find must store the finder before it calls FindPlace.
        /// </summary>
        private void OnFindFinish(object sender, EventArgs e)
        {
            if (this.pnlWait != null)
            {
                base.Controls.Remove(this.pnlWait);
                this.pnlWait.Dispose();
                this.pnlWait = null;
            }
            // Results are appended; the list was already emptied by Find.
            foreach (FindResult result in this.finder.FindResults)
            {
                this.resultList.Items.Add(new GraphicLocResultListItem(result));
            }
            // Only a single result is unambiguous enough to jump to: with 3 results the views stay
            // put and the user picks one from the list.
            if (this.finder.FindResults.Count == 1)
            {
                if (this.positor != null)
                {
                    this.positor.LookAtPlace(this.finder.FindResults[0].Longitude, this.finder.FindResults[0].Latitude);
                }
                GooglePlug.MainInstance.GoogleMapsControl.LookAtPlace(this.finder.FindResults[0].Longitude, this.finder.FindResults[0].Latitude);
            }
        }

        /// <summary>
        /// The label and fields change even when finder is null, but then the old results and any
        /// progress panel stay.
        /// </summary>
        public void Find(string strFind, GE_Finder finder, GE_Position pos)
        {
            this.positor = pos;
            this.finder = finder;
            this.lbTarget.LabelText = strFind;
            if (finder != null)
            {
                this.resultList.Items.Clear();
                // A panel left by an unfinished earlier search is dropped, so only one overlay
                // exists.
                if (this.pnlWait != null)
                {
                    base.Controls.Remove(this.pnlWait);
                    this.pnlWait.Dispose();
                    this.pnlWait = null;
                }
                this.pnlWait = new FindProgressPanel();
                this.pnlWait.ShadowedControl = this.pnlTrackBody;
                this.pnlTrackBody.Controls.Add(this.pnlWait);
                this.pnlWait.Dock = DockStyle.Fill;
                // Keeps the overlay above the result list it covers.
                this.pnlWait.BringToFront();
                // Called last, so the overlay is in place before the callback tries to remove it.
                finder.FindPlace(strFind, new EventHandler(this.OnFindFinish));
            }
        }

        public tabResult()
        {
            this.InitializeComponent();
            this.lbTargetTitle.LabelText = Resource.FINDRESULTTARGET;
            // Item clicks and splitter minimizing are wired here, after InitializeComponent has
            // created both controls.
            this.resultList.Painter.ItemClick += new GraphicListItemAction(this.Painter_ItemClick);
            this.splitter.onMinimalize += new EventHandler(this.splitter_onMinimalize);
        }

        /// <summary>
        /// The typed place is looked for by the globe's finder.
        /// </summary>
        private void btnFind_Click(object sender, EventArgs e)
        {
            this.Find(this.txtPlace.Text, GooglePlug.MainInstance.FindControl, GooglePlug.MainInstance.PositionControl);
        }

        private void Painter_ItemClick(GraphicListItem item)
        {
            // The cast holds because OnFindFinish adds only this item type.
            GraphicLocResultListItem resultItem = (GraphicLocResultListItem)item;
            if (resultItem.Result != null)
            {
                if (GooglePlug.MainInstance.PositionControl != null)
                {
                    GooglePlug.MainInstance.PositionControl.LookAtPlace(resultItem.Result.Longitude, resultItem.Result.Latitude, false);
                }
                // Unlike the position control, the maps control is also given a zoom value of 10.
                GooglePlug.MainInstance.GoogleMapsControl.LookAtPlace(resultItem.Result.Longitude, resultItem.Result.Latitude, 10);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: result list, labels and search box inside pnlTrackBody, which sits in
        /// pnlTabBody beside the splitter. Layout is suspended until every control is set up. The
        /// tab is at least 416 pixels wide.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(tabResult));
            this.splitter = new TabSplitter();
            this.pnlTrackBody = new GraphicPanel();
            this.resultList = new LocationResultList();
            this.lbTarget = new GraphicLabel();
            this.lbTargetTitle = new GraphicLabel();
            this.pnlFind = new GraphicPanel();
            this.txtPlace = new TextBox();
            this.btnFind = new Button();
            this.pnlTabBody.SuspendLayout();
            this.pnlTrackBody.SuspendLayout();
            this.pnlFind.SuspendLayout();
            base.SuspendLayout();
            manager.ApplyResources(this.pnlTabBody, "pnlTabBody");
            this.pnlTabBody.BackgroundImage = null;
            this.pnlTabBody.Controls.Add(this.pnlTrackBody);
            this.pnlTabBody.Font = null;
            manager.ApplyResources(this.splitter, "splitter");
            this.splitter.BackgroundImage = null;
            this.splitter.Font = null;
            this.splitter.Name = "splitter";
            this.splitter.SplitterSize = 50;
            manager.ApplyResources(this.pnlTrackBody, "pnlTrackBody");
            this.pnlTrackBody.BackColor = Color.FromArgb(0x26, 0x26, 0x26);
            this.pnlTrackBody.BackgroundImage = null;
            this.pnlTrackBody.Controls.Add(this.resultList);
            this.pnlTrackBody.Controls.Add(this.lbTarget);
            this.pnlTrackBody.Controls.Add(this.lbTargetTitle);
            this.pnlTrackBody.Controls.Add(this.pnlFind);
            this.pnlTrackBody.Font = null;
            this.pnlTrackBody.Name = "pnlTrackBody";
            manager.ApplyResources(this.pnlFind, "pnlFind");
            this.pnlFind.Controls.Add(this.txtPlace);
            this.pnlFind.Controls.Add(this.btnFind);
            this.pnlFind.Name = "pnlFind";
            manager.ApplyResources(this.txtPlace, "txtPlace");
            this.txtPlace.BackColor = Color.White;
            this.txtPlace.ForeColor = Color.Black;
            this.txtPlace.Name = "txtPlace";
            manager.ApplyResources(this.btnFind, "btnFind");
            this.btnFind.BackColor = Color.WhiteSmoke;
            this.btnFind.ForeColor = Color.Black;
            this.btnFind.Name = "btnFind";
            this.btnFind.UseVisualStyleBackColor = false;
            this.btnFind.Click += new EventHandler(this.btnFind_Click);
            manager.ApplyResources(this.resultList, "resultList");
            this.resultList.BackColor = Color.Transparent;
            this.resultList.BackgroundImage = null;
            this.resultList.Font = null;
            this.resultList.Name = "resultList";
            manager.ApplyResources(this.lbTarget, "lbTarget");
            this.lbTarget.BackgroundImage = null;
            this.lbTarget.ForeColor = Color.Gold;
            this.lbTarget.HorizontalTextAligment = StringAlignment.Near;
            this.lbTarget.LabelText = null;
            this.lbTarget.Name = "lbTarget";
            this.lbTarget.TextBackColor = Color.Black;
            this.lbTarget.TextBackColoring = true;
            this.lbTarget.TextBackDown = true;
            this.lbTarget.TextBackLeft = true;
            this.lbTarget.TextBackRight = true;
            this.lbTarget.TextBackTop = true;
            this.lbTarget.VerticalStringAligment = StringAlignment.Near;
            manager.ApplyResources(this.lbTargetTitle, "lbTargetTitle");
            this.lbTargetTitle.BackgroundImage = null;
            this.lbTargetTitle.ForeColor = Color.White;
            this.lbTargetTitle.HorizontalTextAligment = StringAlignment.Near;
            this.lbTargetTitle.LabelText = null;
            this.lbTargetTitle.Name = "lbTargetTitle";
            this.lbTargetTitle.TextBackColor = Color.Black;
            this.lbTargetTitle.TextBackColoring = true;
            this.lbTargetTitle.TextBackDown = true;
            this.lbTargetTitle.TextBackLeft = true;
            this.lbTargetTitle.TextBackRight = true;
            this.lbTargetTitle.TextBackTop = true;
            this.lbTargetTitle.VerticalStringAligment = StringAlignment.Near;
            manager.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.None;
            this.Font = new Font("Arial", 10f, FontStyle.Regular, GraphicsUnit.Pixel);
            this.BackColor = Color.FromArgb(0x55, 0x55, 0x55);
            this.BackgroundImage = null;
            this.Controls.Add(this.splitter);
            this.Font = null;
            this.MinimumSize = new Size(0x1a0, 10);
            base.Name = "tabResult";
            base.PanelIndex = 1;
            base.Controls.SetChildIndex(this.splitter, 0);
            base.Controls.SetChildIndex(this.pnlTabBody, 0);
            this.pnlTabBody.ResumeLayout(false);
            this.pnlTrackBody.ResumeLayout(false);
            this.pnlTrackBody.PerformLayout();
            this.pnlFind.ResumeLayout(false);
            this.pnlFind.PerformLayout();
            base.ResumeLayout(false);
        }
    }
}
