using System.Windows.Forms;

namespace SelraNia.UI.Dialog
{
    public interface ISCGDialog
    {
        /// <summary>
        /// The title of the dial
        /// </summary>
        string DialogTitle { get; set; }
        /// <summary>
        /// Text to the user with any detail information
        /// </summary>
        string DialogText { get; set; }
        /// <summary>
        /// In case user clicks at the help - gives more information about the given situation to help to resolve it
        /// </summary>
        string DialogHelpText { get; set; }

        #region Window stuff
        /// <summary>
        /// The new modifier hides the Form members of the same signature so callers can show and
        /// dispose a dialog through this interface alone.
        /// </summary>
        new DialogResult ShowDialog(IWin32Window Owner);
        new DialogResult ShowDialog();
        new void Show();
        new void Show(IWin32Window Owner);

        /// <summary>
        /// Declared here so a dialog held only by this interface can still release its window
        /// handle.
        /// </summary>
        void Dispose();
        #endregion Window stuff

    }
}
