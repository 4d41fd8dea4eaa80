using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Data.User;
using Device;
using Device.Cyclus2;
using Device.DALTANIA;
using Device.TalroDor;
using TrainerPeer;
using Xunit;

namespace SelraNia.Tests.Device
{
    /// <summary>
    /// The TCP trainers found through IPFindList on 127.0.0.1 and run against the TrainerPeer.
    /// </summary>
    [Collection(Ui.Collection)]
    public class TcpTrainerTests
    {
        /// <summary>
        /// Builds a new rider on each call, so no test sees another test's changes to it.
        /// </summary>
        static User Rider()
        {
            var u = new User();
            u.FirstName = "Test";
            u.LastName = "Rider";
            u.BirthDate = new DateTime(1980, 1, 1);
            u.Weight = 75;
            return u;
        }

        /// <summary>
        /// Two gears on the same 50-tooth ring, with the first (50/15) selected; in slope mode the
        /// speed follows the selected gear and the cadence.
        /// </summary>
        static BikeProfile Bike()
        {
            var b = new BikeProfile();
            b.Gears.Add(new Gear(50, 15));
            b.Gears.Add(new Gear(50, 13));
            b.ActualGerIndex = 0;
            return b;
        }

        /// <summary>
        /// Has the manager look for its trainer on 127.0.0.1 and waits until the device is connected.
        /// </summary>
        static GeneralDevice Connect(DeviceManager manager, List<string> ipFindList)
        {
            // The list is the manager's own find list, passed in so that the loopback address is
            // in it before FindNewDevices searches.
            ipFindList.Add("127.0.0.1");
            GeneralDevice connected = null;
            // The handler is attached before the search starts, so a connection raised during
            // FindNewDevices is not missed; it only runs while WaitFor pumps messages on this
            // thread.
            manager.onDeviceConnected += d => connected = d;
            manager.FindNewDevices();
            Assert.True(Ui.WaitFor(() => connected != null, 30), "no connect");
            return connected;
        }

        [Fact]
        public void Cyclus2_connects_reads_values_and_sends_the_load()
        {
            Ui.EnsureMainForm();
            using (var peer = new Cyclus2Peer(IPAddress.Loopback, 25000))
            {
                var manager = new Cyclus2DeviceManager();
                try
                {
                    var dev = (Cyclus2Device)Connect(manager, manager.IPFindList);
                    Assert.Equal(TalroDorDevice.CONNECTION_STATUS.Connected, dev.DeviceStatus);
                    // The peer records every command line it receives; a version query is expected
                    // among those sent while connecting.
                    Assert.Contains(peer.Received, c => c.StartsWith("vers?"));

                    dev.User = Rider();
                    dev.ControlMode = ControlModeType.Wat;
                    // Equal high and low limits fix the target at 200 W, which the peer must
                    // receive as load=5,200.
                    dev.WatHighLimit = 200;
                    dev.WatLowLimit = 200;
                    // Both power and cadence are values the device reads back from the peer.
                    Assert.True(Ui.WaitFor(() => dev.RealWat == 200 && dev.Cadence == 80, 20), "power " + dev.RealWat + " cadence " + dev.Cadence);
                    Assert.Contains("load=5,200", peer.Received);
                    Assert.True(Ui.WaitFor(() => dev.Speed > 8, 5), "speed " + dev.Speed);

                    dev.BikeProfile = Bike();
                    dev.ControlMode = ControlModeType.Slope;
                    // Slope is a fraction, and the command carries it as a percent with two
                    // decimals: 0.04 gives load=6,4.00. On failure the message shows the last five
                    // commands received.
                    dev.Slope = 0.04f;
                    Assert.True(Ui.WaitFor(() => peer.Received.Contains("load=6,4.00"), 20), string.Join(" | ", peer.Received.Skip(Math.Max(0, peer.Received.Length - 5))));
                    // Uphill the rider pushes harder: 150 + 25 * 4 = 250 W.
                    Assert.True(Ui.WaitFor(() => dev.RealWat == 250, 10), "power " + dev.RealWat + " " + string.Join(" | ", peer.Received.Skip(Math.Max(0, peer.Received.Length - 12))));
                }
                finally
                {
                    manager.Dispose();
                    // A condition that is never true makes WaitFor pump messages for the full 1.5
                    // s, so work queued by the disposal runs on this thread before the peer is
                    // disposed.
                    Ui.WaitFor(() => false, 1.5);
                }
            }
        }

