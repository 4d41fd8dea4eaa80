/*
 * Lists dialog buttons as distinct powers of two, so a set can be held as an OR, e.g. Yes | No =
 * 3.
 */
using System.Windows.Forms;

namespace SelraNia.UI.Dialog
{
    public enum RENVEVIADialogButton
    {
        None = 0,
        Yes = 1,
        No = 2,
        Cancel = 4,
        OK = 8
    }
}
