/*
 * Shows the minimum, average and maximum heart rate, power, power per kilogram, speed and cadence
 * of one profile training position, together with the name of the user that position belongs to.
 * Assigning Position detaches the handler from the old position, looks up the owning user and
 * attaches the handler to the new one. From then on every onChange of that position reruns
 * DisplayValues, which reads the record's samples and writes formatted text into the label grid.
 * Assigning Position does not refresh the numbers itself, so they appear on the position's next
 * onChange. Dispose detaches the handler again.
 */
using System.Drawing;
using System.Windows.Forms;
using Data.User;
using Training.Profile;
using Training;
using Data.Record;

namespace SelraNia.UI.TrainingUI.Profile.TrainingBody
{
    /// <summary>
    /// Secundary information box
    ///Displays data about the current segment of the profile recorded
    /// </summary>
    public class valuesSecondaryBox : GraphicControl 
    {
        /// <summary>
        /// The position being shown; when it is null no handler is attached to any position.
        /// </summary>
        private ProfileTrainingPosition pos;
        /// <summary>
        /// Built once in the constructor, so the same delegate instance that was added with += can
        /// later be removed with -=.
        /// </summary>
        private ProfileTrainingPosition.ProfileTrainingPositionAction handlerChange;
        private System.ComponentModel.IContainer components;

        #region Controls


        private UI.Panels.GraphicTablePanel graphicTablePanel1;
        protected UI.Panels.GraphicLabel lbCadAVG;
        protected UI.Panels.GraphicLabel lbCADMin;
        protected UI.Panels.GraphicLabel lbCadMax;
        protected UI.Panels.GraphicLabel lbSpdMin;
        protected UI.Panels.GraphicLabel lbSPdMax;
        protected UI.Panels.GraphicLabel lbWatKgMin;
        protected UI.Panels.GraphicLabel lbWatKgMax;
        protected UI.Panels.GraphicLabel lbWatMin;
        protected UI.Panels.GraphicLabel lbWatMax;
        protected UI.Panels.GraphicLabel lbHrmMax;
        protected UI.Panels.GraphicLabel lbHrmAvg;
        protected UI.Panels.GraphicLabel lbHRM;
        protected UI.Panels.GraphicLabel lbHrmMin;
        protected UI.Panels.GraphicLabel lbWatAvg;
        protected UI.Panels.GraphicLabel lbWAT;
        protected UI.Panels.GraphicLabel lbWATKG;
        protected UI.Panels.GraphicLabel lbWatKgAvg;
        protected UI.Panels.GraphicLabel lbSPD;
        protected UI.Panels.GraphicLabel lbSpdAvg;
        protected UI.Panels.GraphicLabel lbCAD;


        protected UI.Panels.GraphicLabel lbMaxTit;
        protected UI.Panels.GraphicLabel lbAvgTit;
        protected UI.Panels.GraphicLabel lbMinTit;
        protected UI.Panels.GraphicLabel lbUserName;
        #endregion



        #region Properties


        /// <summary>
        /// Position reperesents the data that has to be displayed
        /// </summary>
        public ProfileTrainingPosition Position
        {
            get { return pos; }
            set
            {
                // Assigning the same reference again returns here, so the handler is never
                // attached twice.
                if (pos == value)
                    return;
                
                //UnRegister on change event
                if (pos != null)
                {
                    // The handler is removed before the old reference is dropped; otherwise the
                    // old position would keep calling this control.
                    pos.onChange -= handlerChange;
                    pos = null;
                }

                // A null value leaves the control detached, and all labels, including the user
                // name, keep their last text.
                if (value == null)
                    return;

                this.pos = value;
                // Takes the first user whose profile point is this exact position. If no user
                // matches, lbUserName keeps its previous text.
                foreach (Data.User.User u in pos.Training.Users)
                {
                    if (pos.Training.GetUserProfilePoint(u) == pos)
                    {
                        lbUserName.LabelText = u.UserName;
                        break;
                    }
                }
                //Register to the new Recordpoint 'onchange event'
                pos.onChange += handlerChange;
            }
        }

