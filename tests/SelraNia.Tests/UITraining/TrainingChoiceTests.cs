/*
 * Tests check the training choice by setting the program's static parts through reflection and
 * setting the serial number and subscription flag in ProgramSettings.Default. A button handler of
 * TrainingSelectPanel is then called directly. The panel's events mark the outcome "event". A
 * timer polls the open forms, closes any upgrade dialog it finds, and marks the outcome "upgrade".
 * The settings and static parts are saved first and always restored.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using SelraNia.UI.TrainingUI.TrainingTypeSelect;
using Xunit;

namespace SelraNia.Tests.UITraining
{
    /// <summary>
    /// The choice of training: free ride, FTP test and group ride need a subscription (or an
    /// expirable licence) in the editions with a serial number; without one the upgrade dialog
    /// comes instead.
    /// </summary>
    [Collection("UI")]
    public class TrainingChoiceTests
    {
        /// <summary>
        /// The type is looked up by name with throwOnError set, so a missing type fails as soon as
        /// this class is first used.
        /// </summary>
        static readonly Type program = typeof(global::SelraNia.UI.frmMain).Assembly.GetType("SelraNia.Program", true);

        /// <summary>
        /// Sets a static non-public field of the program type; null is the target because the field
        /// is static.
        /// </summary>
        static void SetProgram(string field, object value)
        {
            program.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
        }

        /// <summary>
        /// Clicks the button and tells which came: the panel's event or the upgrade dialog.
        /// </summary>
        static string Choose(string serial, bool subscription, string button)
        {
            global::SelraNia.ProgramSettings s = global::SelraNia.ProgramSettings.Default;
            string oldSerial = s.SerialNumber;
            bool oldSub = s.SubscriptionActive;
            object oldSync = program.GetField("netSync", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            object oldMain = program.GetField("mainForm", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            // Stays "nothing" when neither an event nor the dialog came.
            string came = "nothing";
            using (Form main = new Form())
            using (TrainingSelectPanel panel = new TrainingSelectPanel())
            using (Timer closer = new Timer())
            {
                s.SerialNumber = serial;
                s.SubscriptionActive = subscription;
                // No certified connection: the web service has not confirmed any licence.
                SetProgram("netSync", FormatterServices.GetUninitializedObject(typeof(global::NetSync.NetSynchronization)));
                // The bare Form stands in as the main form, so a dialog has an owner while the
                // test runs.
                SetProgram("mainForm", main);
                panel.onFreeRide += delegate { came = "event"; };
                panel.onFTPTest += delegate { came = "event"; };
                panel.onProfileNetTraining += delegate { came = "event"; };
                closer.Interval = 50;
                // This Windows Forms timer ticks on the UI thread and only while messages are
                // pumped. The handler at 260 is called synchronously, so a tick can only close a
                // dialog shown during that call.
                closer.Tick += delegate
                {
                    foreach (Form f in Application.OpenForms)
                        if (f is global::SelraNia.UI.ExpirationWarning.UpgradeDialog.frmUpgradeDialog)
                        {
                            came = "upgrade";
                            // The loop returns straight after Close, so it does not go on over the
                            // OpenForms collection that closing changes.
                            f.Close();
                            return;
                        }
                };
                closer.Start();
                try
                {
                    // The handler runs with a null sender and empty event arguments. Any exception
                    // it throws reaches the test wrapped in a TargetInvocationException.
                    typeof(TrainingSelectPanel).GetMethod(button, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(panel, new object[] { null, EventArgs.Empty });
                }
                finally
                {
                    // The restore is in finally, so one failing test does not leave a serial
                    // number, subscription flag or fake sync for the next.
                    s.SerialNumber = oldSerial;
                    s.SubscriptionActive = oldSub;
                    SetProgram("netSync", oldSync);
                    SetProgram("mainForm", oldMain);
                }
            }
            return came;
        }

        [Theory]
        [InlineData("btnFreeRide_Click")]
        [InlineData("btnFTP_Click")]
        [InlineData("btnNetTraining_Click")]
        public void WithoutSubscriptionTheUpgradeDialogComes(string button)
        {
            // Each of the three buttons, with a serial number set and no subscription, must bring
            // the upgrade dialog.
            Assert.Equal("upgrade", Choose("2010123456789012345", false, button));
        }

        [Fact]
        public void SubscriptionOrLiteLetsTheChoiceThrough()
        {
            // With a serial number, an active subscription lets the choice through. With no serial
            // number, the choice goes through even without a subscription.
            Assert.Equal("event", Choose("2010123456789012345", true, "btnFreeRide_Click"));
            Assert.Equal("event", Choose(null, false, "btnFreeRide_Click"));
        }
    }
}
