using System;
using System.Reflection;
using System.Windows.Forms;

namespace SelraNia.Tests.UIUsersDevices
{
    /// <summary>
    /// What the user-and-device screen tests share: the program's static parts set for a test and
    /// put back after it, private controls of a screen, and an answer to the modal windows the
    /// code opens (a UI timer that presses a button of the first such window that comes up).
    /// </summary>
    static class UiHelp
    {
        static readonly Type program = typeof(SelraNia.UI.Tab.GraphicTab).Assembly.GetType("SelraNia.Program");

        public static object SetProgram(string field, object value)
        {
            FieldInfo f = program.GetField(field, BindingFlags.Static | BindingFlags.NonPublic);
            object old = f.GetValue(null);
            f.SetValue(null, value);
            return old;
        }

        public static T Get<T>(object owner, string field)
        {
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null)
                    return (T)f.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, field);
        }

        /// <summary>A click on the control as the mouse gives it (a check box toggles).</summary>
        public static void Click(Control c)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Presses the named button (or closes the window when button is null) of each window of
        /// type T that comes up while the returned timer runs; counts them in Answered.
        /// </summary>
        public static ModalAnswer Answer<T>(string button) where T : Form
        {
            return new ModalAnswer(f => f is T, button);
        }

        /// <summary>Closes each message box (MessageBox.Show) that comes up.</summary>
        public static ModalAnswer AnswerMessageBoxes()
        {
            return new ModalAnswer(f => f.GetType().FullName.Contains("MessageBox"), null);
        }
    }

    sealed class ModalAnswer : IDisposable
    {
        readonly Timer timer = new Timer();
        public int Answered;
        public string LastText;

        public ModalAnswer(Predicate<Form> match, string button)
        {
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (!match(f) || !f.Visible || !f.Modal)
                        continue;
                    Answered++;
                    SelraNia.UI.Dialog.RENVEVIADialog dlg = f as SelraNia.UI.Dialog.RENVEVIADialog;
                    LastText = dlg != null ? dlg.DialogTitle : f.Text;
                    if (button == null)
                        f.Close();
                    else
                        ((Button)f.Controls.Find(button, true)[0]).PerformClick();
                    return;
                }
            };
            timer.Start();
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
