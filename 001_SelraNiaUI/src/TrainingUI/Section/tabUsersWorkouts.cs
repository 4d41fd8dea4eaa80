using System.Drawing;
using System.Windows.Forms;
using SelraNia.UI.GraphicList.GraphicRegionList;

namespace SelraNia.UI.TrainingUI.Section
{
    /// <summary>
    /// A tab of the workouts screen: a list of workouts (the rider's own, or those found on the
    /// web), drawn as region rows by ProfilesListItem.
    /// </summary>
    public class tabUsersWorkouts : SelraNia.UI.Tab.GraphicTabPanel
    {
        private WorkoutsListBox workoutsList;

        public tabUsersWorkouts()
        {
            workoutsList = new WorkoutsListBox();
            workoutsList.Dock = DockStyle.Fill;
            pnlTabBody.Controls.Add(workoutsList);
        }

        public WorkoutsListBox WorkoutsList
        {
            get { return workoutsList; }
        }
    }

    /// <summary>
    /// The workouts list with a note over it when it is empty (NoItemsBox) or when the search
    /// found more than it shows (TooMany).
    /// </summary>
    public class WorkoutsListBox : SelraNia.UI.Panels.GraphicPanel
    {
        private SelraNia.UI.GraphicList.GraphicList list;
        private Label lbNote;
        private bool noItems;
        private bool tooMany;

        public WorkoutsListBox()
        {
            list = new SelraNia.UI.GraphicList.GraphicList();
            GraphicRegionListPainter painter = new GraphicRegionListPainter(list);
            painter.ItemHeight = 100;
            list.Painter = painter;
            list.Dock = DockStyle.Fill;
            lbNote = new Label();
            lbNote.Dock = DockStyle.Top;
            lbNote.Height = 24;
            lbNote.ForeColor = Color.Gold;
            lbNote.BackColor = Color.Transparent;
            lbNote.TextAlign = ContentAlignment.MiddleCenter;
            lbNote.Visible = false;
            Controls.Add(list);
            Controls.Add(lbNote);
        }

        public SelraNia.UI.GraphicList.GraphicList List
        {
            get { return list; }
        }

        public bool NoItemsBox
        {
            get { return noItems; }
            set { noItems = value; ShowNote(); }
        }

        public bool TooMany
        {
            get { return tooMany; }
            set { tooMany = value; ShowNote(); }
        }

        private void ShowNote()
        {
            lbNote.Text = noItems ? "0" : (tooMany ? list.Items.Count + "+" : "");
            lbNote.Visible = noItems || tooMany;
        }
    }
}
