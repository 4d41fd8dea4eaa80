/*
 * A WinForms dialog that edits one interesting point of a track: its name, description, a yes/no
 * mean-time flag, its distance along the track, an optional photo and an optional sound. The
 * constructor copies the point's fields into the controls. A newly chosen photo or sound is held
 * in fields until btnSave_Click writes it back, and btnDelete_Click removes the point from the
 * track's list. Distance is shown in km or miles according to Program.Units and turned back into
 * metres on save, after which latitude/longitude are re-derived from the track. Sound preview uses
 * MCI string commands under an alias kept in mediaPlayID; a one-second timer polls it, and
 * StopPlaying closes it, including from Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Text;


using SelraNia.UI.Panels;
using SelraNia.UI.Dialog;
using SelraNia.UI.User.Edit;
using Data.Track;
using Data;
using Training.Section;
using SelraNia;
namespace SelraNia.UI.TrackEditorUI.InterestPoint{
	public class frmInterestPoint : System.Windows.Forms.Form{

		 /// <summary>
		 /// The point being edited; the constructor itself may already change it (clamped distance,
		 /// loaded or cleared image) before any save.
		 /// </summary>
		 private Data.Track.InterestingPoint pnt;
		 private Data.Track.Track track;

		 /// <summary>
		 /// Square thumbnail built by SetImage and shown in imgFoto; whether it is non-null at save
		 /// time decides whether the point keeps a photo.
		 /// </summary>
		 private Image imgSmall;
		 /// <summary>
		 /// Full image picked in this dialog session; on save it becomes pnt.LoadedImage.
		 /// </summary>
		 private Image imgNew;

		 /// <summary>
		 /// Non-null only after a new photo file was loaded; null at save means the point's
		 /// existing image is kept as is.
		 /// </summary>
		 private string imageNewPath;
		 /// <summary>
		 /// Non-null only after a sound file was picked here; null at save leaves the point's
		 /// existing sound name untouched.
		 /// </summary>
		 private string soundNewPath;

		 private System.ComponentModel.IContainer components;
		protected SelraNia.UI.Panels.ImagePanel pnlTabBody;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnSave;
		private SelraNia.UI.Panels.GraphicPanel imgHelp;
		private System.Windows.Forms.Label lbHelp;
		private System.Windows.Forms.Label lbTitle;
		private System.Windows.Forms.Button btnFotoEdit;
		private System.Windows.Forms.Button btnFotoDelete;
		private SelraNia.UI.Panels.ImagePanel pnlFoto;
		private SelraNia.UI.Panels.GraphicPanel imgFoto;
		private SelraNia.UI.Panels.GraphicTablePanel table;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label lbDesc;
		private System.Windows.Forms.Label lbMeanTime;
		private System.Windows.Forms.Label lbName;
		private System.Windows.Forms.Label lbDistance;
		private SelraNia.UI.Panels.GraphicFlowPanel pnlGender;
		private System.Windows.Forms.RadioButton optMeanTimeYes;
		private System.Windows.Forms.RadioButton optMeanTimeNo;
		private System.Windows.Forms.NumericUpDown upDistance;
		private System.Windows.Forms.TextBox txtDescription;
		private System.Windows.Forms.OpenFileDialog dialogFoto;
		private System.Windows.Forms.Button btnPlaySound;
		private System.Windows.Forms.Label lbSoundName;
		private System.Windows.Forms.Button btnAddSound;
		private System.Windows.Forms.Button btnRemoveSound;
		private System.Windows.Forms.Timer tmrSoundCheck;

		//audio
		private string mediaPlayID = null;

		public frmInterestPoint(Data.Track.Track t, InterestingPoint p){
			InitializeComponent();
			btnPlaySound.Text = Resource.ButtonPlaySound;


			pnt = p;
			track = t;

			txtName.Text = pnt.Name;
			txtDescription.Text = pnt.Description;
			optMeanTimeYes.Checked = pnt.IsMeantime;
			optMeanTimeNo.Checked = !pnt.IsMeantime;
			
			//setting points distance
			if(track.AltitudePoints.Count < 2){
				// With fewer than two altitude points the distance editor is disabled; because
				// Save reads upDistance only when it is Enabled, the point's Distance and position
				// then stay unchanged.
				upDistance.Value = 0;
				upDistance.Enabled = false;
				lbDistance.Enabled = false;
			}
			else{
				// A point beyond the track's end is clamped to the track length and its lat/lon
				// recomputed, so the value then set on upDistance cannot exceed its Maximum, which
				// NumericUpDown rejects with an exception.
				if(pnt.Distance>track.Distance){
					pnt.Distance = track.Distance;
					double lat = 0, lon = 0, kai = 0;
					track.GetLatLonFromDest(pnt.Distance, out lat, out lon, out kai);
					pnt.SetLatLon(lat, lon);
				}

				if (Program.Units == ProgramDataUnits.Metric){
					// Distances are stored in metres; the control shows km, e.g. a 12345 m track
					// gives Maximum 12.345 with the three decimal places set in the designer.
					upDistance.Maximum = (decimal)(track.Distance/1000.0);
					upDistance.Value = (decimal)(pnt.Distance/1000.0);
					lbDistance.Text += " (km)";
				}
				else{
					// Same bounds in miles: metres are divided by 1000 to get km, then converted
					// from metric to English units.
					upDistance.Maximum = (decimal)(ProgramDataUnit.ConvertLenghtUnit((float)track.Distance/1000, ProgramDataUnits.Metric,ProgramDataUnits.English));
					upDistance.Value = (decimal)(ProgramDataUnit.ConvertLenghtUnit((float)pnt.Distance/1000, ProgramDataUnits.Metric,ProgramDataUnits.English));
					lbDistance.Text += " (mil)";
				}
			}
			//setting image
			if(!string.IsNullOrEmpty(pnt.Image)){
				string p2 = track.GetIneterstingPointPath(pnt);
				if(pnt.LoadedImage==null){
					// If the file cannot be loaded, the point's image name, edit path and loaded
					// image are all cleared, so it no longer refers to a photo.
					try{
						pnt.LoadedImage = Image.FromFile(p2);
						SetImage(pnt.LoadedImage, imgFoto.Width);
					}
					catch{
						pnt.LoadedImage = null;
						pnt.Image = null;
						pnt.EditPath = null;
					}
				}
				else{
					SetImage(pnt.LoadedImage, imgFoto.Width);
				}
			}
			//setting sound
			if(!string.IsNullOrEmpty(pnt.Sound)){
				track.GetIneterstingPointSoundPath(pnt);
				lbSoundName.Text = pnt.Sound;
				btnRemoveSound.Visible = btnPlaySound.Visible = true;
			}
			else{
				lbSoundName.Text = "";
				btnRemoveSound.Visible = btnPlaySound.Visible = false;
			}
			// imgSmall is only set by the SetImage calls above, so this shows the thumbnail
			// whether the image was just loaded or already cached on the point.
			if(imgSmall!=null){
				imgFoto.BackgroundImage = imgSmall;
			}
			txtName.Focus();
		}

		/// <summary>
		/// Draws foto into a transparent sz×sz bitmap, fitting the longer side to sz and centring
		/// the shorter one; e.g. an 800×600 photo with sz 100 gives wd 100, hg 75, drawn at y 12.
		/// The previous thumbnail is disposed first, and a null foto leaves imgSmall null.
		/// </summary>
		private void SetImage(Image foto, int sz){
			if(imgSmall!=null){
				imgSmall.Dispose();
				imgSmall = null;
			}
			if(foto!=null){
				//scaling to sz, keeping the aspect ratio
				Bitmap temp = new Bitmap(sz,sz,System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
				int wd = 0;
				int hg = 0;
				if(foto.Width > foto.Height){
					wd = sz;
					hg = (int)((float)sz*((float)foto.Size.Height/(float)foto.Width));
				}
				else{
					hg = sz;
					wd = (int)((float)sz*((float)foto.Size.Width/(float)foto.Height));
				}

				Graphics g = Graphics.FromImage(temp);
				g.Clear(Color.Transparent);
				int x = 0, y = 0;
				if(wd<temp.Width) x = (temp.Width-wd)/2;
				if(hg<temp.Height) y = (temp.Height-hg)/2;
				g.Clear(Color.Transparent);
				g.DrawImage(foto, new Rectangle(x,y,wd,hg),new Rectangle(0,0,foto.Width, foto.Height), GraphicsUnit.Pixel);
				g.Dispose();
				imgSmall = temp;
			}
		}

		private void btnClose_Click(object sender, System.EventArgs e){
			Close();		
		}

		/// <summary>
		/// Removing the thumbnail is what Save treats as "no photo": with imgSmall null it clears
		/// pnt.Image and disposes pnt.LoadedImage.
		/// </summary>
		private void btnFotoDelete_Click(object sender, System.EventArgs e){
			if(imgSmall!=null){
				imgFoto.BackgroundImage = null;
				imgSmall.Dispose();
				imgSmall = null;
				imageNewPath = null;
			}
		}

		/// <summary>
		/// Any image picked earlier and the current thumbnail are discarded before loading the
		/// chosen file; if loading fails, an info dialog names the file and the preview stays
		/// empty, which Save then treats as no photo.
		/// </summary>
		private void btnFotoEdit_Click(object sender, System.EventArgs e){
			if(dialogFoto.ShowDialog(this)==DialogResult.OK){
				if(imgNew!=null){
					imgNew.Dispose();
					imgNew = null;
					imageNewPath = null;
				}
				if(imgSmall!=null){
					imgFoto.BackgroundImage = null;
					imgSmall.Dispose();
					imgSmall = null;
				}
				try{
					imgNew = Image.FromFile(dialogFoto.FileName);
					imageNewPath = dialogFoto.FileName;
					SetImage(imgNew, imgFoto.Width);
					imgFoto.BackgroundImage = imgSmall;
				}
				catch{
					RENVEVIADialogInfo d = new RENVEVIADialogInfo();
					d.DialogText = string.Format(SelraNia.UI.User.Edit.Resource.FotoOpenErrorText, dialogFoto.FileName);
					d.DialogTitle = SelraNia.UI.User.Edit.Resource.FotoOpenErrorTitle;
					d.Text = d.DialogTitle;
					d.DialogHelpText = SelraNia.UI.User.Edit.Resource.FotoOpenErrorHelp;
					d.ShowDialog(this);
				}
			}		
		}

		/// <summary>
		/// Photo rule: a thumbnail plus a new path adopts imgNew and records its file name and full
		/// path; a thumbnail without a new path keeps the current image; no thumbnail clears it.
		/// The sound follows the same pattern, judged by the label text.
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e){
			//save foto
			if(imgSmall!=null){
				if(!string.IsNullOrEmpty(imageNewPath)){
					pnt.LoadedImage = imgNew;
					FileInfo fi = new FileInfo(imageNewPath);
					pnt.Image = fi.Name;
					pnt.EditPath = fi.FullName;
				}
			}
			else{
				pnt.Image = null;
				if(pnt.LoadedImage!=null){
					pnt.LoadedImage.Dispose();
					pnt.LoadedImage = null;
				}
			}
			if(!string.IsNullOrEmpty(lbSoundName.Text)){
				if(!string.IsNullOrEmpty(soundNewPath)){
					FileInfo fi = new FileInfo(soundNewPath);
					pnt.Sound = fi.Name;
					pnt.EditSoundPath = fi.FullName;
				}
			}
			else{
				pnt.Sound = null;
			}
			//save other
			pnt.Name = txtName.Text;
			pnt.Description = txtDescription.Text;
			pnt.IsMeantime = optMeanTimeYes.Checked;
			// Converts the shown value back to metres, e.g. 2.5 km becomes 2500 m, then places the
			// point on the track at that distance.
			if (upDistance.Enabled){
				if (Program.Units == ProgramDataUnits.Metric){
					pnt.Distance = (double)upDistance.Value*1000;
				}
				else{
					pnt.Distance = (double)ProgramDataUnit.ConvertLenghtUnit((float)upDistance.Value, ProgramDataUnits.English,ProgramDataUnits.Metric)*1000;
				}
				double lat = 0, lon = 0, kai = 0;
				track.GetLatLonFromDest(pnt.Distance, out lat, out lon, out kai);
				pnt.SetLatLon(lat, lon);
			}
			Close();
		}

		/// <summary>
		/// Removes the point from the track at once, without asking, and closes.
		/// </summary>
		private void btnDelete_Click(object sender, System.EventArgs e){
			track.InterestingPoints.Remove(pnt);
			Close();		
		}

		/// <summary>
		/// Clicking the preview acts like the photo button; the handler does not use its arguments,
		/// so null is passed.
		/// </summary>
		private void imgFoto_Click(object sender, System.EventArgs e){
			btnFotoEdit_Click(null,null);
		}

		/// <summary>
		/// Enter in the name box saves and closes the dialog.
		/// </summary>
		private void txtName_KeyDown(object sender, KeyEventArgs e){
			if(e.KeyCode == Keys.Return){
				btnSave_Click(null, null);
			}
		}

		private void upDistance_KeyDown(object sender, KeyEventArgs e){
			if(e.KeyCode == Keys.Return){
				btnSave_Click(null, null);
			}
		}

		/// <summary>
		/// Only stages the file in soundNewPath and the label; any preview that is playing is
		/// stopped first, and Save later copies the choice to the point.
		/// </summary>
		private void btnAddSound_Click(object sender, System.EventArgs e){
			OpenFileDialog fd = new OpenFileDialog();
			fd.Filter = Resource.SoundFilter;
			fd.Title = Resource.SOundOpenTitle;
			fd.Multiselect = false;
			if(fd.ShowDialog()!=DialogResult.OK) return;
			fd.Dispose();
			StopPlaying();
			FileInfo fi = new FileInfo(fd.FileName);
			lbSoundName.Text = fi.Name;
			soundNewPath = fi.FullName;
			btnRemoveSound.Visible = btnPlaySound.Visible = true;
		}

		/// <summary>
		/// An empty label is what Save reads as "no sound" and clears pnt.Sound.
		/// </summary>
		private void btnRemoveSound_Click(object sender, System.EventArgs e){
			lbSoundName.Text = "";
			soundNewPath = null;
			btnRemoveSound.Visible = btnPlaySound.Visible = false;
			StopPlaying();
		}

		/// <summary>
		/// Works as a toggle: while an alias is open, a click only stops playback. Otherwise it
		/// plays the newly picked file if there is one, else the point's stored sound, opened under
		/// a fresh alias "MED" plus the id from MCI.GetPlayID.
		/// </summary>
		private void btnPlaySound_Click(object sender, System.EventArgs e){
			if(string.IsNullOrEmpty(lbSoundName.Text)) return;
			if(!string.IsNullOrEmpty(mediaPlayID)){
				StopPlaying();
				return;
			}
			string p = soundNewPath;
			if(string.IsNullOrEmpty(soundNewPath)){
				p = track.GetIneterstingPointSoundPath(pnt);
			}
			StringBuilder buffer = new StringBuilder();
			StopPlaying();
			int mediaId = MCI.GetPlayID();
			mediaPlayID = "MED" + mediaId.ToString();
			MCI.mciSendString(string.Format("open \"{0}\" alias {1}",p, mediaPlayID), buffer, 0,IntPtr.Zero);
			MCI.mciSendString(string.Format("play {0}",mediaPlayID), buffer, 0,IntPtr.Zero);
			btnPlaySound.Text = Resource.ButtonStopSound;

		}

		/// <summary>
		/// Closing the alias ends playback; resetting mediaPlayID to null marks the idle state that
		/// play, the timer and Dispose all check.
		/// </summary>
		private void StopPlaying(){
			if(string.IsNullOrEmpty(mediaPlayID)) return;
			StringBuilder StrBuffer = new StringBuilder();
			MCI.mciSendString(string.Format("close {0}", mediaPlayID),StrBuffer,0,IntPtr.Zero);
			mediaPlayID = null;
			btnPlaySound.Text = Resource.ButtonPlaySound;
		}

		/// <summary>
		/// Runs every second (Interval 1000, enabled from the start) and asks MCI for the alias
		/// mode; once it no longer reports "playing", e.g. at the end of the clip, the alias is
		/// closed and the button text reset.
		/// </summary>
		private void tmrSoundCheck_Tick(object sender, System.EventArgs e){
			if(string.IsNullOrEmpty(mediaPlayID))return ;
			StringBuilder buffer = new StringBuilder();
			MCI.mciSendString(string.Format("status {0} mode",mediaPlayID),buffer,100,IntPtr.Zero);
			if(!buffer.ToString().ToLower().Contains("playing")){
				StopPlaying();
			}
		}

		/// <summary>
		/// Stops any preview before disposal so no MCI alias stays open after the form is gone.
		/// </summary>
		protected override void Dispose(bool disposing){
			    StopPlaying();
			if(disposing && components!=null)
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// optMeanTimeYes starts checked here, but the constructor then sets both radio buttons
		/// from the point.
		/// </summary>
		private void InitializeComponent(){
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmInterestPoint));
			this.dialogFoto = new System.Windows.Forms.OpenFileDialog();
			this.pnlTabBody = new SelraNia.UI.Panels.ImagePanel();
			this.table = new SelraNia.UI.Panels.GraphicTablePanel();
			this.btnPlaySound = new System.Windows.Forms.Button();
			this.txtName = new System.Windows.Forms.TextBox();
			this.lbDesc = new System.Windows.Forms.Label();
			this.lbMeanTime = new System.Windows.Forms.Label();
			this.lbName = new System.Windows.Forms.Label();
			this.lbDistance = new System.Windows.Forms.Label();
			this.pnlGender = new SelraNia.UI.Panels.GraphicFlowPanel();
			this.optMeanTimeYes = new System.Windows.Forms.RadioButton();
			this.optMeanTimeNo = new System.Windows.Forms.RadioButton();
			this.upDistance = new System.Windows.Forms.NumericUpDown();
			this.txtDescription = new System.Windows.Forms.TextBox();
			this.lbSoundName = new System.Windows.Forms.Label();
			this.btnAddSound = new System.Windows.Forms.Button();
			this.btnRemoveSound = new System.Windows.Forms.Button();
			this.btnFotoEdit = new System.Windows.Forms.Button();
			this.btnFotoDelete = new System.Windows.Forms.Button();
			this.pnlFoto = new SelraNia.UI.Panels.ImagePanel();
			this.imgFoto = new SelraNia.UI.Panels.GraphicPanel();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.imgHelp = new SelraNia.UI.Panels.GraphicPanel();
			this.lbHelp = new System.Windows.Forms.Label();
			this.lbTitle = new System.Windows.Forms.Label();
			this.tmrSoundCheck = new System.Windows.Forms.Timer(this.components);
			this.pnlTabBody.SuspendLayout();
			this.table.SuspendLayout();
			this.pnlGender.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.upDistance)).BeginInit();
			this.pnlFoto.SuspendLayout();
			this.SuspendLayout();
			// 
			// dialogFoto
			// 
			resources.ApplyResources(this.dialogFoto, "dialogFoto");
			// 
			// pnlTabBody
			// 
			this.pnlTabBody.Controls.Add(this.table);
			this.pnlTabBody.Controls.Add(this.btnFotoEdit);
			this.pnlTabBody.Controls.Add(this.btnFotoDelete);
			this.pnlTabBody.Controls.Add(this.pnlFoto);
			this.pnlTabBody.Controls.Add(this.btnDelete);
			this.pnlTabBody.Controls.Add(this.btnClose);
			this.pnlTabBody.Controls.Add(this.btnSave);
			this.pnlTabBody.Controls.Add(this.imgHelp);
			this.pnlTabBody.Controls.Add(this.lbHelp);
			this.pnlTabBody.Controls.Add(this.lbTitle);
			resources.ApplyResources(this.pnlTabBody, "pnlTabBody");
			this.pnlTabBody.ImageDown = null;
			this.pnlTabBody.ImageFill = ((System.Drawing.Image)(resources.GetObject("pnlTabBody.ImageFill")));
			this.pnlTabBody.ImageFillColor = System.Drawing.Color.Transparent;
			this.pnlTabBody.ImageLeft = null;
			this.pnlTabBody.ImageLeftDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlTabBody.ImageLeftDownCorner")));
			this.pnlTabBody.ImageLeftTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlTabBody.ImageLeftTopCorner")));
			this.pnlTabBody.ImageRight = null;
			this.pnlTabBody.ImageRightDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlTabBody.ImageRightDownCorner")));
			this.pnlTabBody.ImageRightTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlTabBody.ImageRightTopCorner")));
			this.pnlTabBody.ImageTop = null;
			this.pnlTabBody.Name = "pnlTabBody";
			this.pnlTabBody.TabStop = true;
			// 
			// table
			// 
			this.table.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.table, "table");
			this.table.Controls.Add(this.btnPlaySound, 2, 6);
			this.table.Controls.Add(this.txtName, 1, 0);
			this.table.Controls.Add(this.lbDesc, 0, 3);
			this.table.Controls.Add(this.lbMeanTime, 0, 2);
			this.table.Controls.Add(this.lbName, 0, 0);
			this.table.Controls.Add(this.lbDistance, 0, 1);
			this.table.Controls.Add(this.pnlGender, 1, 2);
			this.table.Controls.Add(this.upDistance, 1, 1);
			this.table.Controls.Add(this.txtDescription, 0, 4);
			this.table.Controls.Add(this.lbSoundName, 0, 6);
			this.table.Controls.Add(this.btnAddSound, 2, 7);
			this.table.Controls.Add(this.btnRemoveSound, 1, 7);
			this.table.Name = "table";
			this.table.TabStop = true;
			// 
			// btnPlaySound
			// 
			this.btnPlaySound.BackColor = System.Drawing.Color.WhiteSmoke;
			resources.ApplyResources(this.btnPlaySound, "btnPlaySound");
			this.btnPlaySound.ForeColor = System.Drawing.Color.Black;
			this.btnPlaySound.Name = "btnPlaySound";
			this.btnPlaySound.UseVisualStyleBackColor = false;
			this.btnPlaySound.Click += new System.EventHandler(this.btnPlaySound_Click);
			// 
			// txtName
			// 
			this.txtName.BackColor = System.Drawing.Color.White;
			this.txtName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.txtName, "txtName");
			this.txtName.ForeColor = System.Drawing.Color.Black;
			this.txtName.Name = "txtName";
			this.txtName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtName_KeyDown);
			// 
			// lbDesc
			// 
			resources.ApplyResources(this.lbDesc, "lbDesc");
			this.lbDesc.ForeColor = System.Drawing.Color.White;
			this.lbDesc.Name = "lbDesc";
			// 
			// lbMeanTime
			// 
			resources.ApplyResources(this.lbMeanTime, "lbMeanTime");
			this.lbMeanTime.ForeColor = System.Drawing.Color.White;
			this.lbMeanTime.Name = "lbMeanTime";
			// 
			// lbName
			// 
			resources.ApplyResources(this.lbName, "lbName");
			this.lbName.ForeColor = System.Drawing.Color.White;
			this.lbName.Name = "lbName";
			// 
			// lbDistance
			// 
			resources.ApplyResources(this.lbDistance, "lbDistance");
			this.lbDistance.ForeColor = System.Drawing.Color.White;
			this.lbDistance.Name = "lbDistance";
			// 
			// pnlGender
			// 
			this.pnlGender.Controls.Add(this.optMeanTimeYes);
			this.pnlGender.Controls.Add(this.optMeanTimeNo);
			resources.ApplyResources(this.pnlGender, "pnlGender");
			this.pnlGender.Name = "pnlGender";
			// 
			// optMeanTimeYes
			// 
			resources.ApplyResources(this.optMeanTimeYes, "optMeanTimeYes");
			this.optMeanTimeYes.Checked = true;
			this.optMeanTimeYes.ForeColor = System.Drawing.Color.White;
			this.optMeanTimeYes.Name = "optMeanTimeYes";
			this.optMeanTimeYes.TabStop = true;
			this.optMeanTimeYes.UseVisualStyleBackColor = true;
			// 
			// optMeanTimeNo
			// 
			resources.ApplyResources(this.optMeanTimeNo, "optMeanTimeNo");
			this.optMeanTimeNo.ForeColor = System.Drawing.Color.White;
			this.optMeanTimeNo.Name = "optMeanTimeNo";
			this.optMeanTimeNo.TabStop = true;
			this.optMeanTimeNo.UseVisualStyleBackColor = true;
			// 
			// upDistance
			// 
			this.upDistance.BackColor = System.Drawing.Color.White;
			this.upDistance.DecimalPlaces = 3;
			resources.ApplyResources(this.upDistance, "upDistance");
			this.upDistance.ForeColor = System.Drawing.Color.Black;
			this.upDistance.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
			this.upDistance.Name = "upDistance";
			this.upDistance.KeyDown += new System.Windows.Forms.KeyEventHandler(this.upDistance_KeyDown);
			// 
			// txtDescription
			// 
			this.txtDescription.BackColor = System.Drawing.Color.White;
			this.txtDescription.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.table.SetColumnSpan(this.txtDescription, 3);
			resources.ApplyResources(this.txtDescription, "txtDescription");
			this.txtDescription.ForeColor = System.Drawing.Color.Black;
			this.txtDescription.Name = "txtDescription";
			this.table.SetRowSpan(this.txtDescription, 2);
			// 
			// lbSoundName
			// 
			resources.ApplyResources(this.lbSoundName, "lbSoundName");
			this.table.SetColumnSpan(this.lbSoundName, 2);
			this.lbSoundName.ForeColor = System.Drawing.Color.White;
			this.lbSoundName.Name = "lbSoundName";
			// 
			// btnAddSound
			// 
			this.btnAddSound.BackColor = System.Drawing.Color.WhiteSmoke;
			resources.ApplyResources(this.btnAddSound, "btnAddSound");
			this.btnAddSound.ForeColor = System.Drawing.Color.Black;
			this.btnAddSound.Name = "btnAddSound";
			this.btnAddSound.UseVisualStyleBackColor = false;
			this.btnAddSound.Click += new System.EventHandler(this.btnAddSound_Click);
			// 
			// btnRemoveSound
			// 
			this.btnRemoveSound.BackColor = System.Drawing.Color.WhiteSmoke;
			resources.ApplyResources(this.btnRemoveSound, "btnRemoveSound");
			this.btnRemoveSound.ForeColor = System.Drawing.Color.Black;
			this.btnRemoveSound.Name = "btnRemoveSound";
			this.btnRemoveSound.UseVisualStyleBackColor = false;
			this.btnRemoveSound.Click += new System.EventHandler(this.btnRemoveSound_Click);
			// 
			// btnFotoEdit
			// 
			this.btnFotoEdit.BackColor = System.Drawing.Color.WhiteSmoke;
			resources.ApplyResources(this.btnFotoEdit, "btnFotoEdit");
			this.btnFotoEdit.ForeColor = System.Drawing.Color.Black;
			this.btnFotoEdit.Name = "btnFotoEdit";
			this.btnFotoEdit.UseVisualStyleBackColor = false;
			this.btnFotoEdit.Click += new System.EventHandler(this.btnFotoEdit_Click);
			// 
			// btnFotoDelete
			// 
			this.btnFotoDelete.BackColor = System.Drawing.Color.WhiteSmoke;
			resources.ApplyResources(this.btnFotoDelete, "btnFotoDelete");
			this.btnFotoDelete.ForeColor = System.Drawing.Color.Black;
			this.btnFotoDelete.Name = "btnFotoDelete";
			this.btnFotoDelete.UseVisualStyleBackColor = false;
			this.btnFotoDelete.Click += new System.EventHandler(this.btnFotoDelete_Click);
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
			this.imgFoto.BackColor = System.Drawing.Color.Transparent;
			this.imgFoto.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.imgFoto, "imgFoto");
			this.imgFoto.Name = "imgFoto";
			this.imgFoto.Click += new System.EventHandler(this.imgFoto_Click);
			// 
			// btnDelete
			// 
			resources.ApplyResources(this.btnDelete, "btnDelete");
			this.btnDelete.BackColor = System.Drawing.Color.WhiteSmoke;
			this.btnDelete.ForeColor = System.Drawing.Color.Black;
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.UseVisualStyleBackColor = false;
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// btnClose
			// 
			resources.ApplyResources(this.btnClose, "btnClose");
			this.btnClose.BackColor = System.Drawing.Color.WhiteSmoke;
			this.btnClose.ForeColor = System.Drawing.Color.Black;
			this.btnClose.Name = "btnClose";
			this.btnClose.UseVisualStyleBackColor = false;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// btnSave
			// 
			resources.ApplyResources(this.btnSave, "btnSave");
			this.btnSave.BackColor = System.Drawing.Color.WhiteSmoke;
			this.btnSave.ForeColor = System.Drawing.Color.Black;
			this.btnSave.Name = "btnSave";
			this.btnSave.UseVisualStyleBackColor = false;
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// imgHelp
			// 
			resources.ApplyResources(this.imgHelp, "imgHelp");
			this.imgHelp.BackColor = System.Drawing.Color.Transparent;
			this.imgHelp.Name = "imgHelp";
			// 
			// lbHelp
			// 
			resources.ApplyResources(this.lbHelp, "lbHelp");
			this.lbHelp.BackColor = System.Drawing.Color.Transparent;
			this.lbHelp.ForeColor = System.Drawing.Color.White;
			this.lbHelp.Name = "lbHelp";
			// 
			// lbTitle
			// 
			resources.ApplyResources(this.lbTitle, "lbTitle");
			this.lbTitle.BackColor = System.Drawing.Color.Transparent;
			this.lbTitle.ForeColor = System.Drawing.Color.White;
			this.lbTitle.Name = "lbTitle";
			// 
			// tmrSoundCheck
			// 
			this.tmrSoundCheck.Enabled = true;
			this.tmrSoundCheck.Interval = 1000;
			this.tmrSoundCheck.Tick += new System.EventHandler(this.tmrSoundCheck_Tick);
			// 
			// frmInterestPoint
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.pnlTabBody);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmInterestPoint";
			this.pnlTabBody.ResumeLayout(false);
			this.pnlTabBody.PerformLayout();
			this.table.ResumeLayout(false);
			this.table.PerformLayout();
			this.pnlGender.ResumeLayout(false);
			this.pnlGender.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.upDistance)).EndInit();
			this.pnlFoto.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