        /// <summary>
        /// Displas the current values form the position 
        /// </summary>
        private void DisplayValues()
        {
            if (pos == null)
                return;

            // Only the heart-rate sample count decides whether any row is updated; when it is
            // zero, every label keeps its previous text.
            if (pos.Record.Samples[RecordAtributeType.HeartRate].Values.Count > 0)
            {
                #region [HRM]
                // Heart rate, power and cadence are rounded to whole numbers by the "0" format.
                lbHrmMax.LabelText = pos.Record.Samples[RecordAtributeType.HeartRate].Values.Maximum.ToString("0");
                lbHrmMin.LabelText = pos.Record.Samples[RecordAtributeType.HeartRate].Values.Minimum.ToString("0");
                lbHrmAvg.LabelText = pos.Record.Samples[RecordAtributeType.HeartRate].Values.Average.ToString("0");
                #endregion

                #region [WAT]
                lbWatAvg.LabelText = pos.Record.Samples[RecordAtributeType.Power].Values.Average.ToString("0");
                lbWatMax.LabelText = pos.Record.Samples[RecordAtributeType.Power].Values.Maximum.ToString("0");
                lbWatMin.LabelText = pos.Record.Samples[RecordAtributeType.Power].Values.Minimum.ToString("0");
                #endregion

                #region [WAT/KG]
                // Power per kilogram is the only row shown with one decimal place.
                lbWatKgAvg.LabelText = pos.Record.Samples[RecordAtributeType.WatKG].Values.Average.ToString("0.0");
                lbWatKgMax.LabelText = pos.Record.Samples[RecordAtributeType.WatKG].Values.Maximum.ToString("0.0");
                lbWatKgMin.LabelText = pos.Record.Samples[RecordAtributeType.WatKG].Values.Minimum.ToString("0.0");
                #endregion

                #region [CAD]
                lbCadMax.LabelText = pos.Record.Samples[RecordAtributeType.Cadence].Values.Maximum.ToString("0");
                lbCADMin.LabelText = pos.Record.Samples[RecordAtributeType.Cadence].Values.Minimum.ToString("0");
                lbCadAVG.LabelText = pos.Record.Samples[RecordAtributeType.Cadence].Values.Average.ToString("0");
                #endregion

                #region [SPD]
                if (Program.Units == Data.ProgramDataUnits.Metric)
                {            
                    // Sample values are multiplied by 3.6 to match the km/h caption; for example,
                    // a maximum of 10 is shown as 36.0.
                    lbSPdMax.LabelText = ((double)pos.Record.Samples[RecordAtributeType.Speed].Values.Maximum * 3.6).ToString("0.0");
                    lbSpdMin.LabelText = ((double)pos.Record.Samples[RecordAtributeType.Speed].Values.Minimum * 3.6).ToString("0.0");
                    lbSpdAvg.LabelText = ((double)pos.Record.Samples[RecordAtributeType.Speed].Values.Average * 3.6).ToString("0.0");
                }
                else
                {
                    // The km/h figure is computed in float and then passed through
                    // ConvertLenghtUnit from Metric to English before being formatted with one
                    // decimal.
                    lbSPdMax.LabelText = (Data.ProgramDataUnit.ConvertLenghtUnit((float)pos.Record.Samples[RecordAtributeType.Speed].Values.Maximum * 3.6f, Data.ProgramDataUnits.Metric, Data.ProgramDataUnits.English)).ToString("0.0");
                    lbSpdMin.LabelText = (Data.ProgramDataUnit.ConvertLenghtUnit((float)pos.Record.Samples[RecordAtributeType.Speed].Values.Minimum * 3.6f, Data.ProgramDataUnits.Metric, Data.ProgramDataUnits.English)).ToString("0.0");
                    lbSpdAvg.LabelText = (Data.ProgramDataUnit.ConvertLenghtUnit((float)pos.Record.Samples[RecordAtributeType.Speed].Values.Average * 3.6f, Data.ProgramDataUnits.Metric, Data.ProgramDataUnits.English)).ToString("0.0");
                }
                #endregion
            }

        }