        // As at the program's end after a route ride: the trainer, disposed in the middle of its
        // slope steps and once the main window is gone, is told ctrl=0 and its link closes.
        [Fact]
        public void Cyclus2_disposed_during_a_slope_ride_after_the_main_window_is_gone_ends()
        {
            Ui.EnsureMainForm();
            using (var peer = new Cyclus2Peer(IPAddress.Loopback, 25000))
            {
                var manager = new Cyclus2DeviceManager();
                try
                {
                    var dev = (Cyclus2Device)Connect(manager, manager.IPFindList);
                    // Kept before disposal, because the wait below expects the device's
                    // Communication to become null while this link's status is still checked.
                    var comm = dev.Communication;
                    dev.User = Rider();
                    dev.BikeProfile = Bike();
                    dev.ControlMode = ControlModeType.Slope;
                    dev.Slope = 0.02f;
                    Assert.True(Ui.WaitFor(() => peer.Received.Contains("load=6,2.00"), 20), "no slope load");

                    // MainForm is set to a form whose handle was created and then destroyed, as
                    // the main window is at program end; the disposal must still send its last
                    // command and close the link.
                    var gone = new System.Windows.Forms.Form();
                    IntPtr h = gone.Handle;
                    gone.Dispose();
                    global::Device.Program.MainForm = gone;
                    manager.Dispose();
                    Assert.True(Ui.WaitFor(() => dev.Communication == null && comm.ConnectionStatus == TalroDorDevice.CONNECTION_STATUS.Disconnected, 10),
                        string.Join(" | ", peer.Received.Skip(Math.Max(0, peer.Received.Length - 5))));
                    // ctrl=0 must be the very last command, after the slope loads.
                    Assert.Equal("ctrl=0", peer.Received.Last());
                }
                finally
                {
                    manager.Dispose();
                    // Puts a live MainForm back for the following tests, because this test left a
                    // disposed one in place.
                    Ui.EnsureMainForm();
                    Ui.WaitFor(() => false, 1.5);
                }
            }
        }

        // A bike without gears (as a stored rider's file may hold) gets the cycle set's 44 and 12.
        [Fact]
        public void Cyclus2_given_a_bike_without_gears_sends_one_ring_and_one_sprocket()
        {
            Ui.EnsureMainForm();
            using (var peer = new Cyclus2Peer(IPAddress.Loopback, 25000))
            {
                var manager = new Cyclus2DeviceManager();
                try
                {
                    var dev = (Cyclus2Device)Connect(manager, manager.IPFindList);
                    dev.User = Rider();
                    // An empty BikeProfile has no gears.
                    dev.BikeProfile = new BikeProfile();
                    Assert.True(Ui.WaitFor(() => peer.Received.Contains("cassette=12"), 20), string.Join(" | ", peer.Received));
                    // Checked only after the cassette command arrived, so the rings command must
                    // have been sent no later than it.
                    Assert.Contains("rings=44", peer.Received);
                }
                finally
                {
                    manager.Dispose();
                    Ui.WaitFor(() => false, 1.5);
                }
            }
        }

        [Fact]
        public void Daltania_premium_connects_reads_values_and_sends_the_watts()
        {
            Ui.EnsureMainForm();
            using (var peer = new DaltaniaPeer(IPAddress.Loopback, 51955))
            {
                var manager = new DaltaniaDeviceManager();
                // Search over IP is switched on for this manager; the Cyclus2 manager is used
                // without such a switch.
                manager.IPFinding = true;
                try
                {
                    var dev = (DaltaniaDevicePremium)Connect(manager, manager.IPFindList);
                    Assert.Equal(Device_Type.DALTANIA_ErgoBike_Premium, dev.DeviceType);

                    dev.ControlMode = ControlModeType.Wat;
                    dev.WatHighLimit = 250;
                    dev.WatLowLimit = 150;
                    // The midpoint of the limits goes to the ergometer, whose rider then pedals at
                    // 100 - 200 / 10 = 80 rpm.
                    Assert.True(Ui.WaitFor(() => peer.Received.Contains("S23200.00") && dev.Cadence == 80, 20),
                        "cadence " + dev.Cadence + " " + string.Join(" | ", peer.Received.Skip(Math.Max(0, peer.Received.Length - 5))));
                    // The power read back equals the midpoint that was sent: (250 + 150) / 2 = 200
                    // W.
                    Assert.Equal(200, dev.RealWat);
                    Assert.True(dev.HeartRate > 0);

                    dev.BikeProfile = Bike();
                    // The weight is set before slope mode so the slope watts can take it into
                    // account.
                    dev.Weight = 75;
                    dev.ControlMode = ControlModeType.Slope;
                    dev.Slope = 0.05f;
                    // In slope mode the watts sent follow speed (gear and cadence) and slope: 5 % at
                    // about 9 m/s takes more than the high limit, so the limit goes out.
                    Assert.True(Ui.WaitFor(() => dev.Speed > 0 && peer.Rider.TargetWatts == 250, 20),
                        "speed " + dev.Speed + " watts " + peer.Rider.TargetWatts);
                }
                finally
                {
                    manager.Dispose();
                    Ui.WaitFor(() => false, 1.5);
                }
            }
        }

        // Each training start gives the device the bike again, after the rider's weight.
        [Fact]
        public void Daltania_premium_given_the_bike_again_counts_its_weight_once()
        {
            Ui.EnsureMainForm();
            using (var peer = new DaltaniaPeer(IPAddress.Loopback, 51955))
            {
                var manager = new DaltaniaDeviceManager();
                manager.IPFinding = true;
                try
                {
                    var dev = (DaltaniaDevicePremium)Connect(manager, manager.IPFindList);
                    var bike = Bike();
                    // Bike 10 plus rider 75: the second assignment of the same bike must leave 85,
                    // not add the bike's 10 again.
                    bike.Weight = 10;
                    dev.BikeProfile = bike;
                    dev.Weight = 75;
                    dev.BikeProfile = bike;
                    Assert.Equal(85, dev.Weight);
                }
                finally
                {
                    manager.Dispose();
                    Ui.WaitFor(() => false, 1.5);
                }
            }
        }
    }
}
