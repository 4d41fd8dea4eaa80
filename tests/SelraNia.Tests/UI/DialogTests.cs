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
            dlg.Shown += (s, e) => ((Button)dlg.Controls.Find(button, true)[0]).PerformClick();
            return dlg.ShowDialog();
        }

        [Fact]
        public void DialogReturnsTheButtonPressed()
        {
            using (RENVEVIADialog dlg = new RENVEVIADialog())
            {
                dlg.DialogButtonsFormat = RENVEVIADialogButton.Yes | RENVEVIADialogButton.No;
                Assert.False(dlg.Controls.Find("btnOK", true)[0].Visible);
                Assert.Equal(DialogResult.No, PressInShownDialog(dlg, "btnNo"));
                Assert.Equal(DialogResult.No, dlg.DialogResult);
            }
            using (RENVEVIADialogInfo info = new RENVEVIADialogInfo())
            {
                Assert.Equal(DialogResult.OK, PressInShownDialog(info, "btnOK"));
            }
        }

        // Under Mono a message loop on a second thread takes the X events that a scroll on this
        // thread waits for (an Undo in the route editor hung), so the wait dialog runs here.
        [Fact]
        public void WaitDialogRunsOnTheCallingThreadUntilDisposed()
        {
            RENVEVIADialogWait wait = RENVEVIADialogWait.ShowInDifferentThread("title", "text", "help");
            Assert.Equal("text", wait.DialogText);
            Assert.True(wait.Visible);
            Assert.False(wait.InvokeRequired);
            RENVEVIADialogWait.DisposeInDifferentThread(wait);
            Assert.True(wait.IsDisposed);
        }
    }
}
