using System;
using SelraNia.UI.Settings.FirstRun;

namespace SelraNia.UI
{
    /// <summary>
    /// The program's first start: the first-run wizard, before the window's other start
    /// messages; its activation is the window's own.
    /// </summary>
    public partial class frmMain
    {
        partial void ShowFirstRun()
        {
            if (!Program.UserUIFirstStart)
                return;
            using (frmFirstRun frm = new frmFirstRun())
            {
                frm.ActivationClick += delegate { Activation(); };
                frm.ShowDialog(this);
            }
        }
    }
}
