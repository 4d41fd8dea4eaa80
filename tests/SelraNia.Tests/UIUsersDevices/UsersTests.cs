/*
 * Drives the rider screens through their private controls with UiHelp. Each test points the data
 * folder at a fresh directory, swaps the program's static fields it needs and puts them back in
 * finally. A timed ModalAnswer closes or presses a button on any modal window, so a click that
 * opens one returns once the window is answered. Results are read from the rider objects, the
 * users managers and the files on disk.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Data.User;
using SelraNia.UI.Dialog;
using SelraNia.UI.GraphicList;
using SelraNia.UI.User.Add;
using SelraNia.UI.User.Edit;
using SelraNia.UI.User.GraphicUserRegionList;
using Xunit;

namespace SelraNia.Tests.UIUsersDevices
{
    /// <summary>
    /// The users screens: adding a rider (frmAddUser), social sign-in, and editing the general
    /// data and the virtual bikes of a rider.
    /// </summary>
    [Collection("UI")]
    public class UsersTests
    {
        /// <summary>
        /// The path is set with a trailing separator because callers append "Users" straight to it.
        /// CreateDirectory also creates the parent Users folder, so both Users and Users/Hidden
        /// exist before any rider is saved.
        /// </summary>
        static string NewDataFolder()
        {
            string data = TestData.NewDir("Users").FullName + Path.DirectorySeparatorChar;
            typeof(global::Data.Utils).GetField("dataPath", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, data);
            Directory.CreateDirectory(Path.Combine(data + "Users", "Hidden"));
            return data;
        }

        static global::Data.User.User NewUser(string name)
        {
            global::Data.User.User u = new global::Data.User.User();
            u.UserName = name;
            return u;
        }

        [Fact]
        public void SocialSignInRefusesWithoutTheCertifiedConnection()
        {
            NewDataFolder();
            UsersManager users = new UsersManager();
            // A synchronization that has not certified (its checks do not run here).
            object sync = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(global::NetSync.NetSynchronization));
            // Each old value that SetProgram returns is kept, so the finally block can restore it
            // even when an assert fails.
            object oldUsers = UiHelp.SetProgram("users", users);
            object oldSync = UiHelp.SetProgram("netSync", sync);
            object oldErrors = UiHelp.SetProgram("errorManager", new global::Data.Error.ProgramErrorManager());
            try
            {
                // Closes any message box the refused sign-in brings up, so the click below cannot
                // block.
                using (UiHelp.AnswerMessageBoxes())
                using (frmAddUser frm = new frmAddUser())
                using (ModalAnswer close = UiHelp.Answer<frmAddUserSocial>(null))
                {
                    frm.Show();
                    tabInput input = UiHelp.Get<tabInput>(frm, "tabManual");
                    // The click opens frmAddUserSocial modally. The close answer shuts it, and
                    // PerformClick returns after that, so Answered is 1. No rider is added, and
                    // the add form stays open.
                    UiHelp.Get<Button>(input, "btnFacebook").PerformClick();
                    Assert.Equal(1, close.Answered);
                    Assert.Empty(users);
                    Assert.False(frm.IsDisposed);
                }
                // Opened directly, the Twitter sign-in window shows only its wait label, no loaded
                // page and no user name.
                using (frmAddUserSocial social = new frmAddUserSocial(global::NetSync.OAuth.OAuthOpUserSocialInitLogin.SocialType.twitter))
                {
                    social.Show();
                    Assert.True(UiHelp.Get<Label>(social, "lbWait").Visible);
                    Assert.False(UiHelp.Get<WebBrowser>(social, "web").Visible && UiHelp.Get<WebBrowser>(social, "web").Url != null);
                    Assert.Null(social.UserName);
                }
            }
            finally
            {
                UiHelp.SetProgram("users", oldUsers);
                UiHelp.SetProgram("netSync", oldSync);
                UiHelp.SetProgram("errorManager", oldErrors);
            }
        }

        /// <summary>
        /// The rider's photo after a click on it and a file of that size chosen in the (Mono) file
        /// dialog.
        /// </summary>
        static Image LoadPhoto(TabUserGeneral tab, int width, int height)
        {
            // A solid red PNG of the asked size in a fresh folder, so the painted part of the
            // photo can be told from the empty part by its alpha.
            string file = Path.Combine(TestData.NewDir("Photo").FullName, "photo.png");
            using (Bitmap b = new Bitmap(width, height))
            {
                using (Graphics g = Graphics.FromImage(b))
                    g.Clear(Color.Red);
                b.Save(file, System.Drawing.Imaging.ImageFormat.Png);
            }
            OpenFileDialog dialog = UiHelp.Get<OpenFileDialog>(tab, "dialogFoto");
            using (Timer answer = new Timer())
            {
                answer.Interval = 50;
                // The timer polls until the dialog's file name box is visible. It stops itself
                // before filling it in, so the file is chosen only once.
                answer.Tick += delegate
                {
                    ComboBox name = UiHelp.Get<ComboBox>(dialog, "fileNameComboBox");
                    if (!name.Visible)
                        return;
                    answer.Stop();
                    name.Text = file;
                    UiHelp.Get<Button>(dialog, "openSaveButton").PerformClick();
                };
                answer.Start();
                // The click opens the dialog modally and the timer ticks inside that wait. Click
                // returns only after Open is pressed.
                UiHelp.Click(UiHelp.Get<Control>(tab, "imgFoto"));
            }
            // The photo is read back from the rider the tab edits, not from the picture control.
            return UiHelp.Get<global::Data.User.User>(tab, "user").UserFoto;
        }

        [Fact]
        public void GeneralTabWritesEachEditIntoTheRider()
        {
            NewDataFolder();
            object old = UiHelp.SetProgram("lstCountry", new SelraNia.UI.CountryList.CountryManager());
            try
            {
                global::Data.User.User u = NewUser("petr");
                u.Team = "Old";
                using (TabUserGeneral tab = new TabUserGeneral(u))
                {
                    Assert.Equal("Old", UiHelp.Get<TextBox>(tab, "txtTeam").Text);
                    // Filling the fields from the rider does not count as an edit.
                    Assert.False(tab.Changed);

                    UiHelp.Get<TextBox>(tab, "txtTeam").Text = "Climbers";
                    UiHelp.Get<RadioButton>(tab, "optGenderFemale").Checked = true;
                    ComboBox sport = UiHelp.Get<ComboBox>(tab, "cmbPreferedSport");
                    // The last sport in the list is chosen, whatever it is. The check below
                    // compares its shown name with the translated name of the stored sport.
                    sport.SelectedIndex = sport.Items.Count - 1;

                    Assert.True(tab.Changed);
                    Assert.Equal("Climbers", u.Team);
                    Assert.Equal(UserSex.Female, u.Sex);
                    Assert.Equal(sport.SelectedItem, SelraNia.UI.Tracks.Lang.Translate.GetSportName(u.PreferedSport));

                    // A photo keeps its proportions in the 130 x 173 frame: a wide one leaves the
                    // top empty, and a tall one wider than 130 / 173 reaches near the top.
                    Assert.Equal(0, ((Bitmap)LoadPhoto(tab, 200, 100)).GetPixel(65, 50).A);
                    // Worked numbers: 200 × 100 scaled to the width 130 is 130 × 65, leaving 108
                    // px of the 173 unpainted, and the pixel at y 50 is empty. 150 / 180 ≈ 0.83 is
                    // above 130 / 173 ≈ 0.75, so the width limits again: 130 × 156, 17 px short of
                    // the frame, and y 10 is painted.
                    Assert.Equal(255, ((Bitmap)LoadPhoto(tab, 150, 180)).GetPixel(65, 10).A);
                }
            }
            finally
            {
                UiHelp.SetProgram("lstCountry", old);
            }
        }

        [Fact]
        public void VirtualBikeGearsAreAddedAndTheLastOneIsNeverDeleted()
        {
            NewDataFolder();
            global::Data.User.User u = NewUser("jana");
            using (Form host = new Form())
            using (ModalAnswer ok = UiHelp.Answer<frmNewGear>("btnOK"))
            {
                // The rider had no bike, and once the tab is built there is exactly one, selected.
                // The tab is hosted and shown so that the button clicks act on a live form.
                tabUserVirtualBike tab = new tabUserVirtualBike(u);
                host.Controls.Add(tab);
                host.Show();
                BikeProfile bike = Assert.Single(u.Bikes);
                Assert.True(bike.Selected);

                VirtualBikeGearList gears = UiHelp.Get<VirtualBikeGearList>(tab, "lstGears");
                // All gear rows are selected before Delete, yet one gear is left: the 44 / 12 one.
                foreach (GraphicListItem item in gears.Items)
                    item.Selected = true;
                UiHelp.Get<Button>(tab, "btnDelGear").PerformClick();
                Gear left = Assert.Single(bike.Gears);
                Assert.Equal(44, left.FrontCount);
                Assert.Equal(12, left.RearCount);

                // Add opens frmNewGear modally, and the ok answer presses its OK, so exactly one
                // gear comes into both the bike and the list.
                UiHelp.Get<Button>(tab, "btnAddGear").PerformClick();
                Assert.Equal(1, ok.Answered);
                Assert.Equal(2, bike.Gears.Count);
                Assert.Equal(2, gears.Items.Count);
                Assert.True(tab.Changed);
            }
        }

        [Fact]
        public void VirtualBikeOfFourteenKilogramsIsShownInPounds()
        {
            NewDataFolder();
            global::Data.User.User u = NewUser("mike");
            // 14 is the weight in metric units. The expected value below converts it to English
            // units with the same conversion as the program.
            u.Bikes.CreateDefaultBikeProfile().Weight = 14;
            global::SelraNia.ProgramSettings.Default.Units = global::Data.ProgramDataUnits.English;
            try
            {
                using (tabUserVirtualBike tab = new tabUserVirtualBike(u))
                {
                    Assert.Equal((decimal)global::Data.ProgramDataUnit.ConvertWeightUnit(14, global::Data.ProgramDataUnits.Metric, global::Data.ProgramDataUnits.English),
                        UiHelp.Get<NumericUpDown>(tab, "upWeight").Value);
                    Assert.True(UiHelp.Get<SelraNia.UI.Tracks.LocalDetail.GraphicBoxes.GraphicBoxCheck>(tab, "boxDefault").CheckValue);
                }
            }
            finally
            {
                // Metric is restored because the units setting is shared by every test.
                global::SelraNia.ProgramSettings.Default.Units = global::Data.ProgramDataUnits.Metric;
            }
        }

        [Fact]
        public void DeleteButtonOfARiderRowRemovesTheRiderOnceConfirmed()
        {
            string data = NewDataFolder();
            object old = UiHelp.SetProgram("lstCountry", new SelraNia.UI.CountryList.CountryManager());
            try
            {
                UsersManager users = new UsersManager();
                UsersManager hidden = new UsersManager();
                global::Data.User.User eva = NewUser("eva");
                // The flag is on only while the GID is assigned, and off again before Save writes
                // eva's xml into the Users folder.
                global::Data.User.User.SerializationActive = true;
                eva.GID = 7;
                global::Data.User.User.SerializationActive = false;
                eva.Save();
                users.Add(eva);
                // karel is never saved, so eva's is the only file on disk.
                users.Add(NewUser("karel"));
                using (GraphicUserRegionList list = new GraphicUserRegionList(users, hidden))
                {
                    Assert.Equal(2, list.Items.Count);
                    GraphicUserRegionListItem row = null;
                    foreach (GraphicListItem i in list.Items)
                        if (((GraphicUserRegionListItem)i).User == eva)
                            row = (GraphicUserRegionListItem)i;
                    // The row is painted once into an off-screen bitmap before the rectangle of
                    // its delete button is read.
                    using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(600, 80))
                    using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
                        row.Draw(new PaintEventArgs(g, new System.Drawing.Rectangle(0, 0, 600, 80)), false);
                    System.Drawing.Rectangle del = UiHelp.Get<System.Drawing.Rectangle>(row, "rectButtonDel");
                    // The press lands on the centre of the delete rectangle.
                    MouseEventArgs at = new MouseEventArgs(MouseButtons.Left, 1, del.X + del.Width / 2, del.Y + del.Height / 2, 0);

                    using (ModalAnswer no = UiHelp.Answer<RENVEVIADialog>("btnNo"))
                    {
                        // The row gets a move, a press and a release, as a real click does. The
                        // first confirmation is answered No and both riders stay.
                        row.MouseMove(at);
                        row.MouseDown(at);
                        row.MouseUp(at);
                        Assert.Equal(1, no.Answered);
                    }
                    Assert.Equal(2, users.Count);

                    using (ModalAnswer yes = UiHelp.Answer<RENVEVIADialog>("btnYes"))
                    {
                        // Answered Yes, the delete moves eva to the hidden manager and marks her
                        // hidden. Her xml moves from Users to Users/Hidden, and the list drops her
                        // row.
                        row.MouseDown(at);
                        row.MouseUp(at);
                    }
                    Assert.Single(users);
                    Assert.Single(list.Items);
                    Assert.Same(eva, Assert.Single(hidden));
                    Assert.True(eva.Hidden);
                    Assert.Empty(Directory.GetFiles(data + "Users", "*.xml"));
                    Assert.Single(Directory.GetFiles(Path.Combine(data + "Users", "Hidden"), "*.xml"));
                }
            }
            finally
            {
                UiHelp.SetProgram("lstCountry", old);
            }
        }
    }
}
