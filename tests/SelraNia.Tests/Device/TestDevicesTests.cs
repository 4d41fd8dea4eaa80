/*
 * Covers the devices that need no hardware. PresentationDevice shows whatever SetPresentationData
 * gives it and has its own four-gear bike. TestDevice takes its values from a private
 * control-panel form, read here through reflection, and raises its events as the panel's
 * properties change. The Daltania serial search runs with COM searching on and no port known.
 * Tests that build forms call Ui.EnsureMainForm first.
 */
using System;
using System.Reflection;
using Data.User;
using Device;
using Device.DALTANIA;
using Device.TalroDor;
using Device.TestDevice;
using Xunit;

namespace SelraNia.Tests.Device
{
    /// <summary>
    /// The devices that run without hardware: the presentation device, the test device with its
    /// panel, and the serial search where no serial port is known.
    /// </summary>
    [Collection(Ui.Collection)]
    public class TestDevicesTests
    {
        [Fact]
        public void Presentation_device_shows_what_it_is_given_and_shifts_its_gears()
        {
            var dev = new PresentationDevice();
            // The arguments are speed, watts, cadence and heart rate, in the order the asserts
            // read them back.
            dev.SetPresentationData(8.5f, 230, 88, 140);
            Assert.Equal(TalroDorDevice.CONNECTION_STATUS.Connected, dev.DeviceStatus);
            Assert.Equal(8.5f, dev.Speed);
            Assert.Equal(230, dev.RealWat);
            Assert.Equal(88, dev.Cadence);
            Assert.Equal(140, dev.HeartRate);
            Assert.Equal("Virtual Ergometer", GeneralDevice.GetDeviceTypeName(dev));

            Assert.Equal(4, dev.GearCount);
            dev.GearIndex = 3;
            Assert.Equal(3, dev.GearIndex);
            // GearRatio is the ratio of the selected gear of the device's own bike, as a float.
            Assert.Equal((float)dev.BikeProfile.Gears[3].Ratio, dev.GearRatio);
        }

        [Fact]
        public void Test_device_reads_its_panel_and_reports_the_connection()
        {
            Ui.EnsureMainForm();
            var dev = new TestDevice();
            try
            {
                // frmControl is a private field that already holds the panel once the device is
                // constructed.
                var panel = (frmTestDeviceControl)typeof(TestDevice).GetField("frmControl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dev);
                int connected = 0, disconnected = 0;
                DeviceButton pressed = DeviceButton.HomeButton;
                dev.DeviceConnected += d => connected++;
                dev.DeviceDisconnected += d => disconnected++;
                dev.ButtonClick += (d, b) => { Assert.Same(dev, d); pressed = b; };

                // Each panel setter passes straight into the device. The connected event fires on
                // the first status change, and the values read back at once.
                panel.DeviceConnectionStatus = TalroDorDevice.CONNECTION_STATUS.Connected;
                panel.DeviceRealWat = 250;
                panel.DeviceCadence = 95;
                panel.DeviceHeartRate = 150;
                panel.DeviceSport = DeviceSportType.running;
                Assert.Equal(1, connected);
                Assert.Equal(TalroDorDevice.CONNECTION_STATUS.Connected, dev.DeviceStatus);
                Assert.Equal(250, dev.RealWat);
                Assert.Equal(95, dev.Cadence);
                Assert.Equal(150, dev.HeartRate);
                // Speed is derived from the panel watts with the same 80 and a flat road.
                Assert.Equal((float)TalroDorPowerMath.GetSpeedFromWat(250, 80, 0), dev.Speed);
                Assert.False(dev.Gearing);

                panel.DeviceConnectionStatus = TalroDorDevice.CONNECTION_STATUS.Disconnected;
                Assert.Equal(1, disconnected);

                var bike = new BikeProfile();
                bike.Gears.Add(new Gear(50, 15));
                bike.Gears.Add(new Gear(50, 12));
                dev.BikeProfile = bike;
                dev.GearIndex = 1;
                Assert.Equal(1, dev.GearIndex);
                // 50/12 is about 4.1667, compared to four decimals.
                Assert.Equal(50f / 12, dev.GearRatio, 4);
            }
            finally
            {
                dev.Dispose();
            }
        }

        [Fact]
        public void Serial_search_without_known_ports_finds_nothing_and_does_not_throw()
        {
            var manager = new DaltaniaDeviceManager();
            manager.ComFinding = true;
            manager.FindNewDevices();
            // With no serial port known, the search returns and leaves the device list empty.
            Assert.Empty(manager.GetDevices());
        }
    }
}
