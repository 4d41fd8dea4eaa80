using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.UI.TrainingUI.Profile.TrainingBody
{
    /// <summary>
    /// Secondary window of the ride screen: a menu on top chooses what the box shows (the values
    /// of the segment, the splits, the second view, ...). The menu only reports a choice; the
    /// window takes it and has the menu mark it. The close cross hides the window.
    /// </summary>
    public class SingleSecondaryWindow : WindowBox
    {
        public enum DisplayMode
        {
            Values,
            Splits,
            SecondaryView,
            Photos,
            NetList,
            NetResultList
        }

        protected ISecondarWinMenu menu;
        private DisplayMode mode = DisplayMode.SecondaryView;
        private Dictionary<DisplayMode, Control> views = new Dictionary<DisplayMode, Control>();

        public SingleSecondaryWindow()
            : base()
        {
            SetUpMenu();
            menu.ModeChange += new SecWindowMenu.ModeAction(menu_ModeChange);
            menu.OnClose += new EventHandler(menu_OnClose);
            menu.SetMode(mode);
        }

        /// <summary>
        /// Puts the menu on top of the box; derived windows use their own menu.
        /// </summary>
        protected virtual void SetUpMenu()
        {
            menu = new SecWindowMenu();
            pnlFillMiddle.Controls.Add(menu.MenuControl);
            menu.MenuControl.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            menu.MenuControl.Location = new Point(7, 7);
            menu.MenuControl.Size = new Size(pnlFillMiddle.Width - 14, 26);
            menu.MenuControl.BringToFront();
        }

        /// <summary>
        /// The control the window shows in mode m, below the menu; the last one added is shown.
        /// </summary>
        public void AddView(DisplayMode m, Control view)
        {
            views[m] = view;
            view.Location = new Point(7, 40);
            view.Size = new Size(pnlFillMiddle.Width - 14, pnlFillMiddle.Height - 47);
            view.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Bottom;
            pnlFillMiddle.Controls.Add(view);
            menu_ModeChange(m);
        }

        void menu_ModeChange(DisplayMode m)
        {
            mode = m;
            menu.SetMode(m);
            foreach (KeyValuePair<DisplayMode, Control> v in views)
                v.Value.Visible = v.Key == m;
        }

        void menu_OnClose(object sender, EventArgs e)
        {
            Visible = false;
        }
    }
}
