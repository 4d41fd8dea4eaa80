/*
 * A results tab and its list. DisplayResults replaces the rows of a FindResultList that allows one
 * selection. A double click or the Select button stores the row's user name and then raises
 * OnUserNameSelect. Handlers read the name back through SelectedUserName. FindResultList builds
 * the four column headers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.UI.GraphicList;
using SelraNia.UI.GraphicList.GraphicTextList;
using SelraNia.UI.Tab;

namespace SelraNia.UI.User.Add
{
    /// <summary>
    /// The riders a search found (FindResultItem rows: flag and user name, name, team, city).
    /// Choosing one (double click or Select) announces its user name through OnUserNameSelect.
    /// </summary>
    public class tabResult : GraphicTabPanel
    {
        public event EventHandler OnUserNameSelect;
        public event EventHandler OnCloseClick;

        private FindResultList lstResult;
        private Button btnSelect;
        private Button btnClose;
        private string selectedUserName;

        public tabResult()
        {
            this.PanelIndex = 2;
            this.PanelTitle = "Results";
            this.Size = new Size(577, 329);
            lstResult = new FindResultList();
            lstResult.Location = new Point(12, 12);
            lstResult.Size = new Size(555, 268);
            lstResult.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // The alpha values tint the rows lightly over the background: 20 for the alternating
            // rows, then 50 for the focused row and 100 for selected rows.
            lstResult.Painter.RowBackColorNormal = Color.FromArgb(20, Color.LightGray);
            lstResult.Painter.RowBackColorNormalEven = Color.FromArgb(20, Color.LightBlue);
            lstResult.Painter.RowBackColorFocused = Color.FromArgb(50, Color.Gold);
            lstResult.Painter.RowBackColorSelected = Color.FromArgb(100, Color.Green);
            lstResult.Painter.ForeColor = Color.White;
            // With single selection, sel[0] below is the one chosen row.
            lstResult.Painter.MultiSelect = false;
            lstResult.Painter.ItemDoubleClick += delegate(GraphicListItem item) { SelectItem(item); };
            pnlTabBody.Controls.Add(lstResult);
            btnSelect = NewButton("Select", 384);
            btnSelect.Click += delegate
            {
                GraphicListItem[] sel = lstResult.SelectedItems;
                // With nothing selected, Select does nothing.
                if (sel.Length > 0)
                    SelectItem(sel[0]);
            };
            btnClose = NewButton("Close", 484);
            btnClose.Click += delegate { if (OnCloseClick != null) OnCloseClick(this, null); };
        }

        /// <summary>The user name of the chosen row.</summary>
        public string SelectedUserName
        {
            get { return selectedUserName; }
        }

        public void DisplayResults(FindResultItem[] results)
        {
            // The old rows are always cleared first. results must not be null; an empty array
            // leaves the list empty.
            lstResult.Items.Clear();
            foreach (FindResultItem item in results)
                lstResult.Items.Add(item);
        }

        private void SelectItem(GraphicListItem item)
        {
            // Rows that are not FindResultItem are ignored, and no event is raised for them.
            FindResultItem res = item as FindResultItem;
            if (res == null)
                return;
            // The name is stored before the event, so handlers reading SelectedUserName see the
            // new value.
            selectedUserName = res.UserName;
            if (OnUserNameSelect != null)
                OnUserNameSelect(this, null);
        }

        private Button NewButton(string text, int left)
        {
            Button btn = new Button();
            btn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btn.BackColor = Color.WhiteSmoke;
            btn.ForeColor = Color.Black;
            btn.Font = new Font("Arial", 9.75F);
            btn.Location = new Point(left, 290);
            btn.Size = new Size(94, 28);
            btn.Text = text;
            btn.UseVisualStyleBackColor = false;
            pnlTabBody.Controls.Add(btn);
            return btn;
        }
    }

    /// <summary>
    /// The columns of the search results: user name (with the flag), name, team, city.
    /// </summary>
    public class FindResultList : GraphicTextList
    {
        public FindResultList()
        {
            // The four columns at 25 percent each fill the width. They are added from index 3 down
            // to 0.
            AddColumn(3, Resource.ClmCity);
            AddColumn(2, Resource.ClmTeam);
            AddColumn(1, Resource.ClmName);
            AddColumn(0, Resource.ClmUserName);
        }

        private void AddColumn(int index, string text)
        {
            GraphicListColumn clm = new GraphicListColumn();
            clm.AllowSizing = true;
            clm.BackColor = Color.Transparent;
            clm.ColumnFont = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Pixel);
            clm.ColumnIndex = index;
            clm.ColumnText = text;
            clm.PercentSize = 25F;
            pnlTop.Controls.Add(clm);
        }
    }
}
