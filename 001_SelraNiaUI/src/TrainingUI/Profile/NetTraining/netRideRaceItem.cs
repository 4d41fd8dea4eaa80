/*
 * Draws one network race as a row of a graphic list and gives that row values to sort by. The
 * constructor and the Race setter look up the race's track and copy race and track values into
 * five sub-items, so the list can sort rows without drawing them. Draw rebuilds the whole picture
 * on each call from race and trackInfo. It lays out a race-details box, a route box and a riders
 * box, each with a caption rotated to run vertically, on frames built from static panels that
 * every item shares. MouseEnter and MouseLeave keep a hover flag and repaint only when that flag
 * changes.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using SelraNia.UI.GraphicList;
using Data.Track;
using SelraNia.UI.GraphicList.GraphicRegionList;
using System.Drawing.Imaging;
using Data;
using SelraNia.UI.Panels;
using SelraNia.UI.Tracks.LocalDetail.GraphicBoxes;
using NetSync;
using Data.NetTraining.NetProfileRide;

namespace SelraNia.UI.TrainingUI.Profile.NetTraining
{
	/// <summary>
	/// A list row for a single NetProfileRace, drawn over the shared user-list background image.
	/// </summary>
	public class netRideRaceItem:GraphicRegionListBackImageItem
	{
		/// <summary>
		/// Never null once the item is built: the constructor dereferences it and the setter
		/// ignores null.
		/// </summary>
		private NetProfileRace race;
		private GraphicListSubItem subTrnName;
		private GraphicListSubItem subDate;
		private GraphicListSubItem subRouteLen;
		private GraphicListSubItem subRouteName;
		/// <summary>
		/// Holds the rider count negated, so an ascending sort puts the busiest races first.
		/// </summary>
		private GraphicListSubItem subUsersCount;
		
		/// <summary>
		/// Null while the track ID is not in the internet track list; Draw looks it up again until
		/// it is found.
		/// </summary>
		private TrackNetInfo trackInfo;
		/// <summary>
		/// Set only by MouseEnter and MouseLeave. Draw reads its own focused parameter, which hides
		/// this field inside that method.
		/// </summary>
		private bool focused;

		/// <summary>
		/// Jednorázové zdroje.
		/// </summary>
		private static ImagePanelContent trackFrame;

		/// <summary>
		/// The race must not be null, because its fields are read straight away.
		/// </summary>
		public netRideRaceItem(NetProfileRace race)
		{
			this.race = race;
			
			BackgroundImage = UI.User.GraphicUserRegionList.Resource.BackgroundImage;

			trackInfo = Program.InternetTracks.GetTrackByID(race.TrackID);

			subDate = new GraphicListSubItem();
			// The sort key is the long that ToBinary returns, so this column sorts as a number.
			subDate.SortValue = race.StartTime.ToBinary();

			subRouteLen = new GraphicListSubItem();
			// If the track is unknown, the length and route-name sort values keep their defaults.
			if (trackInfo != null)
				subRouteLen.SortValue = trackInfo.Lenght;

			subRouteName = new GraphicListSubItem();
			if (trackInfo != null)
				subRouteName.SortValue = trackInfo.Name;

			subTrnName = new GraphicListSubItem();
			subTrnName.SortValue = race.Name;

			subUsersCount = new GraphicListSubItem();
			// Example: 5 riders give -5 and 2 riders give -2, so ascending order lists the 5-rider
			// race first.
			subUsersCount.SortValue = race.Riders.Count * -1;

			Add(subTrnName);
			Add(subDate);
			Add(subRouteLen);
			Add(subRouteName);
			Add(subUsersCount);
		}

		public NetProfileRace Race
		{
			get { return race; }
			// Setting null keeps the current race. If the new race's track is unknown, the length
			// and name sort values still hold the previous track's values, because only the
			// non-null branch updates them.
			set
			{
				if (value == null)
					return;

				race = value;

				trackInfo = Program.InternetTracks.GetTrackByID(race.TrackID);

				subDate.SortValue = race.StartTime.ToBinary();
				if (trackInfo != null)
				{
					subRouteLen.SortValue = trackInfo.Lenght;
					subRouteName.SortValue = trackInfo.Name;
				}

				subTrnName.SortValue = race.Name;

				subUsersCount.SortValue = race.Riders.Count * -1;

				Repaint();
			}
		}

		/// <summary>
		/// Repaints only on the change from not hovered to hovered, so repeated enter events cause
		/// no extra drawing.
		/// </summary>
		public override void MouseEnter()
		{
			base.MouseEnter();

			if (!focused)
			{
				focused = true;
				Repaint();
			}
		}

		/// <summary>
		/// Repaints only when the hover flag was set, the mirror of MouseEnter.
		/// </summary>
		public override void MouseLeave()
		{
			base.MouseLeave();

			if (focused)
			{
				focused = false;
				Repaint();
			}
		}
		
		//Panely s popisky.
		private static ImagePanelContent boxLocal;
		/// <summary>
		/// Static like trackFrame, so all rows share these frames. boxLocal and boxPass are resized
		/// before every use because each draw sets a different PanelSize.
		/// </summary>
		private static ImagePanelContent boxStatus;
		private static ImagePanelContent boxPass;
		
		/// <summary>
		/// Uses e.ClipRectangle as the item's bounds and positions every box from it. The graphics
		/// transform is changed several times and must be reset before any unrotated drawing.
		/// </summary>
		public override void Draw(PaintEventArgs e, bool focused)
		{
			base.Draw(e, focused);

			#region Panely s obrázky

			// Each static frame is created on the first Draw that finds it null, then reused by
			// every row.
			if (boxLocal == null)
			{
				boxLocal = new ImagePanelContent();
				boxLocal.ImageDown = UI.Tracks.Local.GraphicTracksList.Resource.down;
				boxLocal.ImageFill = UI.Tracks.Local.GraphicTracksList.Resource.fill;
				boxLocal.ImageLeft = UI.Tracks.Local.GraphicTracksList.Resource.left;
				boxLocal.ImageLeftDownCorner = UI.Tracks.Local.GraphicTracksList.Resource.leftDown;
				boxLocal.ImageLeftTopCorner = UI.Tracks.Local.GraphicTracksList.Resource.LeftTop;
				boxLocal.ImageRight = UI.Tracks.Local.GraphicTracksList.Resource.right;
				boxLocal.ImageRightDownCorner = UI.Tracks.Local.GraphicTracksList.Resource.rightDown;
				boxLocal.ImageRightTopCorner = UI.Tracks.Local.GraphicTracksList.Resource.RightTop;
				boxLocal.ImageTop = UI.Tracks.Local.GraphicTracksList.Resource.top;
			}

			if (boxStatus == null)
			{
				boxStatus = new ImagePanelContent();
				boxStatus.ImageDown = UI.Tracks.Local.GraphicTracksList.Resource.down;
				boxStatus.ImageFill = UI.Tracks.Local.GraphicTracksList.Resource.fill;
				boxStatus.ImageLeft = UI.Tracks.Local.GraphicTracksList.Resource.left;
				boxStatus.ImageLeftDownCorner = UI.Tracks.Local.GraphicTracksList.Resource.leftDown;
				boxStatus.ImageLeftTopCorner = UI.Tracks.Local.GraphicTracksList.Resource.LeftTop;
				boxStatus.ImageRight = UI.Tracks.Local.GraphicTracksList.Resource.right;
				boxStatus.ImageRightDownCorner = UI.Tracks.Local.GraphicTracksList.Resource.rightDown;
				boxStatus.ImageRightTopCorner = UI.Tracks.Local.GraphicTracksList.Resource.RightTop;
				boxStatus.ImageTop = UI.Tracks.Local.GraphicTracksList.Resource.top;
			}

			if (boxPass == null)
			{
				boxPass = new ImagePanelContent();
				boxPass.ImageDown = UI.Tracks.Local.GraphicTracksList.Resource.down;
				boxPass.ImageFill = UI.Tracks.Local.GraphicTracksList.Resource.fill;
				boxPass.ImageLeft = UI.Tracks.Local.GraphicTracksList.Resource.left;
				boxPass.ImageLeftDownCorner = UI.Tracks.Local.GraphicTracksList.Resource.leftDown;
				boxPass.ImageLeftTopCorner = UI.Tracks.Local.GraphicTracksList.Resource.LeftTop;
				boxPass.ImageRight = UI.Tracks.Local.GraphicTracksList.Resource.right;
				boxPass.ImageRightDownCorner = UI.Tracks.Local.GraphicTracksList.Resource.rightDown;
				boxPass.ImageRightTopCorner = UI.Tracks.Local.GraphicTracksList.Resource.RightTop;
				boxPass.ImageTop = UI.Tracks.Local.GraphicTracksList.Resource.top;
			}

			if (trackFrame == null)
			{
				trackFrame = new ImagePanelContent();
				trackFrame.ImageDown = UI.User.GraphicUserRegionList.Resource.pnlFoto_ImageDown;
				trackFrame.ImageFill = UI.User.GraphicUserRegionList.Resource.pnlFoto_ImageFill;
				trackFrame.ImageLeft = UI.User.GraphicUserRegionList.Resource.pnlFoto_ImageLeft;
				trackFrame.ImageLeftDownCorner = UI.User.GraphicUserRegionList.Resource.pnlFoto_ImageLeftDownCorner;
				trackFrame.ImageLeftTopCorner = UI.User.GraphicUserRegionList.Resource.pnlFoto_ImageLeftTopCorner;
				trackFrame.ImageRight = UI.User.GraphicUserRegionList.Resource.pnlFoto_ImageRight;
				trackFrame.ImageRightDownCorner = UI.User.GraphicUserRegionList.Resource.pnlFoto_ImageRightDownCorner;
				trackFrame.ImageRightTopCorner = UI.User.GraphicUserRegionList.Resource.pnlFoto_ImageRightTopCorner;
				trackFrame.ImageTop = UI.User.GraphicUserRegionList.Resource.pnlFoto_ImageTop;
			}

			#endregion

			// Selection wins over hover. Here focused is the method parameter, not the field.
			if (Selected)
			{
				e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(50, Color.Green)), e.ClipRectangle);
			}
			else if (focused)
			{
				e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(50, Color.Red)), e.ClipRectangle);
			}

			e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;

			#region 1. Obdelnik
			// Example with a height of 100: after the -90 rotation and the translate, this 92 by
			// 20 rectangle becomes a vertical strip. It spans x from X+2 to X+22 and y from Y+4 to
			// Y+96, and its text reads bottom to top.
			Rectangle boxTitle = new Rectangle(0, 0, e.ClipRectangle.Height - 8, 20);
			Matrix m = new Matrix();
			m.Rotate(-90, MatrixOrder.Append);
			m.Translate(e.ClipRectangle.X + 2, e.ClipRectangle.Y + e.ClipRectangle.Height - 4, MatrixOrder.Append);
			e.Graphics.Transform = m;
			e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(50, Color.Gray)), boxTitle);
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;
			format.LineAlignment = StringAlignment.Center;
			e.Graphics.DrawString(Resource.TypeRace, new Font("Arial", 9, FontStyle.Bold), Brushes.White, boxTitle, format);

			#endregion

			// An identity matrix undoes the rotation. Without it the following boxes would be
			// drawn rotated.
			e.Graphics.Transform = new Matrix();

			#region 2. Obdelnik
			// The content starts past the 20-pixel caption strip plus an 8-pixel gap. The details
			// box takes a third of the width. Example: content 300 wide gives details 96 wide, and
			// the route and riders boxes 76 wide each, since each loses 20 to its own caption. The
			// riders box starts 25 lower to leave room for the count line and the password check
			// above it.
			Rectangle boxContent2 = Rectangle.FromLTRB(e.ClipRectangle.X + boxTitle.Height + 8, e.ClipRectangle.Top + 2, e.ClipRectangle.Right - 4, e.ClipRectangle.Bottom - 2);
			Rectangle boxPassengers = Rectangle.FromLTRB(boxContent2.Left, boxContent2.Top, boxContent2.Left + boxContent2.Width / 3 - 4, boxContent2.Bottom);
			Rectangle boxRoute = new Rectangle(boxPassengers.Right + boxTitle.Height + 2, boxPassengers.Top, boxPassengers.Width - boxTitle.Height, boxPassengers.Height);
			Rectangle boxUsers = new Rectangle(boxRoute.Right + boxTitle.Height + 2, boxPassengers.Top + 25, boxPassengers.Width - boxTitle.Height, boxPassengers.Height - 29);

			#region Popisky boxů

			// This caption's strip fills x from boxPassengers.Right to Right+20. The route box
			// starts 2 pixels after it.
			m = new Matrix();
			m.Rotate(-90, MatrixOrder.Append);
			m.Translate(boxPassengers.Right, e.ClipRectangle.Y + e.ClipRectangle.Height - 4, MatrixOrder.Append);
			e.Graphics.Transform = m;
			e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(50, Color.Gray)), boxTitle);
			e.Graphics.DrawString(Resource.TypeRoute, new Font("Arial", 9, FontStyle.Bold), Brushes.White, boxTitle, format);
			e.Graphics.Transform = new Matrix();

			m = new Matrix();
			m.Rotate(-90, MatrixOrder.Append);
			m.Translate(boxRoute.Right, e.ClipRectangle.Y + e.ClipRectangle.Height - 4, MatrixOrder.Append);
			e.Graphics.Transform = m;
			e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(50, Color.Gray)), boxTitle);
			e.Graphics.DrawString(Resource.TypeUsers, new Font("Arial", 9, FontStyle.Bold), Brushes.White, boxTitle, format);
			e.Graphics.Transform = new Matrix();

			// Draws the frame behind the rider list.
			boxLocal.PanelSize = boxUsers.Size;
			boxLocal.DrawImagePanel(new PaintEventArgs(e.Graphics, boxUsers));

			#endregion

			// Vnitřek boxu

			RectangleF textPos = new RectangleF(boxPassengers.Left + 2, boxPassengers.Top + 2, boxPassengers.Width, 20);
			Font textFont = new Font("Arial", 9);

			StringFormat sf = new StringFormat();
			sf.Trimming = StringTrimming.EllipsisCharacter;
			sf.FormatFlags = StringFormatFlags.NoWrap;

			// Retries the lookup in case the track list has been filled since construction. A
			// match is cached in the field.
			if (trackInfo == null)
				trackInfo = Program.InternetTracks.GetTrackByID(race.TrackID);

			if (trackInfo != null)
			{
				#region Trasa je v databázi zmámiá

				Font trackFont = new Font("Arial", 11, FontStyle.Bold);

				//Vlaječka a jméno trasy
				Rectangle iconBox = new Rectangle(boxRoute.Left + 2, boxRoute.Top + 2, 32, 32);
				Image iconImg = Program.Countries.GetCountryImage(trackInfo.CountryID);
				if (iconImg != null)
					e.Graphics.DrawImage(iconImg, iconBox, new Rectangle(0, 0, iconImg.Width, iconImg.Height), GraphicsUnit.Pixel);

				RectangleF trackPos = RectangleF.FromLTRB(iconBox.Right + 2, iconBox.Top + 7, boxRoute.Right, iconBox.Top + 2 + 22);
				e.Graphics.DrawString(trackInfo.Name, trackFont, Brushes.Gold, trackPos, sf);

				//Délka a převýšení

				RectangleF trackProp1 = new RectangleF(iconBox.X + 2, iconBox.Bottom + 6, boxRoute.Width - 2, 14);
				RectangleF trackProp2 = new RectangleF(trackProp1.X, trackProp1.Bottom + 2, boxRoute.Width - 2, 14);

				//Obrázek stavu stáhnutí

				Rectangle okBox = new Rectangle((int)trackProp2.X, (int)trackProp2.Bottom + 15, boxRoute.Width / 2 + 5, 22);
				boxLocal.PanelSize = new Size(okBox.Width, okBox.Height);
				boxLocal.DrawImagePanel(new PaintEventArgs(e.Graphics, okBox));

				// Length is divided by 1000 before formatting: 12345 becomes "12.35 km". In
				// English units that kilometre value is converted before "mi" is appended. Ascent
				// is formatted as whole metres or feet in the same way.
				if (Program.Units == ProgramDataUnits.Metric)
					e.Graphics.DrawString(string.Format(Resource.RouteDistance, ((float)(trackInfo.Lenght) / 1000).ToString("0.00 km")), textFont, Brushes.White, trackProp1);
				else
					e.Graphics.DrawString(string.Format(Resource.RouteDistance, ProgramDataUnit.ConvertLenghtUnit((float)(trackInfo.Lenght) / 1000, ProgramDataUnits.Metric, ProgramDataUnits.English).ToString("0.00 mi")), textFont, Brushes.White, trackProp1);
				if (Program.Units == ProgramDataUnits.Metric)
					e.Graphics.DrawString(string.Format(Resource.RouteAscent, trackInfo.Ascent.ToString("0 m")), textFont, Brushes.White, trackProp2);
				else
					e.Graphics.DrawString(string.Format(Resource.RouteAscent, ProgramDataUnit.ConvertHeightUnit((float)(trackInfo.Ascent), ProgramDataUnits.Metric, ProgramDataUnits.English).ToString("0 ft")), textFont, Brushes.White, trackProp2);

				// Space to the right of the check box, used only for the download progress text.
				Rectangle trackLoadedTmp1 = new Rectangle(okBox.Right + 5, okBox.Top - 2, boxRoute.Width / 2 - 18, okBox.Height + 4);

				// The check box is unchecked while the track has no local copy or while a transfer
				// is still running. It is checked only when a local copy exists and no transfer is
				// listed for it.
				if (Program.LocalTracks.GetTrackByGID(trackInfo.GID) == null)
				{
					//Soubor ke stažení nemáme.

					GraphicBoxCheck.DrawIntoGraphic(new PaintEventArgs(e.Graphics, okBox), false, Resource.CheckDownloaded, textFont);
				}
				else
				{
					NetTrackTransfareControl transfare = Program.NetTransfares.GetTrackTransfare(trackInfo);
					if (transfare != null)
					{
						//Soubor prave stahujeme
						e.Graphics.DrawString(string.Format(Resource.DownloadStatus, transfare.TransfareProgress * 100), textFont, Brushes.White, trackLoadedTmp1, format);
						GraphicBoxCheck.DrawIntoGraphic(new PaintEventArgs(e.Graphics, okBox), false, Resource.CheckDownloaded, textFont);
					}
					else
					{
						//Soubor máme, je OK
						GraphicBoxCheck.DrawIntoGraphic(new PaintEventArgs(e.Graphics, okBox), true, Resource.CheckDownloaded, textFont);
					}
				}

				#endregion
			}
			else
			{
				//Trasu nemáme, není v databázi
				e.Graphics.DrawString(Resource.NoRoadInfo, new Font("Arial", 9, FontStyle.Bold), Brushes.White, new RectangleF(boxRoute.Left, boxRoute.Top, boxRoute.Width, boxRoute.Height), format);
			}

			#endregion

			#region 3. Obdelnik

			//Vnitřek boxu

			Font titleFont = new Font("Arial", 12, FontStyle.Bold);
			// The details box shows the race name, its owner, capacity, start time, device filter,
			// any registration limit, and a status panel.
			Font contentFont = new Font("Arial", 9, FontStyle.Bold);

			e.Graphics.DrawString(race.Name, titleFont, Brushes.Gold, textPos, sf);
			e.Graphics.DrawString(string.Format("by {0}", race.OwnerUserName), contentFont, Brushes.Gray, new PointF(textPos.X + 5, textPos.Bottom));

			RectangleF etappCount = new RectangleF(textPos.Left + 2, textPos.Bottom + 18, boxPassengers.Width - 5, 14);
			RectangleF race_start = new RectangleF(textPos.Left + 2, etappCount.Bottom + 2, boxPassengers.Width - 5, 14);
			RectangleF devices = new RectangleF(textPos.Left + 2, race_start.Bottom + 20, 65, 14);
			RectangleF devices2 = new RectangleF(devices.Right, race_start.Bottom + 20, 100, 14);

			// okBox2 is never drawn. It only anchors the registration and status boxes next to it.
			Rectangle okBox2 = new Rectangle((int)textPos.Left + 2, (int)race_start.Bottom + 15, boxPassengers.Width / 2 - 5, 22);

			e.Graphics.DrawString(string.Format(Resource.Capacity, race.MaxUsersCount), textFont, Brushes.White, etappCount);
			// StartTime is converted to local time for display only.
			DateTime time = race.StartTime.ToLocalTime();
			Font titleFont2 = new Font("Arial", 10, FontStyle.Bold);
			e.Graphics.DrawString(time.ToShortDateString() + " " + time.ToShortTimeString(), titleFont2, Brushes.White, race_start);

			// A filter of 7, all of bits 1, 2 and 4 set, is shown as "all trainers". Any other
			// value draws an icon for each of bits 2 and 4 that is clear. Bit 1 is not checked
			// here.
			if (race.DeviceFilter == 7)
			{
				StringFormat formatTmp1 = new StringFormat();
				formatTmp1.Alignment = StringAlignment.Near;
				formatTmp1.LineAlignment = StringAlignment.Center;
				e.Graphics.DrawString(Resource.Trainers, textFont, Brushes.Gold, devices, formatTmp1);
				formatTmp1.Alignment = StringAlignment.Near;
				e.Graphics.DrawString(Resource.TrainersAll, titleFont2, Brushes.White, devices2, formatTmp1);
			}
			else
			{
				//Konkretni kategorie
				StringFormat formatTmp1 = new StringFormat();
				formatTmp1.Alignment = StringAlignment.Near;
				formatTmp1.LineAlignment = StringAlignment.Center;
				e.Graphics.DrawString(Resource.Trainers, textFont, Brushes.Gold, devices, formatTmp1);

				// Despite its name, this records whether the first icon slot is taken, so the
				// second icon knows where to go.
				bool powerMeter = false;

				if ((race.DeviceFilter & 2) == 0)
				{
					//Nemá výkonovému snímači
					powerMeter = true;
					Rectangle buttonBoxTmp2 = new Rectangle((int)devices2.Left, (int)devices2.Top - 2, 20, 20);
					e.Graphics.DrawImage(Resource.no_powermeter32, buttonBoxTmp2, new Rectangle(0, 0, Resource.no_powermeter32.Width, Resource.no_powermeter32.Height), GraphicsUnit.Pixel);
				}

				// Example: a filter of 1 clears both bits, so the icons sit at devices2.Left and
				// Left+23. A filter of 3 clears only bit 4, so its icon moves to Left.
				if ((race.DeviceFilter & 4) == 0)
				{
					//Nemá brzdu
					Rectangle buttonBoxTmp1 = new Rectangle(((int)devices2.Left) + 20 + 3, (int)devices2.Top - 2, 20, 20);
					if (!powerMeter)
						buttonBoxTmp1 = new Rectangle((int)devices2.Left, (int)devices2.Top - 2, 20, 20);
					e.Graphics.DrawImage(Resource.no_speedtopower32, buttonBoxTmp1, new Rectangle(0, 0, Resource.no_speedtopower32.Width, Resource.no_speedtopower32.Height), GraphicsUnit.Pixel);
				}
			}

			//Registrace do závodů

			if (race.RegistrationEndEnabled && (race.Status < NetProfileRaceStatus.Finished))
			{
				Rectangle rectRegLimited = new Rectangle(okBox2.Right + 6, (int)race_start.Top + 6, boxPassengers.Right - okBox2.Right, okBox2.Bottom - (int)race_start.Top);
				// Centres a 20-pixel icon vertically in the registration area. The text starts 23
				// pixels to its right.
				Rectangle rectRegLimitedImg = new Rectangle(rectRegLimited.Left, rectRegLimited.Top + (rectRegLimited.Height - 20) / 2, 20, 20);
				RectangleF rectRegLimitedText = new RectangleF(rectRegLimited.Left + 23, rectRegLimited.Top, rectRegLimited.Width - 23, rectRegLimited.Height);

				StringFormat formatTmp1 = new StringFormat();
				formatTmp1.Alignment = StringAlignment.Near;
				formatTmp1.LineAlignment = StringAlignment.Center;

				e.Graphics.DrawImage(Resource.RegistrationLimitedImg, rectRegLimitedImg, new Rectangle(new Point(0, 0), Resource.RegistrationLimitedImg.Size), GraphicsUnit.Pixel);

				if (DateTime.UtcNow < race.RegistrationEnd)
					e.Graphics.DrawString(string.Format(Resource.RegEndDateAndTime, race.RegistrationEnd.ToLocalTime().ToShortDateString() + " " + race.RegistrationEnd.ToLocalTime().ToShortTimeString()), textFont, Brushes.White, rectRegLimitedText, formatTmp1);
				else
					e.Graphics.DrawString(string.Format(Resource.RegEndFinished, race.RegistrationEnd.ToLocalTime()), new Font("Arial", 10, FontStyle.Bold), Brushes.Red, rectRegLimitedText, formatTmp1);
			}

			// Despite the name, this box holds the race status text. It sits right of okBox2,
			// between the owner line and the start time.
			Rectangle passwordBox = new Rectangle(okBox2.Right, (int)textPos.Bottom + 15, boxPassengers.Right - okBox2.Right - 5, (int)race_start.Top - (int)textPos.Top - 25);

			#endregion

			// Inset 3 pixels so the status tint stays inside the frame border.
			Rectangle boxStatusInside = Rectangle.FromLTRB(passwordBox.Left + 3, passwordBox.Top + 3, passwordBox.Right - 3, passwordBox.Bottom - 3);

			boxPass.PanelSize = passwordBox.Size;
			boxPass.DrawImagePanel(new PaintEventArgs(e.Graphics, passwordBox));

			string strStatus2 = null;

			StringFormat format2 = new StringFormat();
			format2.Alignment = StringAlignment.Center;
			format2.LineAlignment = StringAlignment.Center;

			// Each status gets a light tint and a label. Any other value leaves the box untinted
			// and strStatus2 null.
			switch (race.Status)
			{
				case NetProfileRaceStatus.Finished:
					e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(30, Color.Gray)), boxStatusInside);
					strStatus2 = Resource.RaceStatusFinished;
					break;

				case NetProfileRaceStatus.Entering:
					e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(30, Color.Green)), boxStatusInside);
					strStatus2 = Resource.RaceStatusReg;
					break;

				case NetProfileRaceStatus.Running:
					e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(30, Color.Orange)), boxStatusInside);
					strStatus2 = Resource.RaceStatusRunning;
					break;

				case NetProfileRaceStatus.Planned:
					e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(30, Color.Orange)), boxStatusInside);
					strStatus2 = Resource.RaceStatusWaitStart;
					break;
			}

			e.Graphics.DrawString(strStatus2, new Font("Arial", 12, FontStyle.Bold), Brushes.White, RectangleF.FromLTRB(passwordBox.Left, passwordBox.Top, passwordBox.Right, passwordBox.Bottom), format2);

			// The rider count is drawn at the top of the item, above the riders box, which starts
			// 25 pixels lower.
			e.Graphics.DrawString(string.Format(Resource.UsersCount, race.Riders.Count), contentFont, Brushes.White, boxUsers.Left + 5, e.ClipRectangle.Y + 4);

			// Right half of the riders box, at the top. boxPass is resized again here after
			// framing the status box.
			Rectangle okBox3 = new Rectangle(boxUsers.Right - boxUsers.Width / 2, boxPassengers.Top + 1, boxUsers.Width / 2 - 15, 22);

			boxPass.PanelSize = okBox3.Size;
			boxPass.DrawImagePanel(new PaintEventArgs(e.Graphics, okBox3));

			GraphicBoxCheck.DrawIntoGraphic(new PaintEventArgs(e.Graphics, okBox3), race.HasPassword, Resource.CheckPassword, textFont);

			#region Uživatelé se zastávkou

			// The step between rows. Each row is only 18 high, which leaves a 2-pixel gap.
			const int itemWidth = 20;
			Font notFoundFont = new Font("Arial", 9);
			
			// True for the left column. Riders fill two columns in turn: rider 0 goes left in row
			// 0, rider 1 right in row 0, and rider 2 left in row 1.
			bool right = true;
			StringFormat format1 = new StringFormat();
			format1.LineAlignment = StringAlignment.Center;
			format1.Alignment = StringAlignment.Near;
			format1.Trimming = StringTrimming.EllipsisCharacter;
			
			int index = 0;
			foreach (NetProfileRaceRider user in race.Riders)
			{
				//Řádek uživatele

				int x = boxUsers.Left;
				if (!right)
					x += boxUsers.Width / 2;

				Rectangle itemRect = new Rectangle(x, boxUsers.Top + index * itemWidth, boxUsers.Width / 2, 18);
				// Stops at the first rider whose row would pass the bottom of the box. Riders
				// after that one are not drawn.
				if (itemRect.Bottom > boxUsers.Bottom)
					break;

				//Vlaječka

				Image flagIcon = Program.Countries.GetCountryImage(user.CountryCode);
				if (flagIcon != null)
				{
					e.Graphics.DrawImage(flagIcon, new Rectangle(itemRect.X + 2, itemRect.Y + 2, itemRect.Height - 2, itemRect.Height - 2), new Rectangle(0, 0, flagIcon.Width, flagIcon.Height), GraphicsUnit.Pixel);
					// Shifts the name to start after the square flag. Without a flag, the name
					// starts at the column's left edge.
					x += itemRect.Height + 2;
				}
				
				e.Graphics.DrawString(user.UserName, notFoundFont, Brushes.White, RectangleF.FromLTRB(x, itemRect.Y, itemRect.Right, itemRect.Bottom), format1);
				
				//Příští řádek

				if (!right)
					index++;
				right = !right;
			}
			#endregion
		}
	}
}
