/*
 * Extends the wait dialog with a NetOperation to expose and a Finish event, on top of progress and
 * Storno.
 */
using System;
using NetSync;

namespace SelraNia.UI.Dialog
{
    public interface ISCGOperationDialog : ISCGWaitDialog
    {
        NetOperation Operation { get; }
        event EventHandler Finish;
    }
}
