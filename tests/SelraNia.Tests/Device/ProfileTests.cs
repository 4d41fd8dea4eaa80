/*
 * Saves device profiles to XML through TalroDorDeviceManager and AntDevicesManager, loads them
 * back, and checks which fields survive the round trip. Each test instance gets its own temporary
 * folder with a random name. xUnit disposes the instance after its test, which deletes the folder
 * and everything in it. Profile builds a profile from the three fields the tests vary.
 */
using System;
using System.IO;
using System.Linq;
using Device.ANTDevice;
using Device.TalroDor;
using Xunit;

namespace SelraNia.Tests.Device
{
    /// <summary>
    /// Device profiles kept in devices.xml (TalroDor) and ant_devices.xml (ANT).
    /// </summary>
    public class ProfileTests : IDisposable
    {
        /// <summary>
        /// The folder is made when the instance is constructed, one per test, so tests never share
        /// files.
        /// </summary>
        readonly DirectoryInfo dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "selrania-device-" + Guid.NewGuid().ToString("N")));

        public void Dispose()
        {
            // The delete is recursive, so the saved XML files go with the folder.
            dir.Delete(true);
        }

        static TalroDorDeviceProfile Profile(TalroDorDeviceProfileType type, ushort radioId, string name)
        {
            var p = new TalroDorDeviceProfile();
            p.ProfileType = type;
            p.RadioID = radioId;
            p.ProfileName = name;
            return p;
        }

        [Fact]
        public void TalroDor_profiles_survive_devices_xml()
        {
            var manager = new TalroDorDeviceManager();
            manager.Profiles.Add(Profile(TalroDorDeviceProfileType.RU_PowerBeam, 4660, "Beam"));
            var hrm = Profile(TalroDorDeviceProfileType.HeartRate, 77, null);
            hrm.Active = true;
            manager.Profiles.Add(hrm);
            var file = new FileInfo(Path.Combine(dir.FullName, "devices.xml"));

            Assert.True(manager.SaveToFile(file));
            // LoadFromFile returns a new manager, and the profiles keep the order they were saved
            // in.
            var loaded = TalroDorDeviceManager.LoadFromFile(file);

            Assert.Equal(new[] { TalroDorDeviceProfileType.RU_PowerBeam, TalroDorDeviceProfileType.HeartRate },
                loaded.Profiles.Select(p => p.ProfileType).ToArray());
            // A profile with a ProfileName shows that name as its text.
            Assert.Equal("Beam", loaded.Profiles[0].ToString());
            Assert.Equal(77, loaded.Profiles[1].RadioID);
            // Without a name the default text of the resources is shown; activity is not stored.
            Assert.Equal("Heart Rate", loaded.Profiles[1].ToString());
            Assert.False(loaded.Profiles[1].Active);
        }

        [Fact]
        public void Ant_profiles_survive_ant_devices_xml()
        {
            var manager = new AntDevicesManager();
            var power = Profile(TalroDorDeviceProfileType.PowerTap, 321, null);
            power.OutDoorHub = true;
            manager.Profiles.Add(power);
            manager.Profiles.Add(Profile(TalroDorDeviceProfileType.Cadence, 12, "Crank"));
            var file = new FileInfo(Path.Combine(dir.FullName, "ant_devices.xml"));

            Assert.True(manager.SaveToFile(file));
            var loaded = AntDevicesManager.LoadFromFile(file);

            Assert.Equal(2, loaded.Profiles.Count);
            Assert.Equal(TalroDorDeviceProfileType.PowerTap, loaded.Profiles[0].ProfileType);
            Assert.Equal(321, loaded.Profiles[0].RadioID);
            // OutDoorHub is kept by ant_devices.xml.
            Assert.True(loaded.Profiles[0].OutDoorHub);
            Assert.Equal("PowerTap", loaded.Profiles[0].ToString());
            Assert.Equal("Crank", loaded.Profiles[1].ToString());
        }

        [Fact]
        public void Missing_or_broken_profile_files_load_as_null()
        {
            var missing = new FileInfo(Path.Combine(dir.FullName, "devices.xml"));
            Assert.Null(TalroDorDeviceManager.LoadFromFile(missing));
            // The same missing path is tried on both managers, and neither throws.
            Assert.Null(AntDevicesManager.LoadFromFile(missing));
            // Unclosed XML must load as null rather than throw.
            File.WriteAllText(missing.FullName, "<TalroDorDeviceManager><Profiles>");
            Assert.Null(TalroDorDeviceManager.LoadFromFile(missing));
        }
    }
}
