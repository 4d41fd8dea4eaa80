/*
 * Represents one networked training session as an item in a graphic region list. On construction
 * it looks up the training's track and fills five sort keys (training name, start date, route
 * length, route name and rider count); the Training setter refreshes them and repaints. Draw reads
 * trn and trackInfo to paint three rotated label bands, the training details, the track details
 * with flag and download state, a password check and a two-column grid of riders. Mouse enter and
 * leave toggle a hover flag and repaint only when it changes. The frame panels are static, so
 * every item shares them, and they are built on the first Draw.
 */
namespace SelraNia.UI.TrainingUI.Profile.NetTraining
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using SelraNia.UI.GraphicList;
	using SelraNia.UI.GraphicList.GraphicRegionList;
	using SelraNia.UI.User;
	using SelraNia.UI.Panels;
	using SelraNia.UI.Tracks.Local;
	using SelraNia.UI.Tracks.LocalDetail;
	using SelraNia.UI.Tracks.LocalDetail.GraphicBoxes;
	using NetSync;
	using System.Drawing.Drawing2D;
	using Data;
	using Data.Track;
	using Data.NetTraining.NetProfileRide;
	
	/// <summary>
	/// <c>netRideTrainingItem</c> class implements the item that have to be shown
	/// into the <c>netRidesTrainingList</c> graphic object.
	/// </summary>
	public class netRideTrainingItem : GraphicRegionListBackImageItem
	{
		/// <summary>
		/// The training being shown. The constructor reads trn.TrackID before anything else, so
		/// passing null throws a NullReferenceException.
		/// </summary>
		private NetProfileTraining	trn;
		/// <summary>
		/// Null when the track lookup finds no track for the training. In that case the route sort
		/// keys are not set and Draw shows the NoRoadInfo text.
		/// </summary>
		private TrackNetInfo		trackInfo;
		
		/// <summary>
		/// Hover state, kept by MouseEnter and MouseLeave. Draw takes its own focused parameter,
		/// which hides this field inside that method.
		/// </summary>
		private bool				focused;
		private	GraphicListSubItem	subTrnName;
		private GraphicListSubItem	subDate;
		private GraphicListSubItem	subRouteLen;
		private GraphicListSubItem	subRouteName;
		private GraphicListSubItem	subUsersCount;
		
		/// <summary>
		/// These frames are static and shared by every item, so a frame's PanelSize must be set
		/// right before each DrawImagePanel call.
		/// </summary>
		private static ImagePanelContent	trackFrame;
		private static	ImagePanelContent	boxLocal;
		private static 	ImagePanelContent	boxPass;
		
		/// <summary>
		/// <c>netRideTrainingItem</c> constructor has to initialize the trainning
		/// and track corresponding objects and the related sub-itmes used
		/// to sort the item inside its container object, a or graphic list.
		/// </summary>
		/// <param name="trn"> Training object that contains the current training data.</param>
		public netRideTrainingItem(NetProfileTraining trn)
		{
			trackInfo = SelraNia.Program.InternetTracks.GetTrackByID(trn.TrackID);
			
			this.trn = trn;
			BackgroundImage = UI.User.GraphicUserRegionList.Resource.BackgroundImage;
			
			subDate	= new GraphicListSubItem();
			// For start times of the same DateTimeKind, ToBinary rises with time, so negating it
			// makes an ascending sort list later sessions first.
			subDate.SortValue = trn.StartTime.ToBinary() * -1;
			
			subRouteLen	= new GraphicListSubItem();
			// When trackInfo is null, both route keys stay as a new sub-item holds them.
			if(trackInfo !=null)
				subRouteLen.SortValue = trackInfo.Lenght;
			
			subRouteName	= new GraphicListSubItem();
			if(trackInfo !=null)
				subRouteName.SortValue = trackInfo.Name;
			
			subTrnName	= new GraphicListSubItem();
			subTrnName.SortValue = trn.Name;
			
			subUsersCount	= new GraphicListSubItem();
			// Negated so an ascending sort puts busier sessions first: 5 riders gives -5, which
			// sorts before -2 for 2 riders.
			subUsersCount.SortValue = trn.Riders.Count * -1;
			
			Add(subTrnName);
			Add(subDate);
			Add(subRouteLen);
			Add(subRouteName);
			Add(subUsersCount);
		}
		
		/// <summary>
		/// Training property has to be used to access to the training object inside the item object.
		/// </summary>
		/// Be careful, whatever changes made inside de object wont be shown onto item graphic,
		/// until item repainting is happend (not by changes made inside object).
		public NetProfileTraining Training
		{
			get{
				return trn;}
			set{
				// A null value is ignored without error, and the current training stays in place.
				if(value == null)
					return;
				
				trn = value;
				trackInfo = SelraNia.Program.InternetTracks.GetTrackByID(trn.TrackID);
				subDate.SortValue = trn.StartTime.ToBinary() * -1;
				// If the new track is not found, trackInfo becomes null but the route keys keep
				// the values of the previous training.
				if(trackInfo !=null)
				{
					subRouteLen.SortValue = trackInfo.Lenght;
					subRouteName.SortValue = trackInfo.Name;
				}
				subTrnName.SortValue = trn.Name;
				subUsersCount.SortValue = trn.Riders.Count * -1;
				// Repaint makes the new data visible. Changes made inside the training object
				// itself do not trigger this.
				Repaint();
			}
		}
		
		public override void MouseEnter()
		{
			base.MouseEnter();
			
			// Repainting only when the state actually changes avoids redrawing on repeated enter
			// events.
			if(!focused)
			{
				focused = true;
				Repaint();
			}
		}
		public override void MouseLeave()
		{
			base.MouseLeave();
			
			if(focused)
			{
				focused = false;
				Repaint();
			}
		}
		/// <summary>
		/// This function is an instance function thats has to paint the item graphic element,
		/// be sure that trainning and track field are setted previously.
		/// </summary>
		/// <param name="e">Graphics objects to be drowned.</param>
		/// <param name="focused">If item is in focus.</param>
		public override void Draw(PaintEventArgs e, bool focused)
		{
			// The base class paints the item first, and everything below is drawn on top of it.
			base.Draw(e, focused);
			
			// boxLocal and boxPass use the same track-list images. Each one is built only once, on
			// the first Draw of any item.
			if(boxLocal == null)
			{
				boxLocal = new ImagePanelContent();
				boxLocal.ImageDown 					= UI.Tracks.Local.GraphicTracksList.Resource.down;
				boxLocal.ImageFill 					= UI.Tracks.Local.GraphicTracksList.Resource.fill;
				boxLocal.ImageLeft 					= UI.Tracks.Local.GraphicTracksList.Resource.left;
				boxLocal.ImageLeftDownCorner 		= UI.Tracks.Local.GraphicTracksList.Resource.leftDown;
				boxLocal.ImageLeftTopCorner 		= UI.Tracks.Local.GraphicTracksList.Resource.LeftTop;
				boxLocal.ImageRight 				= UI.Tracks.Local.GraphicTracksList.Resource.right;
				boxLocal.ImageRightDownCorner 		= UI.Tracks.Local.GraphicTracksList.Resource.rightDown;
				boxLocal.ImageRightTopCorner 		= UI.Tracks.Local.GraphicTracksList.Resource.RightTop;
				boxLocal.ImageTop 					= UI.Tracks.Local.GraphicTracksList.Resource.top;
			}
			
			if(boxPass == null)
			{
				boxPass = new ImagePanelContent();
				boxPass.ImageDown 						= UI.Tracks.Local.GraphicTracksList.Resource.down;
				boxPass.ImageFill 						= UI.Tracks.Local.GraphicTracksList.Resource.fill;
				boxPass.ImageLeft 						= UI.Tracks.Local.GraphicTracksList.Resource.left;
				boxPass.ImageLeftDownCorner 			= UI.Tracks.Local.GraphicTracksList.Resource.leftDown;
				boxPass.ImageLeftTopCorner 				= UI.Tracks.Local.GraphicTracksList.Resource.LeftTop;
				boxPass.ImageRight 						= UI.Tracks.Local.GraphicTracksList.Resource.right;
				boxPass.ImageRightDownCorner 			= UI.Tracks.Local.GraphicTracksList.Resource.rightDown;
				boxPass.ImageRightTopCorner 			= UI.Tracks.Local.GraphicTracksList.Resource.RightTop;
				boxPass.ImageTop 						= UI.Tracks.Local.GraphicTracksList.Resource.top;
			}
			
			if(trackFrame == null)
			{
				trackFrame = new ImagePanelContent();
				trackFrame.ImageDown 					= UI.User.GraphicUserRegionList.Resource.pnlFoto_ImageDown;
				trackFrame.ImageFill 					= UI.User.GraphicUserRegionList.Resource.pnlFoto_ImageFill;
				trackFrame.ImageLeft 					= UI.User.GraphicUserRegionList.Resource.pnlFoto_ImageLeft;
				trackFrame.ImageLeftDownCorner 			= UI.User.GraphicUserRegionList.Resource.pnlFoto_ImageLeftDownCorner;
				trackFrame.ImageLeftTopCorner 			= UI.User.GraphicUserRegionList.Resource.pnlFoto_ImageLeftTopCorner;
				trackFrame.ImageRight 					= UI.User.GraphicUserRegionList.Resource.pnlFoto_ImageRight;
				trackFrame.ImageRightDownCorner 		= UI.User.GraphicUserRegionList.Resource.pnlFoto_ImageRightDownCorner;
				trackFrame.ImageRightTopCorner 			= UI.User.GraphicUserRegionList.Resource.pnlFoto_ImageRightTopCorner;
				trackFrame.ImageTop 					= UI.User.GraphicUserRegionList.Resource.pnlFoto_ImageTop;
			}
			
			// Prepare graphic object to paint information (draw string).
			if(Selected)
				e.Graphics.FillRectangle(
					new SolidBrush(Color.FromArgb(50, Color.Green)),
					e.ClipRectangle);
			else if(focused)
				e.Graphics.FillRectangle(
					new SolidBrush(Color.FromArgb(50, Color.Red)),
					e.ClipRectangle);
			
			// Every FillRectangle below uses a 50-alpha brush, so this setting affects how those
			// translucent fills blend.
			e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
			
			Rectangle	rctType;
			// One band rectangle is reused for all three label strips. Its length is the item
			// height minus 8 and its thickness is 20 px, and it is drawn rotated.
			rctType = new Rectangle(0, 0, e.ClipRectangle.Height - 8, 20);
			
			// Rotate graphic to paint frame rotated on 90º degrees
			Matrix	mtr = new Matrix();
			// Rotating by -90 degrees maps (x, y) to (y, -x), and the translation then moves the
			// origin to the bottom-left corner. For a clip of (0,0,300,100), the band covers x
			// 2..22 and y 4..96, and its text reads from bottom to top.
			mtr.Rotate(-90,  MatrixOrder.Append);
			mtr.Translate(e.ClipRectangle.X + 2,
			              e.ClipRectangle.Y + e.ClipRectangle.Height - 4,
			              MatrixOrder.Append);
			// Setting Transform replaces the whole matrix. Each band resets it to identity
			// afterwards so the later layout uses plain coordinates.
			e.Graphics.Transform = mtr;
			
			e.Graphics.FillRectangle(
				new SolidBrush(Color.FromArgb(50, Color.Gray)),
				rctType);
			
			StringFormat	strFormat = new StringFormat();
			strFormat.Alignment			= StringAlignment.Center;
			strFormat.LineAlignment		= StringAlignment.Center;
			
			e.Graphics.DrawString(
				Resource.TypeTraining,
				new Font("Arial", 9, FontStyle.Bold),
				Brushes.White,
				new RectangleF(rctType.X, rctType.Y, rctType.Width, rctType.Height),
				strFormat);
			
			// Restore transformation.
			e.Graphics.Transform = new Matrix();
			
			// Calculate corresponding position into item's graphic object.
			Rectangle rctContent	= e.ClipRectangle;
			// Content starts right of the first band, at X + 20 + 8. For a 300x100 clip, rctLocal
			// spans 28..296 horizontally and 2..98 vertically.
			Rectangle rctLocal		= Rectangle.FromLTRB(
				rctContent.X + rctType.Height + 8,
				e.ClipRectangle.Top + 2,
				e.ClipRectangle.Right - 4,
				e.ClipRectangle.Bottom - 2);
			
			// Calculate rectangles for body
			Rectangle rctName		= Rectangle.FromLTRB(
				rctLocal.Left,
				rctLocal.Top,
				rctLocal.Left + rctLocal.Width / 3 - 4,
				rctLocal.Bottom);
			// The columns are laid out from rctName, which with that clip spans 28..113. The
			// detail column starts after a 20 px band gap plus 2 (x 135) and is 20 px narrower (65
			// wide). The users column repeats that step at x 222, starting 25 px lower and 29 px
			// shorter to leave a header strip.
			Rectangle rctDef 		= new Rectangle(
				rctName.Right + rctType.Height + 2,
				rctName.Top,
				rctName.Width - rctType.Height,
				rctName.Height);
			Rectangle rctUsers 		= new Rectangle(
				rctDef.Right + rctType.Height + 2,
				rctName.Top + 25,
				rctName.Width - rctType.Height,
				rctName.Height- 29);
			
			// Rotate graphic to paint the route frame.
			mtr = new Matrix();
			mtr.Rotate(-90,  MatrixOrder.Append);
			// The route band sits at rctName.Right (x 113..133 in the example), in the gap before
			// rctDef.
			mtr.Translate(rctName.Right,
			              e.ClipRectangle.Y + e.ClipRectangle.Height - 4,
			              MatrixOrder.Append);
			e.Graphics.Transform = mtr;
			
			e.Graphics.FillRectangle(
				new SolidBrush(Color.FromArgb(50, Color.Gray)),
				rctType);
			
			e.Graphics.DrawString(
				Resource.TypeRoute,
				new Font("Arial", 9, FontStyle.Bold),
				Brushes.White,
				new RectangleF(rctType.X, rctType.Y, rctType.Width, rctType.Height),
				strFormat);
			
			// Restore transformation.
			e.Graphics.Transform = new Matrix();
			
			// Rotate graphic to paint the users frame.
			mtr = new Matrix();
			mtr.Rotate(-90,  MatrixOrder.Append);
			// The users band sits at rctDef.Right, in the gap before rctUsers.
			mtr.Translate(rctDef.Right,
			              e.ClipRectangle.Y + e.ClipRectangle.Height - 4,
			              MatrixOrder.Append);
			e.Graphics.Transform = mtr;
			
			e.Graphics.FillRectangle(
				new SolidBrush(Color.FromArgb(50, Color.Gray)),
				rctType);
			
			e.Graphics.DrawString(
				Resource.TypeUsers,
				new Font("Arial", 9, FontStyle.Bold),
				Brushes.White,
				new RectangleF(rctType.X, rctType.Y, rctType.Width, rctType.Height),
				strFormat);
			
			// Restore transformation.
			e.Graphics.Transform = new Matrix();
			
			// Draw the fram
			boxLocal.PanelSize = rctUsers.Size;
			// The rider area frame is drawn before the rider names so the names appear over it.
			boxLocal.DrawImagePanel(new PaintEventArgs(e.Graphics, rctUsers));
			
			// Calculate same rectangles for generate specific data content as RouteInfo.
			RectangleF	rctTrnName = new RectangleF(
				rctName.Left + 2,
				rctName.Top + 2,
				rctName.Width,
				20);
			// This regular-weight font is also used for the track figures and the check boxes
			// further down.
			Font fntTrnName	= new Font("Arial", 9);
			
			// Set up same string formatters.
			StringFormat formatTrvEllipsis = new StringFormat();
			// Names stay on one line and are cut with an ellipsis instead of wrapping into the
			// lines below.
			formatTrvEllipsis.Trimming = StringTrimming.EllipsisCharacter;
			formatTrvEllipsis.FormatFlags = StringFormatFlags.NoWrap;
			
			// Calculate info rects.
			if(trackInfo != null)
			{
				Font fntTrackName	= new Font("Arial", 11.0f, FontStyle.Bold);
				
				// A 32x32 flag sits at the top-left of the detail column, and the track name and
				// figures are placed relative to it.
				Rectangle rctCountryFlag = new Rectangle(
					rctDef.Left + 2,
					rctDef.Top + 2,
					32,
					32);
				
				//Draw the country flag.
				Image	countryImage	= SelraNia.Program.Countries.GetCountryImage(trackInfo.CountryID);
				
				// When there is no flag image it is skipped, and the text keeps the same
				// positions.
				if(countryImage != null)
					e.Graphics.DrawImage(
						countryImage,
						rctCountryFlag,
						new Rectangle(0, 0, countryImage.Width, countryImage.Height),
						GraphicsUnit.Pixel);
				
				// Calculate tracks rectangles.
				RectangleF	rctTrackName = RectangleF.FromLTRB(
					rctCountryFlag.Right + 2,
					rctCountryFlag.Top + 7,
					rctDef.Right,
					rctCountryFlag.Top + 2 + 22);
				
				// The name box starts 2 px right of the flag and is 7 px lower than it, so the
				// text lines up with the flag's middle.
				e.Graphics.DrawString(
					trackInfo.Name,
					fntTrackName,
					Brushes.Gold,
					rctTrackName,
					formatTrvEllipsis);
				
				RectangleF	rctTrackLenght= new RectangleF(
					rctCountryFlag.X + 2,
					rctCountryFlag.Bottom + 6,
					rctDef.Width - 2,
					14);
				// The ascent line sits directly under the length line, 2 px apart, and each is 14
				// px high.
				RectangleF	rctTrackAscend= new RectangleF(
					rctTrackLenght.X,
					rctTrackLenght.Bottom + 2,
					rctDef.Width - 2,
					14);
				
				// The download-state box sits 15 px below the ascent line and is a little over
				// half the column wide.
				Rectangle rctDownloadState = new Rectangle(
					(int)rctTrackAscend.X,
					(int)rctTrackAscend.Bottom + 15,
					rctDef.Width / 2 + 5,
					22);
				
				// Frame around route content text.
				boxLocal.PanelSize = new Size(
					rctDownloadState.Width,
					rctDownloadState.Height);
				// boxLocal was last sized for rctUsers, so its PanelSize is reset just before this
				// call.
				boxLocal.DrawImagePanel(new PaintEventArgs(e.Graphics, rctDownloadState));
				
				// Draw track info as col/row text.
				if(SelraNia.Program.Units == ProgramDataUnits.Metric)
					e.Graphics.DrawString(
						string.Format(Resource.RouteDistance,
						              (((float)(((float)trackInfo.Lenght) / 1000.0f)).ToString("0.00 km"))),
						fntTrnName,
						Brushes.White,
						rctTrackLenght);
				else
					e.Graphics.DrawString(
						string.Format(Resource.RouteDistance,
						              ProgramDataUnit.ConvertLenghtUnit(((float)trackInfo.Lenght) / 1000.0f,
						                                                ProgramDataUnits.Metric,
						                                                ProgramDataUnits.English).ToString("0.00 mi")),
						fntTrnName,
						Brushes.White,
						rctTrackLenght);
				
				// Draw track info as col/row text.
				if(SelraNia.Program.Units == ProgramDataUnits.Metric)
					e.Graphics.DrawString(
						string.Format(Resource.RouteAscent,
						              (trackInfo.Ascent.ToString("0 m"))),
						fntTrnName,
						Brushes.White,
						rctTrackAscend);
				else
					e.Graphics.DrawString(
						string.Format(Resource.RouteAscent,
						              ProgramDataUnit.ConvertHeightUnit((float)trackInfo.Ascent,
						                                                     ProgramDataUnits.Metric,
						                                                     ProgramDataUnits.English).ToString("0 ft")),
						fntTrnName,
						Brushes.White,
						rctTrackAscend);
				
				// This area to the right of the state box is used only for the transfer progress
				// text.
				Rectangle rctDownloadCheck = new Rectangle(
					rctDownloadState.Right + 5,
					rctDownloadState.Top - 2,
					rctDef.Width / 2 - 18,
					rctDownloadState.Height + 4);
				NetTrackTransfareControl	transfare;
				
				// There are three cases. If the track is not in the local tracks, the box is
				// unchecked. If it is local and a transfer exists, the progress is shown and the
				// box stays unchecked. If it is local with no transfer, the box is checked.
				if(SelraNia.Program.LocalTracks.GetTrackByGID(trackInfo.GID) == null)
				{
					GraphicBoxCheck.DrawIntoGraphic(
						new PaintEventArgs(e.Graphics, rctDownloadState),
						false,
						Resource.CheckDownloaded,
						fntTrnName);
				}
				else
				{
					transfare = SelraNia.Program.NetTransfares.GetTrackTransfare(trackInfo);
					if(transfare != null)
					{
						// TransfareProgress is scaled by 100 before formatting, so a value of 0.42
						// is passed to DownloadStatus as 42.
						e.Graphics.DrawString(
							string.Format(Resource.DownloadStatus,
							              (transfare.TransfareProgress * 100.000)),
							fntTrnName,
							Brushes.White,
							rctDownloadCheck,
							strFormat);
						
						GraphicBoxCheck.DrawIntoGraphic(
							new PaintEventArgs(e.Graphics, rctDownloadState),
							false,
							Resource.CheckDownloaded,
							fntTrnName);
					}
					else
						GraphicBoxCheck.DrawIntoGraphic(
							new PaintEventArgs(e.Graphics, rctDownloadState),
							true,
							Resource.CheckDownloaded,
							fntTrnName);
				}
			}
			else
			{
				// Without track data, only this message is drawn, centred in the detail column.
				e.Graphics.DrawString(
					Resource.NoRoadInfo,
					new Font("Arial", 9, FontStyle.Bold),
					Brushes.White,
					new RectangleF(rctDef.Left, rctDef.Top, rctDef.Width, rctDef.Height),
					strFormat);
			}
			
			// fntTrvName is larger than fntTrnName and is used only for the training's own title.
			Font	fntTrvName			= new Font("Arial", 12, FontStyle.Bold);
			Font	fntTrvDef			= new Font("Arial", 9, FontStyle.Bold);
			
			// Drow train information.
			e.Graphics.DrawString(
				trn.Name,
				fntTrvName,
				Brushes.Gold,
				rctTrnName,
				formatTrvEllipsis);
			
			// The owner line is placed directly under the 20 px name box, indented by 5 px.
			e.Graphics.DrawString(
				string.Format("by {0}", trn.OwnerUserName),
				fntTrvDef,
				Brushes.Gray,
				new PointF(rctTrnName.X + 5, rctTrnName.Bottom));
			
			// Capacity goes 18 px below the name box to leave room for the owner line, and the
			// start line follows it.
			RectangleF	rctTrnMaxUsers = new RectangleF(
				rctTrnName.Left + 2,
				rctTrnName.Bottom + 18,
				rctName.Width - 5,
				14);
			RectangleF	rctTrnStart= new RectangleF(
				rctTrnName.Left + 2,
				rctTrnMaxUsers.Bottom + 2,
				rctName.Width - 5,
				14);
			
			e.Graphics.DrawString(
				string.Format(Resource.Capacity, trn.MaxUsersCount),
				fntTrnName,
				Brushes.White,
				rctTrnMaxUsers);
			
			// Fill start date.
			DateTime	dtStart = trn.StartTime.ToLocalTime();
			// The start time is converted to local time before being shown as a short date and
			// time.
			e.Graphics.DrawString(
				string.Format(Resource.StartDate,
				              dtStart.ToShortDateString() + " " + dtStart.ToShortTimeString()),
				fntTrnName,
				Brushes.White,
				rctTrnStart);
			
			// Fill users count.
			e.Graphics.DrawString(
				string.Format(Resource.UsersCount, trn.Riders.Count),
				new Font("Arial", 9, FontStyle.Bold),
				Brushes.White,
				rctUsers.Left + 5,
				e.ClipRectangle.Y + 4);
			
			// Fill password info.
			Rectangle rctPass = new Rectangle(
				rctUsers.Right - rctUsers.Width / 2,
				rctName.Top + 1,
				rctUsers.Width / 2 - 15,
				22);
			boxPass.PanelSize = rctPass.Size;
			boxPass.DrawImagePanel(new PaintEventArgs(e.Graphics, rctPass));
			
			// The box is checked when the training has a password.
			GraphicBoxCheck.DrawIntoGraphic(
				new PaintEventArgs(e.Graphics, rctPass),
				trn.HasPassword,
				Resource.CheckPassword,
				fntTrnName);
			
			// Display items.
			bool	columnLeft = true;
			// Row index for the rider grid. Each row is 20 px apart and each cell is 18 px high.
			int		frmLocalY = 0;
			
			Font	fntTrainner = new Font("Arial", 9);
			StringFormat	formatTrainner = new StringFormat();
			formatTrainner.LineAlignment	= StringAlignment.Center;
			formatTrainner.Alignment		= StringAlignment.Near;
			formatTrainner.Trimming			= StringTrimming.EllipsisCharacter;
			
			// Riders fill the left cell and then the right cell before moving to the next row.
			// With rctUsers 67 px high, rows 0 to 2 fit, and row 3 (offset 60..78) goes past the
			// bottom. The loop then stops, so no more than 6 riders are drawn.
			foreach(NetProfileTrainingRider train in trn.Riders)
			{
				int	x = rctUsers.Left;
				
				if(!columnLeft)
					x += rctUsers.Width / 2;
				
				Rectangle	rctFrmLoc = new Rectangle(x, rctUsers.Top + frmLocalY * 20, rctUsers.Width / 2, 18);
				
				if(rctFrmLoc.Bottom > rctUsers.Bottom)
					break;
				
				Image countryCode = SelraNia.Program.Countries.GetCountryImage(train.CountryCode);
				if(countryCode != null)
				{
					e.Graphics.DrawImage(
						countryCode,
						new Rectangle(rctFrmLoc.X + 2, rctFrmLoc.Y + 2, rctFrmLoc.Height - 2, rctFrmLoc.Height - 2),
						new Rectangle(0, 0, countryCode.Width, countryCode.Height),
						GraphicsUnit.Pixel);
					// x applies only to this rider and moves the name to the right of the flag.
					x += rctFrmLoc.Height + 2;
				}
				
				e.Graphics.DrawString(
					train.UserName,
					fntTrainner,
					Brushes.White,
					RectangleF.FromLTRB((float)x, (float)rctFrmLoc.Y, (float)rctFrmLoc.Right, (float)rctFrmLoc.Bottom),
					formatTrainner);
				
				// The row advances only after a right-column cell, so two riders share each row.
				if(!columnLeft)
					frmLocalY++;
				
				columnLeft = !columnLeft;
			}
		}
	}
}
