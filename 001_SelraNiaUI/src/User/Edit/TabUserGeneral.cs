/*
 * Shows a user's general data (photo, names, gender, birth date, country, preferred sport, team)
 * on a tab panel and writes each edit straight into the User object passed to the constructor. The
 * constructor fills the controls first and only then stores the user. Change handlers that fire
 * while the controls are filled therefore see a null user and leave both the object and the change
 * flag alone. Each later edit sets the flag read through Changed. Picking a photo scales it into a
 * 130 by 173 bitmap that replaces the user's photo. The Save and Close buttons only raise OnSave
 * and OnClose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SelraNia.UI.Tab;
using SelraNia.UI.Tracks;
using SelraNia.UI.Tracks.Lang;
using SelraNia.UI.Panels;
using SelraNia.UI.GraphicCombo;
using Data;
using Data.User;

using System.Drawing.Imaging;
using SelraNia.UI.CountryList;

namespace SelraNia.UI.User.Edit
{
    public class TabUserGeneral : GraphicTabPanel
    {
        /// <summary>
        /// The user being edited; it stays null until the last step of the constructor, and the
        /// change handlers test for null to ignore events raised while the controls are filled.
        /// </summary>
        private Data.User.User user;
        /// <summary>
        /// Handlers subscribed through OnSave; btnSave_Click invokes them.
        /// </summary>
        private EventHandler ll;
        /// <summary>
        /// Handlers subscribed through OnClose; btnClose_Click invokes them.
        /// </summary>
        private EventHandler lm;
        /// <summary>
        /// Set to true by every edit handler and by photo changes; nothing in this class sets it
        /// back to false.
        /// </summary>
        private bool change;
        
        private System.ComponentModel.IContainer components;
        private Button btnClose;
        private Button btnSave;
        private GraphicPanel imgHelp;
        private Label lbHelp;
        private Label lbTitle;

        public event EventHandler OnSave
        {
            // Lock-free subscribe: reads the current list, builds a combined one and swaps it in
            // only if ll still holds what was read; if another thread changed it meanwhile,
            // CompareExchange returns the newer value and the loop retries with it.
            add { EventHandler eh= ll; EventHandler eh2;
                   do { eh2=eh; EventHandler eh3= (EventHandler)Delegate.Combine(eh2,value);
                          eh=System.Threading.Interlocked.CompareExchange<EventHandler>(ref ll,eh3,eh2);

                   }  while(eh!=eh2);
            } 
            remove {  EventHandler eh=ll; EventHandler eh2;
                       // Same retry loop as add, using Delegate.Remove; removing a handler that
                       // was never added leaves the list as it was.
                       do { eh2=eh; EventHandler eh3= (EventHandler) Delegate.Remove(eh2,value);
                             eh=System.Threading.Interlocked.CompareExchange<EventHandler>(ref ll,eh3,eh2);
                       } while(eh!=eh2);

                    } }
        /// <summary>
        /// Same lock-free add and remove pattern as OnSave, applied to lm.
        /// </summary>
        public event EventHandler OnClose { add { EventHandler eh = lm; EventHandler eh2;
                do { eh2=eh; EventHandler eh3= (EventHandler)Delegate.Combine(eh2,value);
                       eh=System.Threading.Interlocked.CompareExchange<EventHandler>(ref lm,eh3,eh2);

                }  while(eh!=eh2);
        }
            remove {
                EventHandler eh=lm; EventHandler eh2;
                do { eh2=eh; EventHandler eh3= (EventHandler) Delegate.Remove(eh2,value);
                    eh=System.Threading.Interlocked.CompareExchange<EventHandler>(ref lm,eh3,eh2);
                } while(eh!=eh2);
                    }
        }

        /// <summary>
        /// True once any field, or the photo, has been edited through this tab after construction.
        /// </summary>
        public bool Changed
        {
            get { return change; }
        }

        private ImagePanel pnlFoto;
        private GraphicPanel imgFoto;

        private OpenFileDialog dialogFoto;
        private Button btnFotoDelete;
        private Button btnFotoEdit;
        private GraphicTablePanel table;
        private Label lbFirstName;
        private Label lbLastName;
        private Label lbGender;
        private Label lbBirthDate;
        private GraphicDateTimePicker dtpBirthDate;
        private GraphicFlowPanel pnlGender;
        private RadioButton optGenderMen;
        private RadioButton optGenderFemale;
        private TextBox txtLastName;
        private Label lbCountry;
        private TextBox txtFirstName;
        private GraphicCombo.GraphicCombo cmbCountry;
        private Label lbPreferedSport;
        private ComboBox cmbPreferedSport;
        private TextBox txtTeam;
        private Label lbTeam;

        #region metodos

        public void ActivateLastNameField()
        {
            this.txtLastName.Focus();
        }

        #endregion

        #region construct.

        public TabUserGeneral(Data.User.User edtUser)
        {
            // InitializeComponent wires the change handlers, so every assignment below fires them;
            // they return early because user is still null.
            this.InitializeComponent();
            
            this.imgFoto.BackgroundImage = edtUser.UserFoto;
            this.imgFoto.BackgroundImageLayout = ImageLayout.Stretch;
            
            this.dialogFoto.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            // The combo holds the Country objects themselves, so SelectedItem can be matched
            // against the lookup result and cast back in cmbCountry_SelectedIndexChanged.
            this.cmbCountry.Items.AddRange(Program.Countries.ToArray());
            
            this.cmbCountry.SelectedItem =
                Program.Countries.GetCountryByCountryID(edtUser.Country);
            this.txtLastName.Text = edtUser.LastName;
            this.txtTeam.Text = edtUser.Team;
            this.txtFirstName.Text = edtUser.FirstName;
            
            if (edtUser.BirthDate == DateTime.MinValue)
            {
                this.dtpBirthDate.Value = DateTime.Now;
            }

            // The picker throws for values outside its allowed range; an unset DateTime.MinValue,
            // for instance, lands in the catch and today's date is shown.
            try
            {
                this.dtpBirthDate.Value = edtUser.BirthDate;
            }
            catch
            {
                this.dtpBirthDate.Value = DateTime.Now;
            }

            // Any value other than Male checks the female button.
            if (edtUser.Sex == UserSex.Male)
            {
                this.optGenderMen.Checked = true;
            }
            else
            {
                this.optGenderFemale.Checked = true;
            }
            Sport[] sports = MasterSport.GetAllSports();
            // j is the combo index the preferred sport will get: the item count just before its
            // name is added. Example: sports Run, (no name), Swim with Swim preferred give j = 1,
            // since only Run was added before it. With no match j stays 0 and the first item is
            // selected.
            int j = 0;
            for (int i = 0; i < sports.Length; i++)
            {
                string s = Translate.GetSportName(sports[i]);
                if (sports[i]==edtUser.PreferedSport)
                {
                    j =this. cmbPreferedSport.Items.Count;
                }

                // Sports without a translated name are left out of the list.
                if (!string.IsNullOrEmpty(s))
                {
                    this.cmbPreferedSport.Items.Add(s);
                }
            }
           
            this.cmbPreferedSport.SelectedIndex = j;
            this.cmbPreferedSport.DropDownStyle = ComboBoxStyle.DropDownList;

            // Assigning the user only now enables the change handlers; doing it earlier would mark
            // the tab as changed and write back into the user the values just read from it.
            user = edtUser;
        }

        #endregion

        #region events

        /// <summary>
        /// Lets the user pick an image file, scales it to fit inside 130 by 173 pixels while
        /// keeping its aspect ratio, centres it on a transparent bitmap and makes that bitmap both
        /// the user's photo and the displayed image.
        /// </summary>
        private void imgFoto_Click(object sender, EventArgs e)
        {
            if (dialogFoto.ShowDialog(this) == DialogResult.OK)
            {
                // Set as soon as a file is confirmed, so it is already true if loading then fails.
                change = true;
                Image imgSrc = null;
                try
                {
                    imgSrc = Image.FromFile(dialogFoto.FileName);
                }
                catch
                {
                    // When Image.FromFile cannot load the file, an error dialog is shown and the
                    // current photo stays in place.
                    Dialog.RENVEVIADialogInfo error = new Dialog.RENVEVIADialogInfo();
                    error.DialogText = string.Format(Resource.FotoOpenErrorText, dialogFoto.FileName);
                    error.DialogTitle = Resource.FotoOpenErrorTitle;
                    error.Text = error.DialogTitle;
                    error.DialogHelpText = Resource.FotoOpenErrorHelp;

            error.ShowDialog(this);

                    return;
                }
                Bitmap imgDest = new Bitmap(130, 173, PixelFormat.Format32bppPArgb);
                int newImageWidth = 0;
                int newImageHeight = 0;
                // Landscape: the width is fitted to 130. Example: 400x300 gives 130x97.
                if (imgSrc.Width > imgSrc.Height)
                {
                    newImageWidth = 130;
                    newImageHeight = (int)(130f * ((float)imgSrc.Height / (float)imgSrc.Width));
                    if (newImageHeight > 173)
                    {
                        newImageWidth = (int)(newImageWidth * (173f / (float)newImageHeight));
                        newImageHeight = 173;
                    }
                }
                else
                {
                    // Portrait or square: the height is fitted to 173, then both sides shrink if
                    // the width still exceeds 130. Example: 300x600 gives 86x173; 500x500 first
                    // gives 173x173, then 130x130.
                    newImageHeight = 173;
                    newImageWidth = (int)(173f * ((float)imgSrc.Width / (float)imgSrc.Height));
                    if (newImageWidth > 130)
                    {
                        newImageHeight = (int)(newImageHeight * (130f / (float)newImageWidth));
                        newImageWidth = 130;
                    }
                }

                Graphics grDest = Graphics.FromImage(imgDest);
                grDest.Clear(Color.Transparent);

                // Centres the scaled image: 130x97 is drawn at (0, 38), 86x173 at (22, 0) and
                // 130x130 at (0, 21).
                int posX = 0;
                int posY = 0;
                if (newImageWidth < imgDest.Width)
                {
                    posX = (imgDest.Width - newImageWidth) / 2;
                }
                if (newImageHeight < imgDest.Height)
                {
                    posY = (imgDest.Height - newImageHeight) / 2;
                }
                grDest.Clear(Color.Transparent);
                grDest.DrawImage(imgSrc, new Rectangle(posX, posY, newImageWidth, newImageHeight), new Rectangle(0, 0, imgSrc.Width, imgSrc.Height), GraphicsUnit.Pixel);
                // The loaded file image is released after drawing; only the new bitmap is kept, on
                // the user and on imgFoto.
                imgSrc.Dispose();
                grDest.Dispose();
                
                imgSrc = imgDest;
                user.UserFoto = imgSrc;
                this.imgFoto.BackgroundImage = imgSrc;
                this.imgFoto.BackgroundImageLayout = ImageLayout.Stretch; 
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Raises OnSave with this as sender and null event args; with no subscribers nothing
            // happens.
            if (ll != null)
            {
                ll(this, null);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Raises OnClose the same way as btnSave_Click raises OnSave.
            if (lm != null)
            {
                lm(this, null);
            }
        }

        #endregion

        #region triggers

        private void btnFotoDelete_Click(object sender, EventArgs e)
        {
            // Marks a change and releases the photo both on the user and on the display, even when
            // there was no photo.
            change = true;
            if (user.UserFoto != null)
            {
                user.UserFoto.Dispose();
            }
            user.UserFoto = null;
            
            
            // The control's background is cleared before its image is disposed, so the control
            // never holds a disposed image.
            if (imgFoto.BackgroundImage != null)
            {
                Image img = imgFoto.BackgroundImage;
                imgFoto.BackgroundImage = null;
                img.Dispose();
            }

        }

        private void btnFotoEdit_Click(object sender, EventArgs e)
        {
            // Reuses the photo picker; imgFoto_Click reads neither argument.
            this.imgFoto_Click(null, null);
        }

        /// <summary>
        /// Only the male button is wired; in a radio pair it changes state whenever either button
        /// is picked, so this one handler covers both choices.
        /// </summary>
        private void optGenderMen_CheckedChanged(object sender, EventArgs e)
        {
            if (user == null)
            {
                return;
            }
            change = true;
            if (this.optGenderMen.Checked)
                user.Sex = UserSex.Male;
            else
                user.Sex = UserSex.Female;
        }

        private void cmbCountry_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (user == null)
            {
                return;
            }
            change = true;
            // Stores only the code; the constructor maps it back with GetCountryByCountryID.
            user.Country = ((Country)this.cmbCountry.SelectedItem).CountryCode;
        }

        /// <summary>
        /// If no sport's translated name matches the selected text, PreferedSport keeps its
        /// previous value.
        /// </summary>
        private void cmbPreferedSport_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (user == null)
            {
                return;
            }
            change = true;
            // The combo holds only the sports with a translated name, so the sport is found by
            // the name chosen.
            foreach (Sport sport in MasterSport.GetAllSports())
            {
                if (Translate.GetSportName(sport) == (string)this.cmbPreferedSport.SelectedItem)
                {
                    user.PreferedSport = sport;
                    break;
                }
            }

        }

        private void txtFirstName_TextChanged(object sender, EventArgs e)
        {
            if (user == null)
            {
                return;
            }
            change = true;
            user.FirstName = this.txtFirstName.Text;
        }

        private void txtLastName_TextChanged(object sender, EventArgs e)
        {
            if (user == null)
            {
                return;
            }
            change = true;
            user.LastName = this.txtLastName.Text;
        }

        private void dtpBirthDate_ValueChanged(object sender, EventArgs e)
        {
            if (user == null)
            {
                return;
            }
            change = true;
            // Writes the picker's whole DateTime value into the user on each change.
            user.BirthDate = this.dtpBirthDate.Value;
        }

        private void txtTeam_TextChanged(object sender, EventArgs e)
        {
            if (user == null)
            {
        return;
            }
            change = true;
            // Like the name fields, copies the text into the user on every change, so the user
            // always holds what the box shows.
            user.Team = txtTeam.Text;
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the components in the container are released here; child controls added to the
            // panels are released by the base Control disposal.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TabUserGeneral));
            this.btnClose = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.imgHelp = new SelraNia.UI.Panels.GraphicPanel();
            this.lbHelp = new System.Windows.Forms.Label();
            this.lbTitle = new System.Windows.Forms.Label();
            this.pnlFoto = new SelraNia.UI.Panels.ImagePanel();
            this.imgFoto = new SelraNia.UI.Panels.GraphicPanel();
            this.dialogFoto = new System.Windows.Forms.OpenFileDialog();
            this.btnFotoDelete = new System.Windows.Forms.Button();
            this.btnFotoEdit = new System.Windows.Forms.Button();
            this.table = new SelraNia.UI.Panels.GraphicTablePanel();
            this.lbTeam = new System.Windows.Forms.Label();
            this.txtTeam = new System.Windows.Forms.TextBox();
            this.lbPreferedSport = new System.Windows.Forms.Label();
            this.cmbCountry = new SelraNia.UI.GraphicCombo.GraphicCombo();
            this.lbCountry = new System.Windows.Forms.Label();
            this.txtFirstName = new System.Windows.Forms.TextBox();
            this.lbBirthDate = new System.Windows.Forms.Label();
            this.lbGender = new System.Windows.Forms.Label();
            this.lbFirstName = new System.Windows.Forms.Label();
            this.lbLastName = new System.Windows.Forms.Label();
            this.dtpBirthDate = new SelraNia.UI.Panels.GraphicDateTimePicker();
            this.pnlGender = new SelraNia.UI.Panels.GraphicFlowPanel();
            this.optGenderMen = new System.Windows.Forms.RadioButton();
            this.optGenderFemale = new System.Windows.Forms.RadioButton();
            this.txtLastName = new System.Windows.Forms.TextBox();
            this.cmbPreferedSport = new System.Windows.Forms.ComboBox();
            this.pnlTabBody.SuspendLayout();
            this.pnlFoto.SuspendLayout();
            this.table.SuspendLayout();
            this.pnlGender.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTabBody
            // 
            this.pnlTabBody.Controls.Add(this.btnFotoEdit);
            this.pnlTabBody.Controls.Add(this.btnFotoDelete);
            this.pnlTabBody.Controls.Add(this.pnlFoto);
            this.pnlTabBody.Controls.Add(this.btnClose);
            this.pnlTabBody.Controls.Add(this.btnSave);
            this.pnlTabBody.Controls.Add(this.imgHelp);
            this.pnlTabBody.Controls.Add(this.lbTitle);
            this.pnlTabBody.Controls.Add(this.lbHelp);
            this.pnlTabBody.Controls.Add(this.table);
            resources.ApplyResources(this.pnlTabBody, "pnlTabBody");
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnClose.ForeColor = System.Drawing.Color.Black;
            this.btnClose.ImageKey = global::SelraNia.UI.ExpirationWarning.Resource.TitleWarining;
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnSave.ForeColor = System.Drawing.Color.Black;
            this.btnSave.ImageKey = global::SelraNia.UI.ExpirationWarning.Resource.TitleWarining;
            this.btnSave.Name = "btnSave";
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // imgHelp
            // 
            resources.ApplyResources(this.imgHelp, "imgHelp");
            this.imgHelp.Name = "imgHelp";
            // 
            // lbHelp
            // 
            resources.ApplyResources(this.lbHelp, "lbHelp");
            this.lbHelp.ForeColor = System.Drawing.Color.White;
            this.lbHelp.ImageKey = global::SelraNia.UI.ExpirationWarning.Resource.TitleWarining;
            this.lbHelp.Name = "lbHelp";
            // 
            // lbTitle
            // 
            resources.ApplyResources(this.lbTitle, "lbTitle");
            this.lbTitle.ForeColor = System.Drawing.Color.White;
            this.lbTitle.ImageKey = global::SelraNia.UI.ExpirationWarning.Resource.TitleWarining;
            this.lbTitle.Name = "lbTitle";
            // 
            // pnlFoto
            // 
            this.pnlFoto.Controls.Add(this.imgFoto);
            this.pnlFoto.ImageDown = ((System.Drawing.Image)(resources.GetObject("pnlFoto.ImageDown")));
            this.pnlFoto.ImageFill = ((System.Drawing.Image)(resources.GetObject("pnlFoto.ImageFill")));
            this.pnlFoto.ImageFillColor = System.Drawing.Color.Transparent;
            this.pnlFoto.ImageLeft = ((System.Drawing.Image)(resources.GetObject("pnlFoto.ImageLeft")));
            this.pnlFoto.ImageLeftDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlFoto.ImageLeftDownCorner")));
            this.pnlFoto.ImageLeftTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlFoto.ImageLeftTopCorner")));
            this.pnlFoto.ImageRight = ((System.Drawing.Image)(resources.GetObject("pnlFoto.ImageRight")));
            this.pnlFoto.ImageRightDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlFoto.ImageRightDownCorner")));
            this.pnlFoto.ImageRightTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlFoto.ImageRightTopCorner")));
            this.pnlFoto.ImageTop = ((System.Drawing.Image)(resources.GetObject("pnlFoto.ImageTop")));
            resources.ApplyResources(this.pnlFoto, "pnlFoto");
            this.pnlFoto.Name = "pnlFoto";
            // 
            // imgFoto
            // 
            this.imgFoto.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.imgFoto, "imgFoto");
            this.imgFoto.Name = "imgFoto";
            this.imgFoto.Click += new System.EventHandler(this.imgFoto_Click);
            // 
            // dialogFoto
            // 
            resources.ApplyResources(this.dialogFoto, "dialogFoto");
            // 
            // btnFotoDelete
            // 
            this.btnFotoDelete.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.btnFotoDelete, "btnFotoDelete");
            this.btnFotoDelete.ForeColor = System.Drawing.Color.Black;
            this.btnFotoDelete.ImageKey = global::SelraNia.UI.ExpirationWarning.Resource.TitleWarining;
            this.btnFotoDelete.Name = "btnFotoDelete";
            this.btnFotoDelete.UseVisualStyleBackColor = false;
            this.btnFotoDelete.Click += new System.EventHandler(this.btnFotoDelete_Click);
            // 
            // btnFotoEdit
            // 
            this.btnFotoEdit.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.btnFotoEdit, "btnFotoEdit");
            this.btnFotoEdit.ForeColor = System.Drawing.Color.Black;
            this.btnFotoEdit.ImageKey = global::SelraNia.UI.ExpirationWarning.Resource.TitleWarining;
            this.btnFotoEdit.Name = "btnFotoEdit";
            this.btnFotoEdit.UseVisualStyleBackColor = false;
            this.btnFotoEdit.Click += new System.EventHandler(this.btnFotoEdit_Click);
            // 
            // table
            // 
            resources.ApplyResources(this.table, "table");
            this.table.Controls.Add(this.lbTeam, 0, 6);
            this.table.Controls.Add(this.txtTeam, 0, 6);
            this.table.Controls.Add(this.lbPreferedSport, 0, 5);
            this.table.Controls.Add(this.cmbCountry, 1, 4);
            this.table.Controls.Add(this.lbCountry, 0, 4);
            this.table.Controls.Add(this.txtFirstName, 1, 0);
            this.table.Controls.Add(this.lbBirthDate, 0, 3);
            this.table.Controls.Add(this.lbGender, 0, 2);
            this.table.Controls.Add(this.lbFirstName, 0, 0);
            this.table.Controls.Add(this.lbLastName, 0, 1);
            this.table.Controls.Add(this.dtpBirthDate, 1, 3);
            this.table.Controls.Add(this.pnlGender, 1, 2);
            this.table.Controls.Add(this.txtLastName, 1, 1);
            this.table.Controls.Add(this.cmbPreferedSport, 1, 5);
            this.table.Name = "table";
            this.table.TabStop = true;
            // 
            // lbTeam
            // 
            resources.ApplyResources(this.lbTeam, "lbTeam");
            this.lbTeam.ForeColor = System.Drawing.Color.White;
            this.lbTeam.ImageKey = global::SelraNia.UI.ExpirationWarning.Resource.TitleWarining;
            this.lbTeam.Name = "lbTeam";
            // 
            // txtTeam
            // 
            this.txtTeam.BackColor = System.Drawing.Color.White;
            this.txtTeam.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.txtTeam, "txtTeam");
            this.txtTeam.ForeColor = System.Drawing.Color.Black;
            this.txtTeam.Name = "txtTeam";
            this.txtTeam.TextChanged += new System.EventHandler(this.txtTeam_TextChanged);
            // 
            // lbPreferedSport
            // 
            resources.ApplyResources(this.lbPreferedSport, "lbPreferedSport");
            this.lbPreferedSport.ForeColor = System.Drawing.Color.White;
            this.lbPreferedSport.ImageKey = global::SelraNia.UI.ExpirationWarning.Resource.TitleWarining;
            this.lbPreferedSport.Name = "lbPreferedSport";
            // 
            // cmbCountry
            // 
            this.cmbCountry.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.cmbCountry, "cmbCountry");
            this.cmbCountry.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbCountry.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCountry.ForeColor = System.Drawing.Color.Black;
            this.cmbCountry.FormattingEnabled = true;
            this.cmbCountry.Name = "cmbCountry";
            this.cmbCountry.SelectedIndexChanged += new System.EventHandler(this.cmbCountry_SelectedIndexChanged);
            // 
            // lbCountry
            // 
            resources.ApplyResources(this.lbCountry, "lbCountry");
            this.lbCountry.ForeColor = System.Drawing.Color.White;
            this.lbCountry.ImageKey = global::SelraNia.UI.ExpirationWarning.Resource.TitleWarining;
            this.lbCountry.Name = "lbCountry";
            // 
            // txtFirstName
            // 
            this.txtFirstName.BackColor = System.Drawing.Color.White;
            this.txtFirstName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.txtFirstName, "txtFirstName");
            this.txtFirstName.ForeColor = System.Drawing.Color.Black;
            this.txtFirstName.Name = "txtFirstName";
            this.txtFirstName.TextChanged += new System.EventHandler(this.txtFirstName_TextChanged);
            // 
            // lbBirthDate
            // 
            resources.ApplyResources(this.lbBirthDate, "lbBirthDate");
            this.lbBirthDate.ForeColor = System.Drawing.Color.White;
            this.lbBirthDate.ImageKey = global::SelraNia.UI.ExpirationWarning.Resource.TitleWarining;
            this.lbBirthDate.Name = "lbBirthDate";
            // 
            // lbGender
            // 
            resources.ApplyResources(this.lbGender, "lbGender");
            this.lbGender.ForeColor = System.Drawing.Color.White;
            this.lbGender.ImageKey = global::SelraNia.UI.ExpirationWarning.Resource.TitleWarining;
            this.lbGender.Name = "lbGender";
            // 
            // lbFirstName
            // 
            resources.ApplyResources(this.lbFirstName, "lbFirstName");
            this.lbFirstName.ForeColor = System.Drawing.Color.White;
            this.lbFirstName.ImageKey = global::SelraNia.UI.ExpirationWarning.Resource.TitleWarining;
            this.lbFirstName.Name = "lbFirstName";
            // 
            // lbLastName
            // 
            resources.ApplyResources(this.lbLastName, "lbLastName");
            this.lbLastName.ForeColor = System.Drawing.Color.White;
            this.lbLastName.ImageKey = global::SelraNia.UI.ExpirationWarning.Resource.TitleWarining;
            this.lbLastName.Name = "lbLastName";
            // 
            // dtpBirthDate
            // 
            this.dtpBirthDate.CalendarForeColor = System.Drawing.Color.Black;
            this.dtpBirthDate.CalendarMonthBackground = System.Drawing.Color.White;
            this.dtpBirthDate.CalendarTitleBackColor = System.Drawing.Color.LightSkyBlue;
            this.dtpBirthDate.CalendarTitleForeColor = System.Drawing.Color.Black;
            this.dtpBirthDate.CalendarTrailingForeColor = System.Drawing.Color.Silver;
            this.dtpBirthDate.CustomFormat = global::SelraNia.UI.ExpirationWarning.Resource.TitleWarining;
            resources.ApplyResources(this.dtpBirthDate, "dtpBirthDate");
            this.dtpBirthDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpBirthDate.Name = "dtpBirthDate";
            this.dtpBirthDate.ShowUpDown = true;
            this.dtpBirthDate.ValueChanged += new System.EventHandler(this.dtpBirthDate_ValueChanged);
            // 
            // pnlGender
            // 
            this.pnlGender.Controls.Add(this.optGenderMen);
            this.pnlGender.Controls.Add(this.optGenderFemale);
            resources.ApplyResources(this.pnlGender, "pnlGender");
            this.pnlGender.Name = "pnlGender";
            // 
            // optGenderMen
            // 
            resources.ApplyResources(this.optGenderMen, "optGenderMen");
            this.optGenderMen.Checked = true;
            this.optGenderMen.ForeColor = System.Drawing.Color.White;
            this.optGenderMen.ImageKey = global::SelraNia.UI.ExpirationWarning.Resource.TitleWarining;
            this.optGenderMen.Name = "optGenderMen";
            this.optGenderMen.TabStop = true;
            this.optGenderMen.UseVisualStyleBackColor = true;
            this.optGenderMen.CheckedChanged += new System.EventHandler(this.optGenderMen_CheckedChanged);
            // 
            // optGenderFemale
            // 
            resources.ApplyResources(this.optGenderFemale, "optGenderFemale");
            this.optGenderFemale.ForeColor = System.Drawing.Color.White;
            this.optGenderFemale.ImageKey = global::SelraNia.UI.ExpirationWarning.Resource.TitleWarining;
            this.optGenderFemale.Name = "optGenderFemale";
            this.optGenderFemale.TabStop = true;
            this.optGenderFemale.UseVisualStyleBackColor = true;
            // 
            // txtLastName
            // 
            this.txtLastName.BackColor = System.Drawing.Color.White;
            this.txtLastName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.txtLastName, "txtLastName");
            this.txtLastName.ForeColor = System.Drawing.Color.Black;
            this.txtLastName.Name = "txtLastName";
            this.txtLastName.TextChanged += new System.EventHandler(this.txtLastName_TextChanged);
            // 
            // cmbPreferedSport
            // 
            this.cmbPreferedSport.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.cmbPreferedSport, "cmbPreferedSport");
            this.cmbPreferedSport.ForeColor = System.Drawing.Color.Black;
            this.cmbPreferedSport.FormattingEnabled = true;
            this.cmbPreferedSport.Name = "cmbPreferedSport";
            this.cmbPreferedSport.SelectedIndexChanged += new System.EventHandler(this.cmbPreferedSport_SelectedIndexChanged);
            // 
            // TabUserGeneral
            // 
            this.Name = "TabUserGeneral";
            resources.ApplyResources(this, "$this");
            this.pnlTabBody.ResumeLayout(false);
            this.pnlTabBody.PerformLayout();
            this.pnlFoto.ResumeLayout(false);
            this.table.ResumeLayout(false);
            this.table.PerformLayout();
            this.pnlGender.ResumeLayout(false);
            this.pnlGender.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
