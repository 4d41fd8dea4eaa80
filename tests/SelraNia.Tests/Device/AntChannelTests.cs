/*
 * Tests TalroDorDevice and AntDevicesManager over the ANT library with no real strap attached. The
 * test feeds channel messages into the device's ANT channel itself and calls the device's private
 * timer tick through reflection, so anything the tick applies is only checked after a tick has
 * run. The ANT_Device that the device opens is read back from a private property, which lets the
 * test reach channel 3 and shut the stick down at the end. The AntStick collection keeps these
 * tests from running at the same time as other tests that take the one stick.
 */
using System;
using System.Reflection;
using ANT_Managed_Library;
using Data.User;
using Device;
using Device.ANTDevice;
using Device.TalroDor;
using Xunit;

namespace SelraNia.Tests.Device
{
    /// <summary>
    /// TalroDorDevice on the ANT stick stand-in: the test plays the heart-rate strap, handing its
    /// pages to the channel, and runs the device's UI timer tick by hand.
    /// </summary>
    [Collection("AntStick")]
    public class AntChannelTests
    {
        /// <summary>
        /// The private property and timer handler are looked up once, by name. If either is
        /// renamed, these are null and every test that uses them fails at its first call.
        /// </summary>
        static readonly PropertyInfo RawDevice = typeof(TalroDorDevice).GetProperty("_RawDevice", BindingFlags.NonPublic | BindingFlags.Instance);
        static readonly MethodInfo Tick = typeof(TalroDorDevice).GetMethod("tmrConCheck_Tick", BindingFlags.NonPublic | BindingFlags.Instance);

        static void RunTick(TalroDorDevice dev)
        {
            // Runs the tick synchronously on the test thread with a null sender, so the test
            // decides exactly when received pages are applied.
            Tick.Invoke(dev, new object[] { null, EventArgs.Empty });
        }

        static byte[] HeartRatePage(byte beatCount, byte rate)
        {
            // Beat count and rate sit in the last two bytes; the earlier bytes are the same in
            // every page the tests send.
            return new byte[] { 3, 0x04, 0, 0, 0, 0x00, 0x04, beatCount, rate };
        }

        [Fact]
        public void Heart_rate_strap_pairs_and_its_pages_are_decoded()
        {
            var dev = new TalroDorDevice();
            // With HRM preferred, the test expects channel 3 of the stick to be searching right
            // after Connect returns true.
            dev.SetPreferedFindingPart(TalroDorDevice.DevicePartType.HRM);
            ANT_Device stick = null;
            try
            {
                Assert.True(dev.Connect());
                stick = (ANT_Device)RawDevice.GetValue(dev);
                ANT_Channel hrmChannel = stick.getChannel(3);
                Assert.Equal(ANT_ReferenceLibrary.BasicChannelStatusCode.SEARCHING_0x2, hrmChannel.requestStatus(500).BasicStatus);
                int connects = 0, disconnects = 0;
                // The counters are hooked only after Connect, so they count just the pairings and
                // drops caused by the messages below.
                dev.HeartRateSensorConnected += d => connects++;
                dev.HeartRateSensorDisconnected += d => disconnects++;

                // The first page also carries device number 0x1234, which the device reports as
                // HeartRateID. Two ticks run before the status is checked.
                hrmChannel.ReceiveMessage(0x4E, HeartRatePage(5, 142), 0x1234, 120, 1);
                RunTick(dev);
                RunTick(dev);
                Assert.Equal(TalroDorDevice.CONNECTION_STATUS.Connected, dev.HRM_status);
                Assert.Equal(0x1234, dev.HeartRateID);
                Assert.Equal(1, connects);
                Assert.Equal(142, dev.HeartRate);

                // The rate is taken only when the beat count moves on.
                hrmChannel.ReceiveMessage(0x4E, HeartRatePage(5, 150));
                RunTick(dev);
                Assert.Equal(142, dev.HeartRate);
                hrmChannel.ReceiveMessage(0x4E, HeartRatePage(6, 150));
                RunTick(dev);
                Assert.Equal(150, dev.HeartRate);

                // A closed channel drops the strap, and the rate is no longer shown.
                hrmChannel.ReceiveMessage(0x40, new byte[] { 3, 1, 0x07 });
                // The closed-channel message takes effect on the next tick: status, disconnect
                // event and a zeroed rate.
                RunTick(dev);
                Assert.Equal(TalroDorDevice.CONNECTION_STATUS.Disconnected, dev.HRM_status);
                Assert.Equal(1, disconnects);
                Assert.Equal(0, dev.HeartRate);
            }
            finally
            {
                dev.Dispose();
                ANT_Device.shutdownDeviceInstance(ref stick);
            }
        }

        [Fact]
        public void Gear_index_set_back_after_a_shift_moves_the_bike_gear()
        {
            var dev = new TalroDorDevice();
            try
            {
                var bike = new BikeProfile();
                bike.Gears.Add(new Gear(50, 15));
                bike.Gears.Add(new Gear(50, 13));
                dev.BikeProfile = bike;
                // GearUp moves to the second gear. Setting GearIndex back to 0 must then hold and
                // not be kept at the shifted gear.
                dev.GearUp();
                dev.GearIndex = 0;
                Assert.Equal(0, dev.GearIndex);
            }
            finally
            {
                dev.Dispose();
            }
        }

        [Fact]
        public void Ant_search_takes_the_one_stick_and_gives_it_a_Joule_profile()
        {
            var manager = new AntDevicesManager();
            int created = 0;
            manager.onDeviceCreated += d => created++;
            // The test reads the device and profile straight after FindNewDevices returns, so the
            // search has finished by then.
            manager.FindNewDevices();
            try
            {
                // One stick is plugged in: one device, and the search stops at the second.
                var dev = Assert.Single(manager.Devices);
                // onDeviceCreated fires once, for the one device found.
                Assert.Equal(1, created);
                Assert.True(dev.ANTStickConnected);
                Assert.Equal(Device_Type.ANT_Device, dev.DeviceType);
                Assert.Equal("TalroDor PowerTAP", GeneralDevice.GetDeviceTypeName(dev));
                var joule = Assert.Single(manager.Profiles);
                Assert.Equal(TalroDorDeviceProfileType.Joule, joule.ProfileType);
                Assert.Equal(0, joule.DevicePosition);
                // The radio id comes from the stick; only that it is nonzero is checked.
                Assert.NotEqual(0, joule.RadioID);
                Assert.Same(joule, dev.JouleProfile);
            }
            finally
            {
                manager.Dispose();
                // Dispose hands the stick back to the pool for the next search; this test shuts it.
                var stick = Assert.Single(GlobalANT.freeAlocatedDevices);
                // Emptying the pool before the shutdown keeps a later search from taking a stick
                // that has been shut.
                GlobalANT.freeAlocatedDevices.Clear();
                ANT_Device.shutdownDeviceInstance(ref stick);
            }
        }
    }
}
