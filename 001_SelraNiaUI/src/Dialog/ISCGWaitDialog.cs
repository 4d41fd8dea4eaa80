/*
 * Adds a settable float progress value and a Storno event to the basic dialog's title, text and
 * help text.
 */
using System;
using System.Windows.Forms;

namespace SelraNia.UI.Dialog
{
    public interface ISCGWaitDialog : ISCGDialog
    {
        #region PercFinish
        float PercFinish { get; set; }
        #endregion PercFinish

        event EventHandler Storno;


    }
}
