/*
 * Runs the program's dialogs without a person clicking. PressInShownDialog clicks a named button
 * once the modal dialog appears, and the test checks the result ShowDialog returns. The wait
 * dialog test checks that the dialog shown on its own thread is disposed from there when asked.
 */
using System.Windows.Forms;
using SelraNia.UI.Dialog;
using Xunit;

namespace SelraNia.Tests.UI
{
    [Collection("UI")]
    public class DialogTests
    {
        static DialogResult PressInShownDialog(RENVEVIADialog dlg, string button)
        {
            // The click must wait for Shown, because ShowDialog blocks until the dialog closes.
            // The search covers nested controls.
            dlg.Shown += (s, e) => ((Button)dlg.Controls.Find(button, true)[0]).PerformClick();
            return dlg.ShowDialog();
        }

        [Fact]
        public void DialogReturnsTheButtonPressed()
        {
            using (RENVEVIADialog dlg = new RENVEVIADialog())
            {
                dlg.DialogButtonsFormat = RENVEVIADialogButton.Yes | RENVEVIADialogButton.No;
                // The OK button is hidden when the format holds only Yes and No.
                Assert.False(dlg.Controls.Find("btnOK", true)[0].Visible);
                Assert.Equal(DialogResult.No, PressInShownDialog(dlg, "btnNo"));
                Assert.Equal(DialogResult.No, dlg.DialogResult);
            }
            using (RENVEVIADialogInfo info = new RENVEVIADialogInfo())
            {
                Assert.Equal(DialogResult.OK, PressInShownDialog(info, "btnOK"));
            }
        }

        [Fact]
        public void WaitDialogRunsOnItsOwnThreadUntilDisposed()
        {
            RENVEVIADialogWait wait = RENVEVIADialogWait.ShowInDifferentThread("title", "text", "help");
            Assert.Equal("text", wait.DialogText);
            RENVEVIADialogWait.DisposeInDifferentThread(wait);
            // Disposal happens on the dialog's own thread, so the test polls for up to 100 × 20 ms
            // = 2 s.
            for (int i = 0; i < 100 && !wait.IsDisposed; i++)
                System.Threading.Thread.Sleep(20);
            Assert.True(wait.IsDisposed);
        }
    }
}