        /// <summary>
        /// Displays a new selected recordpoint
        /// </summary>
        /// <param name="p"></param>
        private void pos_onChange(ProfileTrainingPosition p)
        {
            // The argument is ignored; the values are read from the stored pos.
            DisplayValues();
        }
        #endregion

        #region Constructor
        public valuesSecondaryBox()
        {
            // Must run first, because it creates the labels and applies the resource caption that
            // the unit suffix is appended to.
            InitializeComponent();
            handlerChange = new ProfileTrainingPosition.ProfileTrainingPositionAction(pos_onChange);
            // The suffix is chosen once here, so a later change of Program.Units is reflected in
            // the speed values but not in this caption.
            if (Program.Units == Data.ProgramDataUnits.Metric)
                lbSPD.LabelText += " (km/h)";
            else
                lbSPD.LabelText += " (mph)";

        }
        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            // Detaches from the position whether or not disposing is true, so a disposed control
            // is not called back.
            if (pos != null)
            {
                pos.onChange -= handlerChange;
                pos = null;
            }

            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer 

        /// <summary>
        /// Lays out a grid in which row 0 holds the user name and the column titles Min, Avg and
        /// Max in columns 1 to 3. Rows 1 to 5 hold heart rate, power, power per kilogram, speed and
        /// cadence, with each caption in column 0.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(valuesSecondaryBox));
            this.graphicTablePanel1 = new UI.Panels.GraphicTablePanel();
            this.lbMaxTit = new UI.Panels.GraphicLabel();
            this.lbAvgTit = new UI.Panels.GraphicLabel();
            this.lbMinTit = new UI.Panels.GraphicLabel();
            this.lbUserName = new UI.Panels.GraphicLabel();
            this.lbCadAVG = new UI.Panels.GraphicLabel();
            this.lbCADMin = new UI.Panels.GraphicLabel();
            this.lbCadMax = new UI.Panels.GraphicLabel();
            this.lbSpdMin = new UI.Panels.GraphicLabel();
            this.lbSPdMax = new UI.Panels.GraphicLabel();
            this.lbWatKgMin = new UI.Panels.GraphicLabel();
            this.lbWatKgMax = new UI.Panels.GraphicLabel();
            this.lbWatMin = new UI.Panels.GraphicLabel();
            this.lbWatMax = new UI.Panels.GraphicLabel();
            this.lbHrmMax = new UI.Panels.GraphicLabel();
            this.lbHrmAvg = new UI.Panels.GraphicLabel();
            this.lbHRM = new UI.Panels.GraphicLabel();
            this.lbHrmMin = new UI.Panels.GraphicLabel();
            this.lbWatAvg = new UI.Panels.GraphicLabel();
            this.lbWAT = new UI.Panels.GraphicLabel();
            this.lbWATKG = new UI.Panels.GraphicLabel();
            this.lbWatKgAvg = new UI.Panels.GraphicLabel();
            this.lbSPD = new UI.Panels.GraphicLabel();
            this.lbSpdAvg = new UI.Panels.GraphicLabel();
            this.lbCAD = new UI.Panels.GraphicLabel();
            this.graphicTablePanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // graphicTablePanel1
            // 
            resources.ApplyResources(this.graphicTablePanel1, "graphicTablePanel1");
            this.graphicTablePanel1.Controls.Add(this.lbMaxTit, 3, 0);
            this.graphicTablePanel1.Controls.Add(this.lbAvgTit, 2, 0);
            this.graphicTablePanel1.Controls.Add(this.lbMinTit, 1, 0);
            this.graphicTablePanel1.Controls.Add(this.lbUserName, 0, 0);
            this.graphicTablePanel1.Controls.Add(this.lbCadAVG, 2, 5);
            this.graphicTablePanel1.Controls.Add(this.lbCADMin, 1, 5);
            this.graphicTablePanel1.Controls.Add(this.lbCadMax, 3, 5);
            this.graphicTablePanel1.Controls.Add(this.lbSpdMin, 1, 4);
            this.graphicTablePanel1.Controls.Add(this.lbSPdMax, 3, 4);
            this.graphicTablePanel1.Controls.Add(this.lbWatKgMin, 1, 3);
            this.graphicTablePanel1.Controls.Add(this.lbWatKgMax, 3, 3);
            this.graphicTablePanel1.Controls.Add(this.lbWatMin, 1, 2);
            this.graphicTablePanel1.Controls.Add(this.lbWatMax, 3, 2);
            this.graphicTablePanel1.Controls.Add(this.lbHrmMax, 3, 1);
            this.graphicTablePanel1.Controls.Add(this.lbHrmAvg, 2, 1);
            this.graphicTablePanel1.Controls.Add(this.lbHRM, 0, 1);
            this.graphicTablePanel1.Controls.Add(this.lbHrmMin, 1, 1);
            this.graphicTablePanel1.Controls.Add(this.lbWatAvg, 2, 2);
            this.graphicTablePanel1.Controls.Add(this.lbWAT, 0, 2);
            this.graphicTablePanel1.Controls.Add(this.lbWATKG, 0, 3);
            this.graphicTablePanel1.Controls.Add(this.lbWatKgAvg, 2, 3);
            this.graphicTablePanel1.Controls.Add(this.lbSPD, 0, 4);
            this.graphicTablePanel1.Controls.Add(this.lbSpdAvg, 2, 4);
            this.graphicTablePanel1.Controls.Add(this.lbCAD, 0, 5);
            this.graphicTablePanel1.Name = "graphicTablePanel1";
            // 
            // lbMaxTit
            // 
            resources.ApplyResources(this.lbMaxTit, "lbMaxTit");
            this.lbMaxTit.BackColor = System.Drawing.Color.DimGray;
            this.lbMaxTit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbMaxTit.ForeColor = System.Drawing.Color.Gold;
            this.lbMaxTit.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbMaxTit.Name = "lbMaxTit";
            this.lbMaxTit.TextBackColor = System.Drawing.Color.Black;
            this.lbMaxTit.TextBackColoring = true;
            this.lbMaxTit.TextBackDown = true;
            this.lbMaxTit.TextBackLeft = true;
            this.lbMaxTit.TextBackRight = true;
            this.lbMaxTit.TextBackTop = true;
            this.lbMaxTit.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // lbAvgTit
            // 
            resources.ApplyResources(this.lbAvgTit, "lbAvgTit");
            this.lbAvgTit.BackColor = System.Drawing.Color.DimGray;
            this.lbAvgTit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbAvgTit.ForeColor = System.Drawing.Color.Gold;
            this.lbAvgTit.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbAvgTit.Name = "lbAvgTit";
            this.lbAvgTit.TextBackColor = System.Drawing.Color.Black;
            this.lbAvgTit.TextBackColoring = true;
            this.lbAvgTit.TextBackDown = true;
            this.lbAvgTit.TextBackLeft = true;
            this.lbAvgTit.TextBackRight = true;
            this.lbAvgTit.TextBackTop = true;
            this.lbAvgTit.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // lbMinTit
            // 
            resources.ApplyResources(this.lbMinTit, "lbMinTit");
            this.lbMinTit.BackColor = System.Drawing.Color.DimGray;
            this.lbMinTit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbMinTit.ForeColor = System.Drawing.Color.Gold;
            this.lbMinTit.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbMinTit.Name = "lbMinTit";
            this.lbMinTit.TextBackColor = System.Drawing.Color.Black;
            this.lbMinTit.TextBackColoring = true;
            this.lbMinTit.TextBackDown = true;
            this.lbMinTit.TextBackLeft = true;
            this.lbMinTit.TextBackRight = true;
            this.lbMinTit.TextBackTop = true;
            this.lbMinTit.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // lbUserName
            // 
            resources.ApplyResources(this.lbUserName, "lbUserName");
            this.lbUserName.BackColor = System.Drawing.Color.DimGray;
            this.lbUserName.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbUserName.ForeColor = System.Drawing.Color.White;
            this.lbUserName.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbUserName.Name = "lbUserName";
            this.lbUserName.TextBackColor = System.Drawing.Color.Black;
            this.lbUserName.TextBackColoring = true;
            this.lbUserName.TextBackDown = true;
            this.lbUserName.TextBackLeft = true;
            this.lbUserName.TextBackRight = true;
            this.lbUserName.TextBackTop = true;
            this.lbUserName.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // lbCadAVG
            // 
            resources.ApplyResources(this.lbCadAVG, "lbCadAVG");
            this.lbCadAVG.BackColor = System.Drawing.Color.Transparent;
            this.lbCadAVG.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbCadAVG.ForeColor = System.Drawing.Color.White;
            this.lbCadAVG.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbCadAVG.Name = "lbCadAVG";
            this.lbCadAVG.TextBackColor = System.Drawing.Color.Black;
            this.lbCadAVG.TextBackColoring = true;
            this.lbCadAVG.TextBackDown = true;
            this.lbCadAVG.TextBackLeft = true;
            this.lbCadAVG.TextBackRight = true;
            this.lbCadAVG.TextBackTop = true;
            this.lbCadAVG.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // lbCADMin
            // 
            resources.ApplyResources(this.lbCADMin, "lbCADMin");
            this.lbCADMin.BackColor = System.Drawing.Color.Transparent;
            this.lbCADMin.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbCADMin.ForeColor = System.Drawing.Color.White;
            this.lbCADMin.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbCADMin.Name = "lbCADMin";
            this.lbCADMin.TextBackColor = System.Drawing.Color.Black;
            this.lbCADMin.TextBackColoring = true;
            this.lbCADMin.TextBackDown = true;
            this.lbCADMin.TextBackLeft = true;
            this.lbCADMin.TextBackRight = true;
            this.lbCADMin.TextBackTop = true;
            this.lbCADMin.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // lbCadMax
            // 
            resources.ApplyResources(this.lbCadMax, "lbCadMax");
            this.lbCadMax.BackColor = System.Drawing.Color.Transparent;
            this.lbCadMax.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbCadMax.ForeColor = System.Drawing.Color.White;
            this.lbCadMax.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbCadMax.Name = "lbCadMax";
            this.lbCadMax.TextBackColor = System.Drawing.Color.Black;
            this.lbCadMax.TextBackColoring = true;
            this.lbCadMax.TextBackDown = true;
            this.lbCadMax.TextBackLeft = true;
            this.lbCadMax.TextBackRight = true;
            this.lbCadMax.TextBackTop = true;
            this.lbCadMax.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // lbSpdMin
            // 
            resources.ApplyResources(this.lbSpdMin, "lbSpdMin");
            this.lbSpdMin.BackColor = System.Drawing.Color.Transparent;
            this.lbSpdMin.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbSpdMin.ForeColor = System.Drawing.Color.White;
            this.lbSpdMin.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbSpdMin.Name = "lbSpdMin";
            this.lbSpdMin.TextBackColor = System.Drawing.Color.Black;
            this.lbSpdMin.TextBackColoring = true;
            this.lbSpdMin.TextBackDown = true;
            this.lbSpdMin.TextBackLeft = true;
            this.lbSpdMin.TextBackRight = true;
            this.lbSpdMin.TextBackTop = true;
            this.lbSpdMin.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // lbSPdMax
            // 
            resources.ApplyResources(this.lbSPdMax, "lbSPdMax");
            this.lbSPdMax.BackColor = System.Drawing.Color.Transparent;
            this.lbSPdMax.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbSPdMax.ForeColor = System.Drawing.Color.White;
            this.lbSPdMax.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbSPdMax.Name = "lbSPdMax";
            this.lbSPdMax.TextBackColor = System.Drawing.Color.Black;
            this.lbSPdMax.TextBackColoring = true;
            this.lbSPdMax.TextBackDown = true;
            this.lbSPdMax.TextBackLeft = true;
            this.lbSPdMax.TextBackRight = true;
            this.lbSPdMax.TextBackTop = true;
            this.lbSPdMax.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // lbWatKgMin
            // 
            resources.ApplyResources(this.lbWatKgMin, "lbWatKgMin");
            this.lbWatKgMin.BackColor = System.Drawing.Color.Transparent;
            this.lbWatKgMin.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbWatKgMin.ForeColor = System.Drawing.Color.White;
            this.lbWatKgMin.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbWatKgMin.Name = "lbWatKgMin";
            this.lbWatKgMin.TextBackColor = System.Drawing.Color.Black;
            this.lbWatKgMin.TextBackColoring = true;
            this.lbWatKgMin.TextBackDown = true;
            this.lbWatKgMin.TextBackLeft = true;
            this.lbWatKgMin.TextBackRight = true;
            this.lbWatKgMin.TextBackTop = true;
            this.lbWatKgMin.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // lbWatKgMax
            // 
            resources.ApplyResources(this.lbWatKgMax, "lbWatKgMax");
            this.lbWatKgMax.BackColor = System.Drawing.Color.Transparent;
            this.lbWatKgMax.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbWatKgMax.ForeColor = System.Drawing.Color.White;
            this.lbWatKgMax.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbWatKgMax.Name = "lbWatKgMax";
            this.lbWatKgMax.TextBackColor = System.Drawing.Color.Black;
            this.lbWatKgMax.TextBackColoring = true;
            this.lbWatKgMax.TextBackDown = true;
            this.lbWatKgMax.TextBackLeft = true;
            this.lbWatKgMax.TextBackRight = true;
            this.lbWatKgMax.TextBackTop = true;
            this.lbWatKgMax.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // lbWatMin
            // 
            resources.ApplyResources(this.lbWatMin, "lbWatMin");
            this.lbWatMin.BackColor = System.Drawing.Color.Transparent;
            this.lbWatMin.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbWatMin.ForeColor = System.Drawing.Color.White;
            this.lbWatMin.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbWatMin.Name = "lbWatMin";
            this.lbWatMin.TextBackColor = System.Drawing.Color.Black;
            this.lbWatMin.TextBackColoring = true;
            this.lbWatMin.TextBackDown = true;
            this.lbWatMin.TextBackLeft = true;
            this.lbWatMin.TextBackRight = true;
            this.lbWatMin.TextBackTop = true;
            this.lbWatMin.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // lbWatMax
            // 
            resources.ApplyResources(this.lbWatMax, "lbWatMax");
            this.lbWatMax.BackColor = System.Drawing.Color.Transparent;
            this.lbWatMax.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbWatMax.ForeColor = System.Drawing.Color.White;
            this.lbWatMax.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbWatMax.Name = "lbWatMax";
            this.lbWatMax.TextBackColor = System.Drawing.Color.Black;
            this.lbWatMax.TextBackColoring = true;
            this.lbWatMax.TextBackDown = true;
            this.lbWatMax.TextBackLeft = true;
            this.lbWatMax.TextBackRight = true;
            this.lbWatMax.TextBackTop = true;
            this.lbWatMax.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // lbHrmMax
            // 
            resources.ApplyResources(this.lbHrmMax, "lbHrmMax");
            this.lbHrmMax.BackColor = System.Drawing.Color.Transparent;
            this.lbHrmMax.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbHrmMax.ForeColor = System.Drawing.Color.White;
            this.lbHrmMax.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbHrmMax.Name = "lbHrmMax";
            this.lbHrmMax.TextBackColor = System.Drawing.Color.Black;
            this.lbHrmMax.TextBackColoring = true;
            this.lbHrmMax.TextBackDown = true;
            this.lbHrmMax.TextBackLeft = true;
            this.lbHrmMax.TextBackRight = true;
            this.lbHrmMax.TextBackTop = true;
            this.lbHrmMax.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // lbHrmAvg
            // 
            resources.ApplyResources(this.lbHrmAvg, "lbHrmAvg");
            this.lbHrmAvg.BackColor = System.Drawing.Color.Transparent;
            this.lbHrmAvg.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbHrmAvg.ForeColor = System.Drawing.Color.White;
            this.lbHrmAvg.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbHrmAvg.Name = "lbHrmAvg";
            this.lbHrmAvg.TextBackColor = System.Drawing.Color.Black;
            this.lbHrmAvg.TextBackColoring = true;
            this.lbHrmAvg.TextBackDown = true;
            this.lbHrmAvg.TextBackLeft = true;
            this.lbHrmAvg.TextBackRight = true;
            this.lbHrmAvg.TextBackTop = true;
            this.lbHrmAvg.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // lbHRM
            // 
            resources.ApplyResources(this.lbHRM, "lbHRM");
            this.lbHRM.BackColor = System.Drawing.Color.Transparent;
            this.lbHRM.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbHRM.ForeColor = System.Drawing.Color.Gold;
            this.lbHRM.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbHRM.Name = "lbHRM";
            this.lbHRM.TextBackColor = System.Drawing.Color.Black;
            this.lbHRM.TextBackColoring = true;
            this.lbHRM.TextBackDown = true;
            this.lbHRM.TextBackLeft = true;
            this.lbHRM.TextBackRight = true;
            this.lbHRM.TextBackTop = true;
            this.lbHRM.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // lbHrmMin
            // 
            resources.ApplyResources(this.lbHrmMin, "lbHrmMin");
            this.lbHrmMin.BackColor = System.Drawing.Color.Transparent;
            this.lbHrmMin.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbHrmMin.ForeColor = System.Drawing.Color.White;
            this.lbHrmMin.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbHrmMin.Name = "lbHrmMin";
            this.lbHrmMin.TextBackColor = System.Drawing.Color.Black;
            this.lbHrmMin.TextBackColoring = true;
            this.lbHrmMin.TextBackDown = true;
            this.lbHrmMin.TextBackLeft = true;
            this.lbHrmMin.TextBackRight = true;
            this.lbHrmMin.TextBackTop = true;
            this.lbHrmMin.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // lbWatAvg
            // 
            resources.ApplyResources(this.lbWatAvg, "lbWatAvg");
            this.lbWatAvg.BackColor = System.Drawing.Color.Transparent;
            this.lbWatAvg.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbWatAvg.ForeColor = System.Drawing.Color.White;
            this.lbWatAvg.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbWatAvg.Name = "lbWatAvg";
            this.lbWatAvg.TextBackColor = System.Drawing.Color.Black;
            this.lbWatAvg.TextBackColoring = true;
            this.lbWatAvg.TextBackDown = true;
            this.lbWatAvg.TextBackLeft = true;
            this.lbWatAvg.TextBackRight = true;
            this.lbWatAvg.TextBackTop = true;
            this.lbWatAvg.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // lbWAT
            // 
            resources.ApplyResources(this.lbWAT, "lbWAT");
            this.lbWAT.BackColor = System.Drawing.Color.Transparent;
            this.lbWAT.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbWAT.ForeColor = System.Drawing.Color.Gold;
            this.lbWAT.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbWAT.Name = "lbWAT";
            this.lbWAT.TextBackColor = System.Drawing.Color.Black;
            this.lbWAT.TextBackColoring = true;
            this.lbWAT.TextBackDown = true;
            this.lbWAT.TextBackLeft = true;
            this.lbWAT.TextBackRight = true;
            this.lbWAT.TextBackTop = true;
            this.lbWAT.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // lbWATKG
            // 
            resources.ApplyResources(this.lbWATKG, "lbWATKG");
            this.lbWATKG.BackColor = System.Drawing.Color.Transparent;
            this.lbWATKG.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbWATKG.ForeColor = System.Drawing.Color.Gold;
            this.lbWATKG.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbWATKG.Name = "lbWATKG";
            this.lbWATKG.TextBackColor = System.Drawing.Color.Black;
            this.lbWATKG.TextBackColoring = true;
            this.lbWATKG.TextBackDown = true;
            this.lbWATKG.TextBackLeft = true;
            this.lbWATKG.TextBackRight = true;
            this.lbWATKG.TextBackTop = true;
            this.lbWATKG.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // lbWatKgAvg
            // 
            resources.ApplyResources(this.lbWatKgAvg, "lbWatKgAvg");
            this.lbWatKgAvg.BackColor = System.Drawing.Color.Transparent;
            this.lbWatKgAvg.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbWatKgAvg.ForeColor = System.Drawing.Color.White;
            this.lbWatKgAvg.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbWatKgAvg.Name = "lbWatKgAvg";
            this.lbWatKgAvg.TextBackColor = System.Drawing.Color.Black;
            this.lbWatKgAvg.TextBackColoring = true;
            this.lbWatKgAvg.TextBackDown = true;
            this.lbWatKgAvg.TextBackLeft = true;
            this.lbWatKgAvg.TextBackRight = true;
            this.lbWatKgAvg.TextBackTop = true;
            this.lbWatKgAvg.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // lbSPD
            // 
            resources.ApplyResources(this.lbSPD, "lbSPD");
            this.lbSPD.BackColor = System.Drawing.Color.Transparent;
            this.lbSPD.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbSPD.ForeColor = System.Drawing.Color.Gold;
            this.lbSPD.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbSPD.Name = "lbSPD";
            this.lbSPD.TextBackColor = System.Drawing.Color.Black;
            this.lbSPD.TextBackColoring = true;
            this.lbSPD.TextBackDown = true;
            this.lbSPD.TextBackLeft = true;
            this.lbSPD.TextBackRight = true;
            this.lbSPD.TextBackTop = true;
            this.lbSPD.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // lbSpdAvg
            // 
            resources.ApplyResources(this.lbSpdAvg, "lbSpdAvg");
            this.lbSpdAvg.BackColor = System.Drawing.Color.Transparent;
            this.lbSpdAvg.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbSpdAvg.ForeColor = System.Drawing.Color.White;
            this.lbSpdAvg.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbSpdAvg.Name = "lbSpdAvg";
            this.lbSpdAvg.TextBackColor = System.Drawing.Color.Black;
            this.lbSpdAvg.TextBackColoring = true;
            this.lbSpdAvg.TextBackDown = true;
            this.lbSpdAvg.TextBackLeft = true;
            this.lbSpdAvg.TextBackRight = true;
            this.lbSpdAvg.TextBackTop = true;
            this.lbSpdAvg.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // lbCAD
            // 
            resources.ApplyResources(this.lbCAD, "lbCAD");
            this.lbCAD.BackColor = System.Drawing.Color.Transparent;
            this.lbCAD.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbCAD.ForeColor = System.Drawing.Color.Gold;
            this.lbCAD.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbCAD.Name = "lbCAD";
            this.lbCAD.TextBackColor = System.Drawing.Color.Black;
            this.lbCAD.TextBackColoring = true;
            this.lbCAD.TextBackDown = true;
            this.lbCAD.TextBackLeft = true;
            this.lbCAD.TextBackRight = true;
            this.lbCAD.TextBackTop = true;
            this.lbCAD.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // valuesSecondaryBox
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Font = new System.Drawing.Font("Arial", 10f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.Controls.Add(this.graphicTablePanel1);
            this.Font = null;
            this.Name = "valuesSecondaryBox";
            this.graphicTablePanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
   
    }

}
