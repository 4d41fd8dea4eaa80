/*
 * Tests the device settings window and the PowerBeam calibration window. Each test instance points
 * the XDG data and config folders and the data path at a fresh temporary folder, and replaces the
 * program's device managers with four real ones. Dispose puts all of this back and saves the
 * restored settings. The calibration tests raise the trainer's private events by reflection and
 * set its private state, so no hardware is needed.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Device;
using SelraNia.UI.Dialog;
using SelraNia.UI.DeviceUI;
using SelraNia.UI.DeviceUI.Calibration;
using SelraNia.UI.Tab;
using Xunit;

namespace SelraNia.Tests.UIUsersDevices
{
    /// <summary>
    /// The devices settings window: its pages, saving into the settings and the running device
    /// managers, and closing without saving.
    /// </summary>
    [Collection("UI")]
    public class DevicesTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "selrania-devices-" + Guid.NewGuid().ToString("N"));
        readonly string oldData = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        readonly string oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        readonly DeviceManagersList devices = new DeviceManagersList();
        /// <summary>
        /// The program's device managers before the swap, put back in Dispose.
        /// </summary>
        readonly object oldDevices;
        // The settings the tests change, put back afterwards (the settings object is one for the process).
        readonly System.Collections.Specialized.StringCollection oldIPs = ProgramSettings.Default.Cyclus2IPList;
        readonly int oldRear = ProgramSettings.Default.Cyclus2DefRear;
        readonly bool oldCom = ProgramSettings.Default.DaltaniaFindingCOM;

        /// <summary>
        /// The data path needs a trailing separator, because files are named directly after it.
        /// </summary>
        public DevicesTests()
        {
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dir);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
            typeof(global::Data.Utils).GetField("dataPath", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, dir + Path.DirectorySeparatorChar);
            devices.AddManager(new global::Device.TalroDor.TalroDorDeviceManager());
            devices.AddManager(new global::Device.ANTDevice.AntDevicesManager());
            devices.AddManager(new global::Device.DALTANIA.DaltaniaDeviceManager());
            devices.AddManager(new global::Device.Cyclus2.Cyclus2DeviceManager());
            oldDevices = UiHelp.SetProgram("devices", devices);
        }

        /// <summary>
        /// Saving after the restore writes the old values back to the settings file, and the folder
        /// is removed while IO errors are ignored.
        /// </summary>
        public void Dispose()
        {
            UiHelp.SetProgram("devices", oldDevices);
            ProgramSettings.Default.Cyclus2IPList = oldIPs;
            ProgramSettings.Default.Cyclus2DefRear = oldRear;
            ProgramSettings.Default.DaltaniaFindingCOM = oldCom;
            ProgramSettings.Default.Save();
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", oldData);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfig);
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }

        [Fact]
        public void SaveOnAPageSavesEveryPageIntoTheSettingsAndTheManagers()
        {
            frmDevicesAll frm = new frmDevicesAll();
            frm.Show();
            GraphicTab tab = UiHelp.Get<GraphicTab>(frm, "tab");
            // The window must hold eight pages.
            Assert.Equal(8, tab.Panels.Count);

            tabDevicesCyclus2 cyclus = UiHelp.Get<tabDevicesCyclus2>(frm, "tabCyclus2");
            // The blank line is dropped when saved, which leaves the two addresses checked below.
            UiHelp.Get<TextBox>(cyclus, "txtIPs").Lines = new[] { "127.0.0.1", " ", "10.0.0.7" };
            UiHelp.Get<NumericUpDown>(cyclus, "upRear").Value = 15;
            tabDevicesDaltania daltania = UiHelp.Get<tabDevicesDaltania>(frm, "tabDaltania");
            CheckBox com = UiHelp.Get<CheckBox>(daltania, "chkCOM");
            bool comWas = com.Checked;
            // Flipping the current value works whatever the setting was before.
            com.Checked = !comWas;

            tab.ActivatePanel(cyclus);
            // Save on the Cyclus2 page also stores the Daltania change from another page and
            // closes the window.
            UiHelp.Get<Button>(cyclus, "btnSave").PerformClick();

            Assert.True(frm.IsDisposed);
            Assert.Equal(new[] { "127.0.0.1", "10.0.0.7" }, devices.Cyclus2Manager.IPFindList.ToArray());
            Assert.Equal(15, devices.Cyclus2Manager.DeafultRealSet.RearCount);
            Assert.Equal(!comWas, devices.DaltaniaManager.ComFinding);
            Assert.Equal(15, ProgramSettings.Default.Cyclus2DefRear);
            Assert.Equal(2, ProgramSettings.Default.Cyclus2IPList.Count);
            Assert.Equal(!comWas, ProgramSettings.Default.DaltaniaFindingCOM);
            // The managers are written to devices.xml in the test folder.
            Assert.True(File.Exists(Path.Combine(dir, "devices.xml")));
        }

        [Fact]
        public void CloseAsksBeforeDroppingChanges()
        {
            using (frmDevicesAll frm = new frmDevicesAll())
            {
                frm.Show();
                tabDevicesElite elite = UiHelp.Get<tabDevicesElite>(frm, "tabElite");
                UiHelp.Get<GraphicTab>(frm, "tab").ActivatePanel(elite);
                Button close = UiHelp.Get<Button>(elite, "btnClose");
                UiHelp.Click(UiHelp.Get<CheckBox>(elite, "chkFind"));
                // Toggling the find box marks the Elite page as changed, so closing must ask
                // first.
                Assert.True(elite.Changed);

                using (ModalAnswer no = UiHelp.Answer<RENVEVIADialog>("btnNo"))
                {
                    close.PerformClick();
                    Assert.Equal(1, no.Answered);
                }
                // Answering No keeps the window open.
                Assert.False(frm.IsDisposed);

                using (ModalAnswer yes = UiHelp.Answer<RENVEVIADialog>("btnYes"))
                {
                    close.PerformClick();
                    Assert.Equal(1, yes.Answered);
                }
                Assert.True(frm.IsDisposed);
                // After Yes the window closes, and the Elite setting is false.
                Assert.False(ProgramSettings.Default.EliteEnabled);
            }
        }

        /// <summary>
        /// Reads an event's private delegate field by name and calls it with the given arguments. A
        /// null field means no handler is attached, and then nothing is called.
        /// </summary>
        static void Raise(global::Device.TalroDor.TalroDorDevice dev, string evt, params object[] args)
        {
            Delegate d = (Delegate)typeof(global::Device.TalroDor.TalroDorDevice).GetField(evt, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dev);
            if (d != null)
                d.DynamicInvoke(args);
        }

        [Fact]
        public void PowerBeamCalibrationFollowsTheTrainerToItsResult()
        {
            global::Device.TalroDor.TalroDorDevice dev = new global::Device.TalroDor.TalroDorDevice();
            global::Device.TalroDor.TalroDorDeviceProfile prof = new global::Device.TalroDor.TalroDorDeviceProfile();
            prof.ProfileType = global::Device.TalroDor.TalroDorDeviceProfileType.RU_PowerBeam;
            try
            {
                frmPowerBeamCalibration frm = new frmPowerBeamCalibration(dev, prof);
                frm.Show();
                // Opening the form hands the profile to the device.
                Assert.Same(prof, dev.RUProfile);
                // Not connected yet: the prepare page; the trainer's answer brings the start page.
                Assert.NotNull(UiHelp.Get<pnlCalibrationPrepare>(frm, "pnlPrepare"));
                Assert.Null(UiHelp.Get<pnlCalibrationStart>(frm, "pnlStart"));
                Raise(dev, "DeviceConnected", dev);
                pnlCalibrationStart start = UiHelp.Get<pnlCalibrationStart>(frm, "pnlStart");
                Assert.NotNull(start);

                // The trainer's button is Next on the start page, Finish on the result page.
                Raise(dev, "ButtonClick", dev, DeviceButton.IntervalButton);
                Assert.NotNull(UiHelp.Get<pnlCalibrationProgress>(frm, "pnlProgress"));
                Raise(dev, "DeviceDisconnected", dev);
                // A disconnect shows its own page, and reconnecting removes it.
                Assert.NotNull(UiHelp.Get<pnlDeviceDisconnect>(frm, "pnlDisconnect"));
                Raise(dev, "DeviceConnected", dev);
                Assert.Null(UiHelp.Get<pnlDeviceDisconnect>(frm, "pnlDisconnect"));

                Raise(dev, "CalibrationFail", dev);
                // A failed calibration finishes the progress page and shows the result page.
                Assert.True(UiHelp.Get<pnlCalibrationProgress>(frm, "pnlProgress").Finished);
                Assert.NotNull(UiHelp.Get<pnlCalibrationResult>(frm, "pnlResult"));
                Raise(dev, "ButtonClick", dev, DeviceButton.IntervalButton);
                Assert.True(frm.IsDisposed);
                // After the form closes, no handler is left on CalibrationFail.
                Assert.Null(typeof(global::Device.TalroDor.TalroDorDevice).GetField("CalibrationFail", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dev));
            }
            finally
            {
                dev.Dispose();
            }
        }

        /// <summary>
        /// A passed calibration keeps in the profile the average of the samples (power per speed),
        /// not the lowest sample.
        /// </summary>
        [Fact]
        public void PassedPowerBeamCalibrationKeepsTheAverageSample()
        {
            global::Device.TalroDor.TalroDorDevice dev = new global::Device.TalroDor.TalroDorDevice();
            global::Device.TalroDor.TalroDorDeviceProfile prof = new global::Device.TalroDor.TalroDorDeviceProfile();
            prof.ProfileType = global::Device.TalroDor.TalroDorDeviceProfileType.RU_PowerBeam;
            try
            {
                frmPowerBeamCalibration frm = new frmPowerBeamCalibration(dev, prof);
                frm.Show();
                Raise(dev, "DeviceConnected", dev);
                Raise(dev, "ButtonClick", dev, DeviceButton.IntervalButton);
                // The trainer is in RU state and calibrates; the first packet starts the progress.
                Type t = typeof(global::Device.TalroDor.TalroDorDevice);
                // These private fields are set so the trainer counts as connected and calibrating,
                // and received data is then taken as calibration samples.
                t.GetField("ru_status", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dev, global::Device.TalroDor.TalroDorDevice.CONNECTION_STATUS.Connected);
                t.GetField("calibrating", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dev, true);
                t.GetField("calibrationInited", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dev, true);
                dev.Speed = 8;
                // At speed 8, the expected 20 matches the average of 160, 120 and 200 W (160 / 8 =
                // 20). The lowest sample, 120 W, would give 15.
                foreach (int watts in new[] { 0, 160, 120, 200 })
                {
                    // The power is written into the base class's private field, because the
                    // trainer has no setter for it.
                    typeof(GeneralDevice).GetField("realWat", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dev, watts);
                    Raise(dev, "DeviceDataReceive", dev);
                }
                Raise(dev, "CalibrationPass", dev);
                Assert.Equal(20.0, prof.CalibrationFunction, 6);
                // This form is disposed directly, since no trainer button press closes it here.
                frm.Dispose();
            }
            finally
            {
                dev.Dispose();
            }
        }
    }
}
