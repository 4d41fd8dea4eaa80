/*
 * Builds the internet track search tab and runs searches from it. Text boxes show an italic hint
 * until the user types, and the search reads only boxes whose font is not italic. btnFilter_Click
 * turns the filters into an oAuthRouteFind operation: lengths are sent in metres, ascents in
 * metric height units, and slopes as typed. The finish handler runs on the UI thread, stores the
 * found routes in the net manager and fills the result list. Clicking a result raises
 * OnNetTrackClick with its track. Construction ends with a default search that has only the video
 * filter checked.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SelraNia.UI.Tracks.Internet;
using SelraNia.UI.Tab;
using SelraNia.UI.Panels;
using Data;
using Data.Track;
using System.Drawing;
using SelraNia.UI.Tracks.LocalDetail.GraphicBoxes;

namespace SelraNia.UI.Tracks.Internet.Find
{
    public partial class tabFind : GraphicTabPanel
    {
        /// <summary>
        /// Backing delegate for onMinimalize; raised by splitter_onMinimalize.
        /// </summary>
        private EventHandler Minimalize;
        /// <summary>
        /// Receives and saves every set of found routes in opFind_onFinish.
        /// </summary>
        private TrackNetManager manager;
        /// <summary>
        /// Not used here directly; passed to each result item built in opFind_onFinish.
        /// </summary>
        private TracksManager managerLoc;
        /// <summary>
        /// Overlay docked over resultList while a search is being prepared; created in the
        /// constructor and removed and disposed in Dispose.
        /// </summary>
        private FindWaitControl waitBox;

        public event EventHandler onMinimalize
        {
            add { Minimalize += value; }
            remove { Minimalize -= value; }
        }

        /// <summary>
        /// Backing delegate for OnNetTrackClick; Painter_ItemClick invokes it with the clicked
        /// result's track.
        /// </summary>
        private TrackNetInfoAction OnAction;
        public event TrackNetInfoAction OnNetTrackClick
        {
            add { OnAction += value; }
            remove { OnAction -= value; }
        }

        /// <summary>
        /// Kontruktor
        /// </summary>
        public tabFind(TrackNetManager manager, TracksManager managerLocal)
        {
            // The managers must be stored before InitializeComponent, because the constructor ends
            // by running a search whose results use both of them.
            this.manager = manager;
            this.managerLoc = managerLocal;

            InitializeComponent();

            //SOURCES
            lbFilterRate.LabelText = Resource.FilterFavourite;
            // The length label shows km for metric units and mil. otherwise. btnFilter_Click
            // converts entered lengths on the same Program.Units switch.
            if (Program.Units == ProgramDataUnits.Metric)
            {
                lbFilterLenght.LabelText = String.Format(
                    Resource.FilterLenght, "km");
            }
            else
            {
                lbFilterLenght.LabelText = String.Format(
                    Resource.FilterLenght, "mil.");
            }
            lbAvgSlope.LabelText = Resource.FilterAvgSlope;
            lbMaxSlope.LabelText = Resource.FilterMaxSlope;
            // The ascent label shows m for metric units and ft. otherwise, matching the height
            // conversion in btnFilter_Click.
            if (Program.Units == ProgramDataUnits.Metric)
            {
                lbFilterAscent.LabelText = String.Format(
                    Resource.FilterAscent, "m");
            }
            else
            {
                lbFilterAscent.LabelText = String.Format(
                    Resource.FilterAscent, "ft.");
            }
            lbFilterName.LabelText = Resource.FilterName;
            lbFilterAuthor.LabelText = Resource.FilterAuthor;
            // Row clicks in the result list reach Painter_ItemClick, which forwards them to
            // OnNetTrackClick subscribers.
            this.resultList.Painter.ItemClick +=
                new UI.GraphicList.GraphicListItemAction(Painter_ItemClick);

            //waitBox
            waitBox = new FindWaitControl();
            // The wait box can ask for the default video-only search through this event.
            waitBox.OnErgoFilterClick +=
                new EventHandler(waitBox_OnErgoFilterClick);
            // The overlay is a child of resultList and fills it, so it covers the results whenever
            // it is visible.
            waitBox.ShadowedControl = this.resultList;
            this.resultList.Controls.Add(waitBox);
            waitBox.Dock = DockStyle.Fill;
            waitBox.Visible = true;
            waitBox.BringToFront();
            // InitStyle true is the look used before the first search; btnFilter_Click sets it to
            // false.
            waitBox.InitStyle = true;

            //TEXTY
            txtFilterLenghtTo.Text = Resource.FilterToHelp;
            // These hint texts are replaced by the call at 955, which clears every box and
            // restores the hints through txtFilter_Leave. That call also sets the italic font that
            // marks them as hints.
            txtFilterAscentTo.Text = Resource.FilterToHelp;
            txtFilterAscentFrom.Text = Resource.FilterFromHelp;
            txtFilterLenghtFrom.Text = Resource.FilterFromHelp;
            txtFilterAvgSlopeFrom.Text = Resource.FilterFromHelp;
            txtFilterAvgSlopeTo.Text = Resource.FilterToHelp;
            txtFilterMaxSlopeFrom.Text = Resource.FilterFromHelp;
            txtFilterMaxSlopeTo.Text = Resource.FilterToHelp;
            txtFilterName.Text = Resource.FilterNameTextHelp;
            txtFilterAuthor.Text = Resource.FilterAuthorTextHelp;
            // Resets the filters and runs the first search while the tab is still being built.
            waitBox_OnErgoFilterClick(null, null);

            //VYPLnit combo
            try
            {
                // Index 0 is a blank entry meaning no country filter. btnFilter_Click sends a
                // country only when SelectedIndex is above 0.
                cmbFilterCountry.Items.Clear();
                cmbFilterCountry.Items.Add("");
                // When no countries are loaded, only an update is requested, and the combo keeps
                // just the blank entry on this pass. The countries appear the next time
                // btnClearFilters_Click refills the combo.
                if (Program.Countries.CountriesAPI == null ||
                    Program.Countries.CountriesAPI.Count == 0)
                {
                    Program.Countries.UpdateApiCountries();
                }
                else
                {
                    foreach (CountryAPI country in
                        Program.Countries.CountriesAPI)
                    {
                        cmbFilterCountry.Items.Add(country);
                    }
                }
            }
            catch (Exception)
            { //za nou chybu
                // On any error while filling the combo, the cached country list is emptied and
                // reloaded.
                Program.Countries.CountriesAPI.Clear();
                Program.Countries.UpdateApiCountries();
            }
        }

        /// <summary>
        /// Handles the wait box's request for the default search. Every filter is cleared, video is
        /// the only one checked, the sort index of result column 1 is set to -1, and then the
        /// search runs.
        /// </summary>
        void waitBox_OnErgoFilterClick(object sender, EventArgs e)
        {
            this.btnClearFilters_Click(null, null);
            this.filterVideo.Checked = true;
            this.resultList.Columns[1].ColumnSortIndex = -1; //mazu to!
            btnFilter_Click(null, null);
        }

        /// <summary>
        /// Klik na trasu v zozname
        /// </summary>
        void Painter_ItemClick(GraphicList.GraphicListItem item)
        {
            // Every item in resultList is added as a NetFindResultListItem in opFind_onFinish, so
            // the cast holds for clicks from this list.
            NetFindResultListItem track = (NetFindResultListItem)item;
            if (OnAction != null)
            {
                OnAction(track.Track);
            }
        }

        /// <summary>
        /// Zminimalizuj prave zobrazeny tab
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void splitter_onMinimalize(object sender, EventArgs e)
        {
            // Raises onMinimalize with this tab as sender and null event data.
            if (Minimalize != null)
            {
                Minimalize(this, null);
            }
        }

        /// <summary>
        /// Klik na filter, najdem
        /// </summary>
        private void btnFilter_Click(object sender, EventArgs e)
        {
            // Old results are removed first, so the list never mixes results from two searches.
            this.resultList.Items.Clear();
            waitBox.UpdateShadow();
            waitBox.InitStyle = false;
            waitBox.Visible = true;
            // Refresh paints the overlay at once, before the rest of this handler runs on the UI
            // thread.
            waitBox.Refresh();

            //Vytvorim novy filter
            NetSync.OAuth.oAuthRouteFind opFind = new NetSync.OAuth.oAuthRouteFind();
            // The results arrive through opFind_onFinish, not as a return value.
            opFind.onFinish +=
                new NetSync.OAuth.OAuthOperation.OAuthOperationAction(
                opFind_onFinish);

            //os filter
            if (cmbFilterCountry.SelectedIndex > 0)
            {
                // Index 0 is the blank entry, so a selected index of 1 or more is always a
                // CountryAPI object and the cast holds.
                opFind.FilterCountryGECode = ((Data.Track.CountryAPI)
                    cmbFilterCountry.SelectedItem).GECode;
            }

            // An italic font means the box still shows its hint text, so that text is not sent as
            // a filter. The same check guards every text filter below.
            if (!String.IsNullOrEmpty(txtFilterName.Text) &&
                this.txtFilterName.Font.Style != System.Drawing.FontStyle.Italic)
            {
                opFind.FilterName = this.txtFilterName.Text;
            }

            if (!String.IsNullOrEmpty(txtFilterAuthor.Text) &&
                this.txtFilterAuthor.Font.Style != System.Drawing.FontStyle.Italic)
            {
                opFind.FilterAuthor = this.txtFilterAuthor.Text;
            }

            // Both check filters are always sent, including when they are false.
            opFind.FilterContainsVideo = this.filterVideo.Checked;
            opFind.FilterCertificated = this.filterCertificated.Checked;

            if (!String.IsNullOrEmpty(txtFilterLenghtFrom.Text) &&
                this.txtFilterLenghtFrom.Font.Style != System.Drawing.FontStyle.Italic)
            {
                float value = 0;
                // The text is parsed in the current culture first, then again with commas turned
                // into dots. Text that fails both attempts is skipped, and that bound is left
                // unset.
                if (float.TryParse(txtFilterLenghtFrom.Text, out value) ||
                    float.TryParse(txtFilterLenghtFrom.Text.Replace(",", "."), out value))
                {
                    if (Program.Units == ProgramDataUnits.Metric)
                    {
                        // Kilometres become metres; for example 12.5 becomes 12500.
                        opFind.FilterLegthFrom = value * 1000;
                    }
                    else
                    {
                        // Miles are converted to kilometres by ConvertLenghtUnit, then multiplied
                        // by 1000 to give metres, as in the metric branch.
                        opFind.FilterLegthFrom = (ProgramDataUnit.ConvertLenghtUnit(value, ProgramDataUnits.English,
                            ProgramDataUnits.Metric) * 1000);
                    }
                }
            }

            if (!String.IsNullOrEmpty(txtFilterLenghtTo.Text) &&
                this.txtFilterLenghtTo.Font.Style != System.Drawing.FontStyle.Italic)
            {
                float value = 0;
                if (float.TryParse(txtFilterLenghtTo.Text, out value) ||
                    float.TryParse(txtFilterLenghtTo.Text.Replace(",", "."), out value))
                {
                    if (Program.Units == ProgramDataUnits.Metric)
                    {
                        // The upper length bound uses the same km-to-metre scaling as the lower
                        // one.
                        opFind.FilterLegthTo = value * 1000;
                    }
                    else
                    {
                        opFind.FilterLegthTo = (ProgramDataUnit.ConvertLenghtUnit(value, ProgramDataUnits.English,
                            ProgramDataUnits.Metric) * 1000);
                    }
                }
            }

            //ascent
            if (!String.IsNullOrEmpty(txtFilterAscentFrom.Text) &&
                this.txtFilterAscentFrom.Font.Style != System.Drawing.FontStyle.Italic)
            {
                float value = 0;
                if (float.TryParse(txtFilterAscentFrom.Text, out value) ||
                    float.TryParse(txtFilterAscentFrom.Text.Replace(",", "."), out value))
                {
                    if (Program.Units == ProgramDataUnits.Metric)
                    {
                        // In metric mode the ascent is sent as entered, with no factor of 1000.
                        opFind.FilterAscentFrom = value;
                    }
                    else
                    {
                        // Feet are converted to the metric height unit with no further scaling.
                        opFind.FilterAscentFrom = ProgramDataUnit.ConvertHeightUnit(value, ProgramDataUnits.English,
                            ProgramDataUnits.Metric);
                    }

                }
            }

            if (!String.IsNullOrEmpty(txtFilterAscentTo.Text) &&
               this.txtFilterAscentTo.Font.Style != System.Drawing.FontStyle.Italic)
            {
                float value = 0;
                if (float.TryParse(txtFilterAscentTo.Text, out value) ||
                    float.TryParse(txtFilterAscentTo.Text.Replace(",", "."), out value))
                {
                    if (Program.Units == ProgramDataUnits.Metric)
                    {
                        opFind.FilterAscentTo = value;
                    }
                    else
                    {
                        opFind.FilterAscentTo = ProgramDataUnit.ConvertHeightUnit(value, ProgramDataUnits.English,
                            ProgramDataUnits.Metric);
                    }
                }
            }


            //avg slope
            if (!String.IsNullOrEmpty(txtFilterAvgSlopeFrom.Text) &&
                this.txtFilterAvgSlopeFrom.Font.Style != System.Drawing.FontStyle.Italic)
            {
                float value = 0;
                if (float.TryParse(txtFilterAvgSlopeFrom.Text, out value) ||
                    float.TryParse(txtFilterAvgSlopeFrom.Text.Replace(",", "."), out value))
                {
                   
                    // Slopes have no unit conversion and are sent exactly as parsed.
                    opFind.FilterAvgSlopeFrom = value;
                }
            }

            if (!String.IsNullOrEmpty(txtFilterAvgSlopeTo.Text) &&
               this.txtFilterAvgSlopeTo.Font.Style != System.Drawing.FontStyle.Italic)
            {
                float value = 0;
                if (float.TryParse(txtFilterAvgSlopeTo.Text, out value) ||
                    float.TryParse(txtFilterAvgSlopeTo.Text.Replace(",", "."), out value))
                {
                   
                    opFind.FilterAvgSlopeTo = value;
                }
            }

            //max slope
            if (!String.IsNullOrEmpty(txtFilterMaxSlopeFrom.Text) &&
                this.txtFilterMaxSlopeFrom.Font.Style != System.Drawing.FontStyle.Italic)
            {
                float value = 0;
                if (float.TryParse(txtFilterMaxSlopeFrom.Text, out value) ||
                    float.TryParse(txtFilterMaxSlopeFrom.Text.Replace(",", "."), out value))
                {
                   
                    // The maximum-slope bounds are also sent unconverted.
                    opFind.FilterMaxSlopeFrom = value;
                }
            }

            if (!String.IsNullOrEmpty(txtFilterMaxSlopeTo.Text) &&
               this.txtFilterMaxSlopeTo.Font.Style != System.Drawing.FontStyle.Italic)
            {
                float value = 0;
                if (float.TryParse(txtFilterMaxSlopeTo.Text, out value) ||
                    float.TryParse(txtFilterMaxSlopeTo.Text.Replace(",", "."), out value))
                {
                    
                    opFind.FilterMaxSlopeTo = value;
                }
            }

            // A RateVale of 1 is the cleared state, so a rating filter is sent only for 2 to 5.
            if (this.pnlRating.RateVale > 1)
            {
                opFind.FilterRating = (int)pnlRating.RateVale;
            }


            // Results come back through opFind_onFinish.
            opFind.Start();
            // The overlay is hidden as soon as Start returns.
            this.waitBox.Visible = false;
        }

        /// <summary>
        /// Dostal som vysledok, vodohamzem do zoznamu
        /// </summary>
        void opFind_onFinish(NetSync.OAuth.OAuthOperation op)
        {
            // The finish callback can run on a thread other than the UI thread. It is re-invoked
            // on the control's thread before touching the list or the manager.
            if (this.InvokeRequired)
            {
                NetSync.OAuth.OAuthOperation.OAuthOperationAction d =
                    new NetSync.OAuth.OAuthOperation.OAuthOperationAction(opFind_onFinish);
                this.Invoke(d, new object[] { op });
                return;
            }

            // Found routes are merged into the net manager and saved before list items are built
            // from them.
            manager.UpdateTracks(((NetSync.OAuth.oAuthRouteFind)op).FoundRoutes);
            manager.Save();

            foreach (TrackNetInfo item in ((NetSync.OAuth.oAuthRouteFind)op).FoundRoutes.Tracks)
            {
                NetFindResultListItem track = new NetFindResultListItem(managerLoc, item, resultList, new Font("Arial", 11f));
                resultList.Items.Add(track);
            }
            // Flags the result list as possibly truncated once it holds 50 or more items.
            this.resultList.TooMany = this.resultList.Items.Count >= 50;
        }

        private void txtFilter_Enter(object sender, EventArgs e)
        {
            // Shared by every filter text box, so the sender is always a TextBox.
            TextBox textBox = (TextBox)sender;
            // Only a box that still shows its hint is emptied. Text the user typed, which has a
            // regular font, is kept.
            if (textBox.Font.Style == System.Drawing.FontStyle.Italic)
            {
                textBox.Text = "";
                // The size is taken from txtFilterName, so every box that leaves hint mode gets
                // that box's font size.
                textBox.Font = new System.Drawing.Font("Arial", this.txtFilterName.Font.Size,
                    System.Drawing.FontStyle.Regular);
                textBox.ForeColor = System.Drawing.SystemColors.WindowText;
            }
        }

        private void txtFilter_Leave(object sender, EventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            // A box the user left empty gets back the hint for its kind: name, author, lower bound
            // or upper bound. It is then set to italic gray, which btnFilter_Click treats as no
            // value.
            if (String.IsNullOrEmpty(textBox.Text))
            {
                if (textBox == txtFilterName)
                {
                    textBox.Text = Resource.FilterNameTextHelp;
                }
                else if (textBox == txtFilterLenghtFrom ||
                    textBox == txtFilterAscentFrom ||
                    textBox == txtFilterAvgSlopeFrom ||
                    textBox == txtFilterMaxSlopeFrom)
                {
                    textBox.Text = Resource.FilterFromHelp;
                }
                else if (textBox == txtFilterAscentTo ||
                    textBox == txtFilterLenghtTo ||
                    textBox == txtFilterAvgSlopeTo ||
                    textBox == txtFilterMaxSlopeTo)
                {
                    textBox.Text = Resource.FilterToHelp;
                }
                else if (textBox == txtFilterAuthor)
                {
                    textBox.Text = Resource.FilterAuthorTextHelp;
                }
                // The italic style is also set for a box that matches none of the branches above,
                // even though its text stays empty.
                textBox.Font = new System.Drawing.Font("Arial", textBox.Font.Size,
                    System.Drawing.FontStyle.Italic);
                textBox.ForeColor = System.Drawing.Color.Gray;
            }
        }

        //zmena nazvu
        private void txtFilter_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox txt = (TextBox)sender;
            // Enter always runs the search. An empty name or author box first gets its hint back,
            // and any empty box becomes italic so it is skipped.
            if (e.KeyCode == Keys.Enter)
            {
                if (String.IsNullOrEmpty(txt.Text))
                {
                    if (txt == txtFilterName)
                    {
                        txtFilterName.Text = Resource.FilterNameTextHelp;
                    }
                    if (txt == txtFilterAuthor)
                    {
                        txtFilterAuthor.Text = Resource.FilterAuthorTextHelp;
                    }
                    txt.Font = new System.Drawing.Font("Arial", txt.Font.Size, FontStyle.Italic);
                    txt.ForeColor = System.Drawing.Color.Gray;
                }
                this.btnFilter_Click(null, null);
            }
        }

        //rating
        private void pnlRating_MouseDown(object sender, MouseEventArgs e)
        {
            // The click position sets a rating from 1 to 5. For example, x = 45 on a 100-pixel
            // panel gives (int)(0.45 * 5) + 1 = 3.
            int g = ((int)(((float)e.X / (float)pnlRating.Width) * 5) + 1);
            // A click at the right edge gives (int)(1.0 * 5) + 1 = 6, so the value is capped at 5.
            if (g > 5)
            {
                g = 5;
            }
            pnlRating.RateVale = g;
        }

        //vycistit filter
        private void btnClearFilters_Click(object sender, EventArgs e)
        {
            this.txtFilterName.Text = "";
            this.txtFilterAuthor.Text = "";
            this.txtFilterLenghtTo.Text = "";
            this.txtFilterLenghtFrom.Text = "";
            this.txtFilterAscentTo.Text = "";
            this.txtFilterAscentFrom.Text = "";
            this.txtFilterAvgSlopeFrom.Text = "";
            this.txtFilterAvgSlopeTo.Text = "";
            this.txtFilterMaxSlopeFrom.Text = "";
            this.txtFilterMaxSlopeTo.Text = "";
            // Calling the Leave handler on each emptied box puts back its hint and italic style,
            // so the search ignores it.
            txtFilter_Leave(this.txtFilterName, null);
            txtFilter_Leave(this.txtFilterAuthor, null);
            txtFilter_Leave(this.txtFilterLenghtTo, null);
            txtFilter_Leave(this.txtFilterLenghtFrom, null);
            txtFilter_Leave(this.txtFilterAscentTo, null);
            txtFilter_Leave(this.txtFilterAscentFrom, null);
            txtFilter_Leave(this.txtFilterAvgSlopeFrom, null);
            txtFilter_Leave(this.txtFilterAvgSlopeTo, null);
            txtFilter_Leave(this.txtFilterMaxSlopeFrom, null);
            txtFilter_Leave(this.txtFilterMaxSlopeTo, null);
            filterErgo.Checked = false;
            filterVideo.Checked = false;
            // 1 is the rating value that btnFilter_Click treats as no rating filter.
            pnlRating.RateVale = 1;
            filterFoto.Checked = filterCertificated.Checked = false;
            // Old results are removed, but no new search is started here.
            this.resultList.Items.Clear();
            //plus naplnit combo a dat defult
            cmbFilterCountry.Items.Clear();
            cmbFilterCountry.Items.Add("");
            try
            {
                if (Program.Countries.CountriesAPI == null ||
                   Program.Countries.CountriesAPI.Count == 0)
                {
                    Program.Countries.UpdateApiCountries();
                }
                else
                {
                    foreach (CountryAPI country in
                        Program.Countries.CountriesAPI)
                    {
                        cmbFilterCountry.Items.Add(country);
                    }
                }
                // Selects the blank entry so that no country is filtered. This line is not reached
                // if filling the combo throws.
                cmbFilterCountry.SelectedIndex = 0;
            }
            catch (Exception)
            { //za nou chybu
                Program.Countries.CountriesAPI.Clear();
                Program.Countries.UpdateApiCountries();
            }

        }

        //combo
        private void cmbFilter_Enter(object sender, EventArgs e)
        {
            ComboBox combo = ((ComboBox)sender);
            combo.Font = new System.Drawing.Font("Arial", combo.Font.Size, System.Drawing.FontStyle.Regular);
            combo.ForeColor = System.Drawing.SystemColors.WindowText;
        }

        private void cmbFilter_Leave(object sender, EventArgs e)
        {
            ComboBox combo = ((ComboBox)sender);
            // An index below 1 means either the blank entry or no selection. The combo then gets
            // the same italic gray look as a text box showing its hint.
            if (combo.SelectedIndex < 1)
            {
                combo.Font = new System.Drawing.Font("Arial", combo.Font.Size, System.Drawing.FontStyle.Italic);
                combo.ForeColor = System.Drawing.Color.Gray;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (waitBox != null)
            {
                // The wait box was added to resultList by hand, not through components. It is
                // removed and disposed here, before the designer components and the base control.
                this.resultList.Controls.Remove(waitBox);
                waitBox.Dispose();
                waitBox = null;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


    }
}
