/*
 * Tests how workout profiles are stored and what they work out. It covers loading the old workouts
 * file and converting it, a JSON round trip, an XML round trip, and a broken per-rider file that
 * Save must not overwrite. It also checks the intensity figures derived from a rider's FTP and
 * weight, and measures a WAV file through MCI in the same way the workout editor does. Item is a
 * helper that builds one section from its length, its two values and an optional text.
 */
using System;
using System.IO;
using System.Net.Json;
using System.Text;
using Data.User;
using Training.Section;
using Xunit;

namespace SelraNia.Tests.Training
{
    public class SectionsTests
    {
        /// <summary>
        /// Length first, then the two values the section's mode gives meaning to, then an optional
        /// text.
        /// </summary>
        static SectionsListItem Item(double len, double v1, double v2 = 0, string text = null)
        {
            SectionsListItem i = new SectionsListItem();
            i.Lenght = len;
            i.Value1 = v1;
            i.Value2 = v2;
            i.Text = text;
            return i;
        }

        [Fact]
        public void OldWorkoutsFileIsMigratedToNewProfiles()
        {
            // A unique name in the temp folder, so parallel or repeated runs never share the file.
            string file = Path.Combine(Path.GetTempPath(), "SectionsProfiles-" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(file,
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
                "<ArrayOfSectionsProfile xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\n" +
                " <SectionsProfile><Name>Hills</Name><Description>two climbs</Description><SectionsMode>running</SectionsMode><Locked>true</Locked>\n" +
                "  <Media><SectionProfileMediaInfo><Lenght>30</Lenght><MediaType>Sound</MediaType><FilePath>a.wav</FilePath></SectionProfileMediaInfo></Media>\n" +
                "  <Sections><SectionsListItem><Slope>5</Slope><Speed>12</Speed><Lenght>60</Lenght></SectionsListItem>\n" +
                "   <SectionsListItem><Slope>8</Slope><Speed>10</Speed><Lenght>90</Lenght></SectionsListItem></Sections></SectionsProfile>\n" +
                " <SectionsProfile><Name>Ergo</Name><SectionsMode>power</SectionsMode>\n" +
                "  <Sections><SectionsListItem><Power>180</Power><Lenght>120</Lenght></SectionsListItem></Sections></SectionsProfile>\n" +
                "</ArrayOfSectionsProfile>\n", Encoding.UTF8);
            try
            {
                // as the program's start-up does with Data/SectionsProfiles.xml
                string xml = File.ReadAllText(file);
                // Renaming the element names lets the XML load into the old classes. The first
                // replace also turns the root ArrayOfSectionsProfile into
                // ArrayOfSectionsProfile_Old.
                xml = xml.Replace("SectionsProfile", "SectionsProfile_Old");
                xml = xml.Replace("SectionsListItem", "SectionsListItem_Old");
                SectionsProfileList converted = SectionsProfileList_Old.LoadFromString(xml).ConvertToNew();

                Assert.Equal(2, converted.Count);
                SectionsProfile hills = converted[0];
                Assert.Equal("Hills", hills.Name);
                Assert.Equal("two climbs", hills.Description);
                Assert.Equal(SectionControlType.running, hills.SectionsMode);
                Assert.Equal("a.wav", Assert.Single(hills.Media).FilePath);
                // The old Slope of each section becomes Value1 and its Speed becomes Value2.
                Assert.Equal(new[] { 5.0, 8.0 }, new[] { hills.Sections[0].Value1, hills.Sections[1].Value1 });
                Assert.Equal(new[] { 12.0, 10.0 }, new[] { hills.Sections[0].Value2, hills.Sections[1].Value2 });
                // The profile length is the sum of its section lengths: 60 + 90 = 150.
                Assert.Equal(150, hills.Sections.ProfileLenght);
                Assert.Equal(180, Assert.Single(converted[1].Sections).Value1);
                // A root tag that is never closed cannot be read, and loading throws
                // ApplicationException.
                Assert.Throws<ApplicationException>(() => SectionsProfileList_Old.LoadFromString("<ArrayOfSectionsProfile_Old>"));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ProfileGoesOutAsJsonAndComesBack()
        {
            SectionsProfile p = new SectionsProfile(SectionControlType.ftp);
            p.ID = 42;
            p.Name = "Over-unders";
            p.Sharing = SectionSharingType.publicShare;
            p.Sections.Add(Item(300, 95, 0, "warm"));
            p.Sections.Add(Item(120, 105.5));
            SectionInstruction ins = new SectionInstruction();
            ins.TimeFromStart = 310;
            ins.ShowTime = 15;
            ins.Text = "spin up";
            p.Instructions.Add(ins);

            // The JSON from SaveToJson is parsed into the same kind of object that
            // LoadFromJsonApiResult reads from a service reply.
            JsonObjectCollection json = (JsonObjectCollection)new JsonTextParser().Parse(p.SaveToJson());
            SectionsProfile back = SectionsProfile.LoadFromJsonApiResult(json);

            Assert.Equal(42, back.ID);
            Assert.Equal("Over-unders", back.Name);
            Assert.Equal(SectionControlType.ftp, back.SectionsMode);
            Assert.Equal(SectionSharingType.publicShare, back.Sharing);
            Assert.Equal(2, back.Sections.Count);
            Assert.Equal(300, back.Sections[0].Lenght);
            Assert.Equal("warm", back.Sections[0].Text);
            Assert.Equal(105.5, back.Sections[1].Value1);
            SectionInstruction bi = Assert.Single(back.Instructions);
            Assert.Equal(310, bi.TimeFromStart);
            Assert.Equal(15, bi.ShowTime);
            Assert.Equal("spin up", bi.Text);
        }

        [Fact]
        public void ProfilesListIsKeptAsXmlAndReadBack()
        {
            SectionsProfileList list = new SectionsProfileList();
            SectionsProfile p = new SectionsProfile(SectionControlType.power);
            p.Name = "Ergo";
            p.Sections.Add(Item(60, 150));
            p.Sections.Add(Item(90, 250));
            SectionInstruction ins = new SectionInstruction();
            ins.Text = "go";
            p.Instructions.Add(ins);
            list.Add(p);

            // Saves the list to an XML string and loads a new list from that string.
            SectionsProfileList back = SectionsProfileList.LoadFromString(list.SaveToString());

            SectionsProfile b = Assert.Single(back);
            Assert.Equal(SectionControlType.power, b.SectionsMode);
            Assert.Equal(150, b.Sections.ProfileLenght);
            // The average is weighted by length: (60 × 150 + 90 × 250) / 150 = 31500 / 150 = 210,
            // not the plain mean of 200.
            Assert.Equal(210, b.Sections.StatisticValue1.Average);
            Assert.Equal("go", Assert.Single(b.Instructions).Text);
        }

        [Fact]
        public void UnreadableWorkoutsFileIsNotOverwrittenBySave()
        {
            User u = new User();
            u.GID = 7301; // no other test has this rider: the lists are kept per GID for the whole run
            string file = Path.Combine(TestData.Root, "Users", "SectionsProfiles_" + u.GID + ".xml");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // Writes a root tag that is never closed, so the file cannot be read.
            File.WriteAllText(file, "<ArrayOfSectionsProfile>");

            // A file that cannot be read gives an empty list that still belongs to the rider.
            SectionsProfileList list = SectionsProfileList.GetUserWorkoutsList(u);
            Assert.Empty(list);
            Assert.Same(u, list.ListOwner);
            list.Save();
            // The broken file must still hold exactly what was written, so Save left it untouched.
            Assert.Equal("<ArrayOfSectionsProfile>", File.ReadAllText(file));
        }

        [Fact]
        public void IntensityFollowsSectionsAndOwnerFtp()
        {
            User u = new User();
            u.FTP = 250;
            u.Weight = 80;
            SectionsProfile p = new SectionsProfile(SectionControlType.power);
            p.Sections.User = u;
            SectionsListItem hour = Item(3600, 250);
            p.Sections.Add(hour);
            // One hour at 250 W with an FTP of 250 gives IFF = 250 / 250 = 1.0 and TSS = 100.
            Assert.Equal(1.0, p.Sections.IFF, 6);
            Assert.Equal(100, p.Sections.TSS, 6);
            Assert.Equal(10, p.Sections.Difficulity, 6);

            hour.Value1 = 125; // the list follows a change of its section
            // At 125 W, IFF = 125 / 250 = 0.5 and TSS = 0.5 × 0.5 × 100 = 25, so TSS grows with
            // the square of IFF.
            Assert.Equal(0.5, p.Sections.IFF, 6);
            Assert.Equal(25, p.Sections.TSS, 6);

            p.SectionsMode = SectionControlType.powerWeight; // 1.5625 W/kg * 80 kg = 125 W
            hour.Value1 = 1.5625;
            Assert.Equal(0.5, p.Sections.IFF, 6);

            p.SectionsMode = SectionControlType.cardio; // no power: no intensity
            Assert.Equal(0, p.Sections.TSS);

            // Removing the only section leaves a list with length 0.
            p.Sections.Remove(hour);
            Assert.Equal(0, p.Sections.ProfileLenght);
        }

        [Fact]
        public void MediaLengthIsMeasuredThroughMci()
        {
            // a 2 s, 8 kHz, 8-bit mono WAV, measured as the workout editor does when media are added
            string wav = Path.Combine(Path.GetTempPath(), "media-" + Guid.NewGuid().ToString("N") + ".wav");
            using (BinaryWriter w = new BinaryWriter(File.Create(wav)))
            {
                // The RIFF size is 36 header bytes plus 16000 data bytes. At 8000 one-byte samples
                // a second, 16000 bytes last 2 s.
                w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(36 + 16000); w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(8000); w.Write((short)1); w.Write((short)8);
                w.Write(Encoding.ASCII.GetBytes("data")); w.Write(16000); w.Write(new byte[16000]);
            }
            try
            {
                // The alias comes from MCI.GetPlayID, so it does not clash with another open
                // device.
                string id = "tst" + MCI.GetPlayID();
                StringBuilder ret = new StringBuilder(100);
                // mciSendString returns 0 on success, so the open must succeed before anything
                // else is checked.
                Assert.Equal(0, MCI.mciSendString(string.Format("open \"{0}\" alias {1}", wav, id), ret, 0, IntPtr.Zero));
                MCI.mciSendString(string.Format("set {0} time format ms", id), ret, 0, IntPtr.Zero);
                // With the time format set to milliseconds, the 2 s file gives a length of "2000".
                MCI.mciSendString(string.Format("status {0} length", id), ret, 100, IntPtr.Zero);
                Assert.Equal("2000", ret.ToString());
                MCI.mciSendString(string.Format("play {0}", id), ret, 0, IntPtr.Zero);
                MCI.mciSendString(string.Format("status {0} mode", id), ret, 100, IntPtr.Zero);
                Assert.Equal("playing", ret.ToString());
                Assert.Equal(0, MCI.mciSendString(string.Format("close {0}", id), ret, 0, IntPtr.Zero));
                // After close, the alias names no device, so a status query on it returns an error
                // code other than 0.
                Assert.NotEqual(0, MCI.mciSendString(string.Format("status {0} mode", id), ret, 100, IntPtr.Zero));
            }
            finally
            {
                File.Delete(wav);
            }
        }
    }
}
