/*
 * A display-only results list: the constructor builds six header columns on the top panel, then
 * sets translucent row colours and a white Arial font, and turns off focus and selection. Both
 * size handlers make the header panel visible just to repaint it, then hide it again.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using SelraNia.UI.GraphicList;
using SelraNia.UI.GraphicList.GraphicTextList;

namespace SelraNia.UI.TrainingUI.Profile.TrainingMultiBody.SplitBox {
    public class MultiSplitRecordsList : GraphicTextList{
        GraphicListColumn clmRaceNum;
        GraphicListColumn graphicListColumn2;
        GraphicListColumn graphicListColumn1;
        GraphicListColumn graphicListColumn3;
        GraphicListColumn graphicListColumn4;
        GraphicListColumn clmSort;

        public MultiSplitRecordsList() :base() {
            InitializeComponent();
            // Alpha 20, 50 and 100 out of 255 keep the rows see-through over the background.
            this.Painter.RowBackColorNormal = System.Drawing.Color.FromArgb(20, System.Drawing.Color.LightGray);
            this.Painter.RowBackColorNormalEven = System.Drawing.Color.FromArgb(20, System.Drawing.Color.LightBlue);
            this.Painter.RowBackColorFocused = System.Drawing.Color.FromArgb(50, System.Drawing.Color.Gold);
            this.Painter.RowBackColorSelected = System.Drawing.Color.FromArgb(100, System.Drawing.Color.Green);

            this.Painter.Font = new Font("Arial", 12, FontStyle.Regular);
            this.Painter.ForeColor = Color.White;
            this.Painter.MultiSelect = false;
            this.Painter.Focusing = false;
            this.Painter.Selecting = false;

        }
        protected override void OnSizeChanged(EventArgs e) {
            base.OnSizeChanged(e);
            pnlTop.Visible = true;
            pnlTop.Refresh();
            pnlTop.Visible = false;
            
        }
        protected override void OnResize(EventArgs e) {
            base.OnResize(e);
            pnlTop.Visible = true;
            pnlTop.Refresh();
            pnlTop.Visible = false;
        }
        /// <summary>
        /// clmSort uses ColumnIndex -1 while the others take 0 to 4; the PercentSize values add up
        /// to 97.
        /// </summary>
        private void InitializeComponent() {
            this.clmRaceNum = new SelraNia.UI.GraphicList.GraphicListColumn();
            this.graphicListColumn2 = new SelraNia.UI.GraphicList.GraphicListColumn();
            this.graphicListColumn1 = new SelraNia.UI.GraphicList.GraphicListColumn();
            this.clmSort = new SelraNia.UI.GraphicList.GraphicListColumn();
            this.graphicListColumn3 = new SelraNia.UI.GraphicList.GraphicListColumn();
            this.graphicListColumn4 = new SelraNia.UI.GraphicList.GraphicListColumn();
            this.pnlBody.SuspendLayout();
            this.pnlTop.SuspendLayout();
            this.pnlLeft.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.graphicListColumn4);
            this.pnlTop.Controls.Add(this.graphicListColumn3);
            this.pnlTop.Controls.Add(this.clmRaceNum);
            this.pnlTop.Controls.Add(this.graphicListColumn2);
            this.pnlTop.Controls.Add(this.graphicListColumn1);
            this.pnlTop.Controls.Add(this.clmSort);
            // 
            // clmRaceNum
            // 
            this.clmRaceNum.AllowSizing = true;
            this.clmRaceNum.AutoFillToEnd = false;
            this.clmRaceNum.BackColor = System.Drawing.Color.Transparent;
            this.clmRaceNum.ColumnFont = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.clmRaceNum.ColumnIndex = 0;
            this.clmRaceNum.ColumnSortIndex = 0;
            this.clmRaceNum.ColumnText = "Num";
            this.clmRaceNum.Location = new System.Drawing.Point(47, 3);
            this.clmRaceNum.Name = "clmRaceNum";
            this.clmRaceNum.PercentSize = 6F;
            this.clmRaceNum.Size = new System.Drawing.Size(30, 26);
            this.clmRaceNum.TabIndex = 20;
            // 
            // graphicListColumn2
            // 
            this.graphicListColumn2.AllowSizing = true;
            this.graphicListColumn2.AutoFillToEnd = false;
            this.graphicListColumn2.BackColor = System.Drawing.Color.Transparent;
            this.graphicListColumn2.ColumnFont = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.graphicListColumn2.ColumnIndex = 2;
            this.graphicListColumn2.ColumnSortIndex = 0;
            this.graphicListColumn2.ColumnText = "Dist/Time";
            this.graphicListColumn2.Location = new System.Drawing.Point(248, 3);
            this.graphicListColumn2.Name = "graphicListColumn2";
            this.graphicListColumn2.PercentSize = 20F;
            this.graphicListColumn2.Size = new System.Drawing.Size(101, 26);
            this.graphicListColumn2.TabIndex = 18;
            // 
            // graphicListColumn1
            // 
            this.graphicListColumn1.AllowSizing = true;
            this.graphicListColumn1.AutoFillToEnd = false;
            this.graphicListColumn1.BackColor = System.Drawing.Color.Transparent;
            this.graphicListColumn1.ColumnFont = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.graphicListColumn1.ColumnIndex = 1;
            this.graphicListColumn1.ColumnSortIndex = 0;
            this.graphicListColumn1.ColumnText = "User";
            this.graphicListColumn1.Location = new System.Drawing.Point(79, 3);
            this.graphicListColumn1.Name = "graphicListColumn1";
            this.graphicListColumn1.PercentSize = 33F;
            this.graphicListColumn1.Size = new System.Drawing.Size(167, 26);
            this.graphicListColumn1.TabIndex = 17;
            // 
            // clmSort
            // 
            this.clmSort.AllowSizing = true;
            this.clmSort.AutoFillToEnd = false;
            this.clmSort.BackColor = System.Drawing.Color.Transparent;
            this.clmSort.ColumnFont = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.clmSort.ColumnIndex = -1;
            this.clmSort.ColumnSortIndex = 0;
            this.clmSort.ColumnText = "Por.";
            this.clmSort.Location = new System.Drawing.Point(5, 3);
            this.clmSort.Name = "clmSort";
            this.clmSort.PercentSize = 8F;
            this.clmSort.Size = new System.Drawing.Size(40, 26);
            this.clmSort.TabIndex = 16;
            // 
            // graphicListColumn3
            // 
            this.graphicListColumn3.AllowSizing = true;
            this.graphicListColumn3.AutoFillToEnd = false;
            this.graphicListColumn3.BackColor = System.Drawing.Color.Transparent;
            this.graphicListColumn3.ColumnFont = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.graphicListColumn3.ColumnIndex = 3;
            this.graphicListColumn3.ColumnSortIndex = 0;
            this.graphicListColumn3.ColumnText = "loss";
            this.graphicListColumn3.Location = new System.Drawing.Point(351, 3);
            this.graphicListColumn3.Name = "graphicListColumn3";
            this.graphicListColumn3.PercentSize = 20F;
            this.graphicListColumn3.Size = new System.Drawing.Size(101, 26);
            this.graphicListColumn3.TabIndex = 21;
            // 
            // graphicListColumn4
            // 
            this.graphicListColumn4.AllowSizing = true;
            this.graphicListColumn4.AutoFillToEnd = false;
            this.graphicListColumn4.BackColor = System.Drawing.Color.Transparent;
            this.graphicListColumn4.ColumnFont = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.graphicListColumn4.ColumnIndex = 4;
            this.graphicListColumn4.ColumnSortIndex = 0;
            this.graphicListColumn4.ColumnText = "poss";
            this.graphicListColumn4.Location = new System.Drawing.Point(454, 3);
            this.graphicListColumn4.Name = "graphicListColumn4";
            this.graphicListColumn4.PercentSize = 10F;
            this.graphicListColumn4.Size = new System.Drawing.Size(50, 26);
            this.graphicListColumn4.TabIndex = 22;
            // 
            // MultiSplitRecordsList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "MultiSplitRecordsList";
            this.pnlBody.ResumeLayout(false);
            this.pnlTop.ResumeLayout(false);
            this.pnlLeft.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}
