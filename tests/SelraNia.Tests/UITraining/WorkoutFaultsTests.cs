using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Data.User;
using NetSync;
using SelraNia.UI.Dialog;
using SelraNia.UI.TrainingUI.Section.Editor;
using Training.Section;
using Xunit;

namespace SelraNia.Tests.UITraining
{
    /// <summary>
    /// The rules the workouts rest on: the editor's save checks, the sync of a list that has no
    /// server id.
    /// </summary>
    [Collection("UI")]
    public class WorkoutFaultsTests
    {
        static readonly System.Type program = typeof(global::SelraNia.UI.frmMain).Assembly.GetType("SelraNia.Program", true);

        /// <summary>
        /// A rider without a server id has nothing to sync: the run ends at once, so the wait of
        /// Sync now closes and the list reloads.
        /// </summary>
        [Fact]
        public void SyncOfAListWithoutServerIdEndsAtOnce()
        {
            SectionsProfileList list = new SectionsProfileList();
            list.ListOwner = new User { UserName = "local" };
            NetWorkoutsSyncControl sync = new NetWorkoutsSyncControl();
            sync.Profiles = list;
            int completed = 0;
            sync.onSyncComplete += delegate { completed++; };
            sync.Synchronize();
            Assert.Equal(1, completed);
            Assert.False(sync.SynchronizationInProgress);
        }

        /// <summary>
        /// Save stops, with its message, at a workout without a name, without sections, or
        /// shorter than the least length; nothing comes into the list.
        /// </summary>
        [Fact]
        public void EditorSaveStopsWithoutNameSectionsOrLength()
        {
            FieldInfo listField = program.GetField("sectionProfiles", BindingFlags.Static | BindingFlags.NonPublic);
            FieldInfo mainField = program.GetField("mainForm", BindingFlags.Static | BindingFlags.NonPublic);
            object oldList = listField.GetValue(null), oldMain = mainField.GetValue(null);
            SectionsProfileList list = new SectionsProfileList();
            using (Form main = new Form())
            using (SectionProfileEditor editor = new SectionProfileEditor())
            using (Timer closer = new Timer { Interval = 50 })
            {
                listField.SetValue(null, list);
                mainField.SetValue(null, main);
                System.Collections.Generic.List<string> titles = new System.Collections.Generic.List<string>();
                closer.Tick += delegate
                {
                    foreach (RENVEVIADialog d in Application.OpenForms.OfType<RENVEVIADialog>().Where(f => f.Visible).ToArray())
                    {
                        titles.Add(d.DialogTitle);
                        d.DialogResult = DialogResult.OK;
                    }
                };
                closer.Start();
                try
                {
                    editor.Profile = null;
                    Assert.False(editor.Save());
                    ((TextBox)editor.GetType().GetField("txtName", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor)).Text = "Short";
                    Assert.False(editor.Save());
                    editor.EditedProfile.Sections.Add(new global::Training.Section.SectionsListItem { Lenght = 30, Value1 = 100 });
                    Assert.False(editor.Save());
                }
                finally
                {
                    listField.SetValue(null, oldList);
                    mainField.SetValue(null, oldMain);
                }
                Assert.Empty(list);
                System.Resources.ResourceManager texts = new System.Resources.ResourceManager("SelraNia.UI.TrainingUI.Section.Editor.Resource", program.Assembly);
                Assert.Equal(new[] { "SaveNoNameTitle", "SaveNoSectionTitle", "SaveShortLenghtTitle" }.Select(k => texts.GetString(k)).ToArray(), titles.ToArray());
            }
        }

        /// <summary>
        /// Minutes typed and left by a click on another field count for the section added next
        /// (under Mono the typed text was not marked as typed and the old value stayed).
        /// </summary>
        [Fact]
        public void EditorTakesTypedMinutesWhenTheFieldIsLeft()
        {
            using (SectionProfileEditor editor = new SectionProfileEditor())
            {
                NumericUpDown minutes = (NumericUpDown)editor.GetType().GetField("nudSecMin", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor);
                minutes.Controls.OfType<TextBox>().First().Text = "2";
                typeof(Control).GetMethod("OnLeave", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(minutes, new object[] { System.EventArgs.Empty });
                Assert.Equal(2m, minutes.Value);
            }
        }
    }
}
