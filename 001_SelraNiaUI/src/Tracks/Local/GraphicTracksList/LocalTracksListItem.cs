/*
 * Draws one row of a graphic track list for a single Track and supplies the values the list sorts
 * that row by. The constructor fills five sort sub-items through track_onChange, subscribes that
 * method to the track's onChange event, and builds the static panel skins shared by every
 * instance. Each Draw call asks the NetTransfareManager for the track's current transfer and moves
 * the repaint handlers onto it when it differs. It then lays out the photo frame, flag, name,
 * rating, grade, video and profile boxes from the clip rectangle, showing either a transfer
 * progress overlay or the video snapshot. Draw stores the clip rectangle in lastRect, which
 * MouseMove uses to decide whether to show hover texts for the status icon and the video icon;
 * MouseLeave hides both.
 */
using System;
using Data;
using Data.Track;
using SelraNia.UI.GraphicList;
using System.Drawing.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using SelraNia.UI.Panels;
using SelraNia.UI.GraphicList.GraphicRegionList;
using SelraNia.UI.User.GraphicUserRegionList;
using NetSync;
using SelraNia.UI.Tracks.Internet.Find;


namespace SelraNia.UI.Tracks.Local.GraphicTracksList
{
    /// <summary>
    /// Položka obsahující grafické informace o trati  - v seznamu lokálních tratí
    /// </summary>
    public class LocalTracksListItem : GraphicRegionListBackImageItem
    {
        /// <summary>
        /// Pozadí okénka s ratingem
        /// </summary>
        private static ImagePanelContent rateContent;
        /// <summary>
        /// Pozadí okénka s foto-rámečkem
        /// </summary>
        private static ImagePanelContent photoFrame;
        /// <summary>
        /// Pozadí ergo boxu
        /// </summary>
        private static ImagePanelContent boxErgo;
        /// <summary>
        /// Pozadí GPS boxu
        /// </summary>
        private static ImagePanelContent boxGPS;
        /// <summary>
        /// Pozadí Video boxu
        /// </summary>
        private static ImagePanelContent boxVideo;
        /// <summary>
        /// Pozadí boxem s různymi nutnyími ukazateli
        /// </summary>
        private static ImagePanelContent boxWarn;


        /// <summary>
        /// Image to displayed  as track video snapshot
        /// </summary>
        private Image VideoImage;
        /// <summary>
        /// Kešováni obrázku s profilem
        /// </summary>
        private Bitmap btmpProfile;


        /// <summary>
        /// Track represented by this item
        /// </summary>
        private Track track;
        /// <summary>
        /// Handler for track on change
        /// </summary>
        private TrackEvent changeHandler;
        /// <summary>
        /// Transfare manager to track transfares
        /// </summary>
        private NetTransfareManager manager;
        /// <summary>
        /// Transfare handler to handle GUI paint changes 
        /// </summary>
        private NetTrackTransfareControl trans;

        /// <summary>
        /// Delegates created once in the constructor and reused both when subscribing to and
        /// unsubscribing from the transfer controller in Draw; each one only calls Repaint.
        /// </summary>
        NetTrackTransfareControlAction handlerTransFinish, handlerTransFailed, handlerTransSegment;

        /// <summary>
        /// Display help text for the warning icon
        /// </summary>
        private bool displayWarnText;
        /// <summary>
        /// Display help text for the video icon
        /// </summary>
        private bool displayBrokenText;

        /// <summary>
        /// Returns the transfer controller picked up by the most recent Draw, so it stays null
        /// until the item has been drawn once and reflects the manager only as of the last paint.
        /// </summary>
        public NetTrackTransfareControl Transfare
        {
            get { return trans; }
        }

        /// <summary>
        /// Release event handlers
        /// </summary>
        public void Dispose()
        {
            // Only the track's onChange subscription is released. Clearing changeHandler also
            // makes later track_onChange calls skip Repaint, and makes UpdateTrack switch to a new
            // track without subscribing to it.
            if (changeHandler != null)
            {
                track.onChange -= changeHandler;
                changeHandler = null;
            }
           
 
        }

        /// <summary>
        /// Last rendering rectangle of this item
        /// </summary>
        Rectangle lastRect = Rectangle.Empty;

        /// <summary>
        /// Sort by distance of the track
        /// </summary>
        GraphicListSubItem itmDest = new GraphicListSubItem();
        /// <summary>
        /// Sort by track name
        /// </summary>
        GraphicListSubItem itmName = new GraphicListSubItem();
        /// <summary>
        /// Sort by track rating
        /// </summary>
        GraphicListSubItem itmRating = new GraphicListSubItem();
        /// <summary>
        /// Sort track by ascent
        /// </summary>
        GraphicListSubItem itmAscent = new GraphicListSubItem();
        /// <summary>
        /// Sort track by country
        /// </summary>
        GraphicListSubItem itmCountry = new GraphicListSubItem();

        /// <summary>
        /// Create new instance of track list item
        /// </summary>
        /// <param name="t">Track to represent by this item</param>
        public LocalTracksListItem(Track t,NetTransfareManager transMan)
        {
           // Runs before changeHandler and track are assigned, so this first call sets the sort
           // values and calls CallChange but skips Repaint; it reads only the parameter t, not the
           // track field.
           track_onChange(t);

           // Kept in fields so Draw can attach and later detach the same delegate instances
           // whenever the manager returns a different transfer controller.
           handlerTransFinish = new NetTrackTransfareControlAction(trans_OnTransfareFinish);
           handlerTransFailed = new NetTrackTransfareControlAction(trans_OnTransfareFailed);
           handlerTransSegment = new NetTrackTransfareControlAction(trans_OnSegmentTransfered);
           manager = transMan;

            // Subscribing through the stored changeHandler lets Dispose and UpdateTrack remove
            // exactly this delegate; from here on every change of the track refreshes the sort
            // values and repaints the item.
            track = t;
            changeHandler = new TrackEvent(track_onChange);
            track.onChange += changeHandler;

            // The five sub-items hold only the sort keys that track_onChange keeps current; all
            // visible content is drawn by Draw itself.
            this.Add(itmDest);
            this.Add(itmName);
            this.Add(itmRating);
            this.Add(itmAscent);
            this.Add(itmCountry);
            
            

            BackgroundImage = SelraNia.UI.User.GraphicUserRegionList.Resource.BackgroundImage;

            // These ImagePanelContent skins are static, so the first item constructed builds them
            // and all later items share them. Because of that sharing, Draw must set PanelSize
            // immediately before each DrawImagePanel call. The rating, warning, AVG, GPS and video
            // boxes all use the same nine images from this namespace's resources.
            if (rateContent == null)
            {
                rateContent = new ImagePanelContent();
                rateContent.ImageDown = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.down;
                rateContent.ImageFill = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.fill;
                rateContent.ImageLeft = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.left;
                rateContent.ImageLeftDownCorner = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.leftDown;
                rateContent.ImageLeftTopCorner = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.LeftTop;
                rateContent.ImageRight = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.right;
                rateContent.ImageRightDownCorner = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.rightDown;
                rateContent.ImageRightTopCorner = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.RightTop;
                rateContent.ImageTop = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.top;
            }

            if (boxWarn == null)
            {
                boxWarn = new ImagePanelContent();
                boxWarn.ImageDown = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.down;
                boxWarn.ImageFill = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.fill;
                boxWarn.ImageLeft = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.left;
                boxWarn.ImageLeftDownCorner = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.leftDown;
                boxWarn.ImageLeftTopCorner = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.LeftTop;
                boxWarn.ImageRight = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.right;
                boxWarn.ImageRightDownCorner = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.rightDown;
                boxWarn.ImageRightTopCorner = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.RightTop;
                boxWarn.ImageTop = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.top;
            }

            if (boxErgo == null)
            {
                boxErgo = new ImagePanelContent();
                boxErgo.ImageDown = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.down;
                boxErgo.ImageFill = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.fill;
                boxErgo.ImageLeft = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.left;
                boxErgo.ImageLeftDownCorner = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.leftDown;
                boxErgo.ImageLeftTopCorner = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.LeftTop;
                boxErgo.ImageRight = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.right;
                boxErgo.ImageRightDownCorner = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.rightDown;
                boxErgo.ImageRightTopCorner = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.RightTop;
                boxErgo.ImageTop = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.top;
            }

            if (boxGPS == null)
            {
                boxGPS = new ImagePanelContent();
                boxGPS.ImageDown = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.down;
                boxGPS.ImageFill = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.fill;
                boxGPS.ImageLeft = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.left;
                boxGPS.ImageLeftDownCorner = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.leftDown;
                boxGPS.ImageLeftTopCorner = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.LeftTop;
                boxGPS.ImageRight = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.right;
                boxGPS.ImageRightDownCorner = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.rightDown;
                boxGPS.ImageRightTopCorner = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.RightTop;
                boxGPS.ImageTop = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.top;
            }

            if (boxVideo == null)
            {
                boxVideo = new ImagePanelContent();
                boxVideo.ImageDown = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.down;
                boxVideo.ImageFill = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.fill;
                boxVideo.ImageLeft = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.left;
                boxVideo.ImageLeftDownCorner = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.leftDown;
                boxVideo.ImageLeftTopCorner = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.LeftTop;
                boxVideo.ImageRight = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.right;
                boxVideo.ImageRightDownCorner = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.rightDown;
                boxVideo.ImageRightTopCorner = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.RightTop;
                boxVideo.ImageTop = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.top;
            }

            // The photo frame is the only skin built from the user region list resources rather
            // than the track list ones.
            if (photoFrame == null)
            {
                photoFrame = new ImagePanelContent();
                photoFrame.ImageDown = SelraNia.UI.User.GraphicUserRegionList.Resource.pnlFoto_ImageDown;
                photoFrame.ImageFill = SelraNia.UI.User.GraphicUserRegionList.Resource.pnlFoto_ImageFill;
                photoFrame.ImageLeft = SelraNia.UI.User.GraphicUserRegionList.Resource.pnlFoto_ImageLeft;
                photoFrame.ImageLeftDownCorner = SelraNia.UI.User.GraphicUserRegionList.Resource.pnlFoto_ImageLeftDownCorner;
                photoFrame.ImageLeftTopCorner = SelraNia.UI.User.GraphicUserRegionList.Resource.pnlFoto_ImageLeftTopCorner;
                photoFrame.ImageRight = SelraNia.UI.User.GraphicUserRegionList.Resource.pnlFoto_ImageRight;
                photoFrame.ImageRightDownCorner = SelraNia.UI.User.GraphicUserRegionList.Resource.pnlFoto_ImageRightDownCorner;
                photoFrame.ImageRightTopCorner = SelraNia.UI.User.GraphicUserRegionList.Resource.pnlFoto_ImageRightTopCorner;
                photoFrame.ImageTop = SelraNia.UI.User.GraphicUserRegionList.Resource.pnlFoto_ImageTop;
            }

            
        }

        /// <summary>
        /// Updates sort values and repaints current track status
        /// </summary>
        /// <param name="t">Track</param>
        private void track_onChange(Track t)
        {

            // Distance, name and country code are stored unchanged as sort keys.
            itmDest.SortValue = t.Distance;
            itmName.SortValue = t.Name;

            // Rating is negated so an ascending comparison puts the best rated track first, e.g.
            // ratings 4.5 and 2 become -4.5 and -2. A track without NetInfo gets float.MaxValue
            // and therefore comes after every rated one.
            if (t.NetInfo != null)
                itmRating.SortValue = t.NetInfo.Rating * -1f;
            else
                itmRating.SortValue = float.MaxValue;

            // Ascent is negated the same way, as a double, so larger climbs come first in
            // ascending order.
            itmAscent.SortValue = t.Ascent * -1d;

            itmCountry.SortValue = t.CountryCode;

            // CallChange runs on every call, including the first one from the constructor, while
            // Repaint waits until the change handler exists.
            CallChange();

            if (changeHandler != null)
                Repaint();
        }

        /// <summary>
        /// Gets track in this item
        /// </summary>
        public Track Track
        {
            get { return track; }
        }
        /// <summary>
        /// Set new track instance
        /// </summary>
        /// <param name="t">Track to display</param>
        public void UpdateTrack(Track t)
        {
            // The onChange subscription and the sort values move to the new track; the cached
            // profile and snapshot images are kept.
            if (changeHandler != null)
            {
                // The handler is moved only while changeHandler is set; after Dispose the new
                // track is still shown and sorted, but its later changes are not followed.
                track.onChange -= changeHandler;
                t.onChange += changeHandler;
            }
            // The field is replaced before track_onChange so the repaint it triggers already draws
            // the new track.
            track = t;
            track_onChange(t);
        }
        /// <summary>
        /// Draw this track item
        /// </summary>
        /// <param name="e">Paint event args</param>
        /// <param name="focused">Is this item focused in list</param>
        public override void Draw(PaintEventArgs e, bool focused)
        {
            // The base class draws first, so everything below paints over its output.
            base.Draw(e, focused);
            
            //Draw graphics
            try
            {

                //Last rendering rect
                lastRect = e.ClipRectangle;

                // Set when loading the snapshot fails in this pass; the later video help section
                // then treats the video as broken.
                bool diVideo = false;

                // Looking the controller up on every paint lets a transfer that started or ended
                // since the last paint be picked up here. When it differs, the old controller's
                // three events are detached and the new one's attached, so only the current
                // transfer triggers repaints of this item.
                NetTrackTransfareControl ntrans = manager.GetTrackTransfare( track );
                if (trans != ntrans)
                {
                    if (trans != null)
                    {
                        trans.OnTransfareFinish -= handlerTransFinish;
                        trans.OnTransfareFailed -= handlerTransFailed;
                        trans.OnSegmentTransfered -= handlerTransSegment;
                        trans = null;
                    }

                    trans = ntrans;

                    if (trans != null)
                    {
                        trans.OnTransfareFinish += handlerTransFinish;
                        trans.OnTransfareFailed += handlerTransFailed;
                        trans.OnSegmentTransfered += handlerTransSegment;
                    }
                }


                #region Background
                //Fill the region
                if (!Selected)
                {
                    // A selected item gets a translucent green overlay (alpha 80); an unselected
                    // item gets a translucent red one only while focused, otherwise nothing is
                    // filled.
                    if (focused)
                        e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(80, Color.Red)), e.ClipRectangle);
                }
                else
                {
                    e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(80, Color.Green)), e.ClipRectangle);
                }
                #endregion
                

                //Simple
                StringFormat format = new StringFormat();
                // This single StringFormat is shared by the AVG, MAX, video and hover boxes below.
                // Its Alignment is switched between Near and Center several times, so each block
                // must set the alignment it needs before drawing with it.
                format.Alignment = StringAlignment.Near;
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = StringTrimming.None;
                Graphics grf = e.Graphics;
                // Three fonts are used: fnt (9 pt) for the bottom-row labels and hover texts,
                // isfnt (7 pt) for box captions and small status texts, and ifnt (10 pt) for the
                // grade values.
                Font fnt = new Font("Arial", 9, FontStyle.Bold);

                grf.TextRenderingHint = TextRenderingHint.AntiAlias;
                grf.InterpolationMode = InterpolationMode.HighQualityBilinear;
                grf.SmoothingMode = SmoothingMode.AntiAlias;
                
                //Position
                int gap = (e.ClipRectangle.Height - 30) / 2;
                // Sizes are derived from the clip height. With a 100 px tall clip at (0, 0), gap
                // is (100 - 30) / 2 = 35 and this photo area is 126 by 84 at (8, 8): an 8 px
                // margin, the height minus 16, and a width of 1.5 times that height. The status
                // icons, the snapshot and the MouseMove hit areas all derive from this rectangle.
                Rectangle rect = new Rectangle(e.ClipRectangle.X + 8, e.ClipRectangle.Y + 8, (int)((e.ClipRectangle.Height - 16) * 1.5f), e.ClipRectangle.Height - 16);

                //Draw photo frame
                photoFrame.PanelSize = rect.Size;
                // PanelSize is set just before drawing because photoFrame is shared by all items
                // and may still hold another item's size.
                photoFrame.DrawImagePanel(new PaintEventArgs(grf, rect));
               

                //Fonts
                Font isfnt = new Font("Arial", 7,  FontStyle.Bold);
                 Font ifnt = new Font("Arial", 10, FontStyle.Bold);


                //County image rect if avaiable
                Image country = Program.Countries.GetCountryImage(track.CountryCode);
                // The 36 by 36 flag slot starts 8 px right of the photo area and is reserved even
                // when no flag image exists, so the name always starts at the same x.
                Rectangle crect = new Rectangle(rect.Right + 8, rect.Top, 36, 36);
                if (country != null)
                {
                    // The whole flag image is scaled into the slot whatever its own size.
                    grf.DrawImage(country, crect, new Rectangle(0, 0, country.Width, country.Height), GraphicsUnit.Pixel);
                }


                //Track name mesure
                Size texsize = TextRenderer.MeasureText(track.Name, new Font("Arial", 12, FontStyle.Bold));
                // The name is measured with the same 12 pt bold font it is drawn with and centred
                // on the flag's vertical midpoint, crect.Top + 18. trect.Right is the limit that
                // the MAX, video and profile boxes must stay to the right of.
                Rectangle trect = new Rectangle(crect.Right, crect.Top + 18 - texsize.Height / 2, texsize.Width, texsize.Height);

                //Track name
                TextRenderer.DrawText(grf, track.Name, new Font("Arial", 12, FontStyle.Bold), trect, Color.Gold, Color.Transparent);

                //Rating background
                Rectangle rect2 = new Rectangle(e.ClipRectangle.Right - gap * 4 - 12, e.ClipRectangle.Bottom - 12 - gap, gap * 4, gap);
                // The rating box sits in the bottom right corner, 12 px from the right and bottom
                // edges, gap * 4 wide and gap high. With gap 35 and a clip 900 wide and 100 high
                // at (0, 0), it is 140 by 35 at (748, 53). The AVG, MAX, video and profile boxes
                // are all positioned from it.
                rateContent.PanelSize = rect2.Size;
                rateContent.DrawImagePanel(new PaintEventArgs(grf, rect2));

                // Without NetInfo the text depends on the internet list: still loading, track gone
                // from the net, or track new locally. With NetInfo, a rating below 1 shows the
                // nobody-rated text, and anything else draws the rating graphic inset by 2 px
                // sideways and 3 px vertically.
                if (track.NetInfo == null)
                {
                    if (Program.InternetTracks.IsUpdated == false)
                        //Internet track list is not refreshed yet
                        TextRenderer.DrawText(grf, Resource.TrackRatingLoading, isfnt, rect2, Color.Gold, Color.Transparent, TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
                    else
                    {
                        //Internet track list is actual
                        if (track.IsLocalNew == false)
                            //This track is not local new
                            TextRenderer.DrawText(grf, Resource.TrackDeletedOnNet, isfnt, rect2, Color.Gold, Color.Transparent, TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
                        else
                            //This track is local new
                            TextRenderer.DrawText(grf, Resource.TrackLocalNewInRating, isfnt, rect2, Color.Gold, Color.Transparent, TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
                    }
                }
                else if (track.NetInfo.Rating < 1f)
                    TextRenderer.DrawText(grf, Resource.TrackRatingNobodyRated, isfnt, rect2, Color.Gold, Color.Transparent, TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);

                else
                    global::SelraNia.UI.Tracks.RatingControl.RatingContent.Draw(
                        new PaintEventArgs(grf, new Rectangle(rect2.X + 2, rect2.Y + 3, rect2.Width - 4, rect2.Height - 6))
                        , track.NetInfo.Rating);


                #region AVG
                //Draw AVG box
                Rectangle ergoRect = new Rectangle(rect2.Left, e.ClipRectangle.Top + 12, rect2.Width, rect2.Height);
                // The AVG box has the rating box's size and left edge but sits 12 px below the
                // top, so in the example it is at (748, 12).
                boxErgo.PanelSize = ergoRect.Size;
                boxErgo.DrawImagePanel(new PaintEventArgs(grf, ergoRect));


                //Name
                grf.DrawString("AVG", isfnt, Brushes.Gold, new RectangleF(ergoRect.X + 4, ergoRect.Y + 3, ergoRect.Width - 4, ergoRect.Height - 5), format);
                // The 40 px value slot is right aligned 2 px inside the box, inset 5 px top and
                // bottom, then nudged down 1 px; in the example it ends up at (846, 18, 40, 25).
                Rectangle ergoValueRect = new Rectangle(ergoRect.Right - 2 - 40, ergoRect.Top + 5, 40, ergoRect.Height - 10);
                format.Alignment = StringAlignment.Center;
                ergoValueRect.Y += 1;

                // The percent sign is appended outside the format string, so AvgGrade shows as its
                // rounded value without the multiplication by 100 that a % inside the format would
                // apply. Nothing is written when NetInfo is missing.
                if (track.NetInfo != null)
                    grf.DrawString(track.NetInfo.AvgGrade.ToString("0") + "%", ifnt, Brushes.White, ergoValueRect, format);
                #endregion
                
                #region MAX

                // Alignment goes back to Near because the AVG value left it at Center.
                format.Alignment = StringAlignment.Near;

                //Draw GPS
                Rectangle gpsRect = new Rectangle(rect2.Left - 6 - rect2.Width, ergoRect.Top, rect2.Width, rect2.Height);
              
                // The MAX and video column sits 6 px left of the rating column, at (602, 12) in
                // the example, and is drawn only if it starts right of the track name. Otherwise
                // gpsRect is moved onto the rating column, so the profile and bottom-row
                // calculations below treat this column as absent.
                if (gpsRect.Left > trect.Right)
                {
                    boxGPS.PanelSize = gpsRect.Size;
                    boxGPS.DrawImagePanel(new PaintEventArgs(grf, gpsRect));
                      //Name
                    grf.DrawString("MAX", isfnt, Brushes.Gold, new RectangleF(gpsRect.X + 4, gpsRect.Y + 3, gpsRect.Width - 4, gpsRect.Height - 5), format);
                    // Same value slot layout as the AVG box, here used for MaxGrade.
                    Rectangle gpsValueRect = new Rectangle(gpsRect.Right - 2 - 40, gpsRect.Top + 5, 40, gpsRect.Height - 10);
                    format.Alignment = StringAlignment.Center;
                    gpsValueRect.Y += 1;


                    if (track.NetInfo != null)
                        grf.DrawString(track.NetInfo.MaxGrade.ToString("0") + "%", ifnt, Brushes.White, gpsValueRect, format);

                    //Draw Video box
                    format.Alignment = StringAlignment.Near;
                    // The video box shares the MAX box's x and the rating box's y, so the two
                    // columns form a two-row grid.
                    Rectangle videoRect = new Rectangle(gpsRect.Left, rect2.Top, rect2.Width, rect2.Height);
                    boxVideo.PanelSize = videoRect.Size;
                    boxVideo.DrawImagePanel(new PaintEventArgs(grf, videoRect));
                    //Name
                    grf.DrawString(Resource.TrackVideo, isfnt, Brushes.Gold, new RectangleF(videoRect.X + 4, videoRect.Y + 3, videoRect.Width - 4, videoRect.Height - 5), format);
                  
                    //Ikony
                    Rectangle videoIconRect = new Rectangle(videoRect.Right - 2 - Resource.green.Width, videoRect.Top + (videoRect.Height - Resource.green.Height) / 2, Resource.green.Width, Resource.green.Height);
                    // The icon is right aligned 2 px inside the box and vertically centred, sized
                    // from the green image; the red image is placed in the same rectangle.
                    format.Alignment = StringAlignment.Center;

                    // A non-empty Video path gets the green icon and the yes text, otherwise the
                    // red icon and the no text. The text is centred over the icon after a 1 px
                    // nudge down.
                    if (string.IsNullOrEmpty(track.Video) == false)
                    {
                        grf.DrawImageUnscaledAndClipped(Resource.green, videoIconRect);
                         videoIconRect.Y += 1;
                         grf.DrawString(Resource.TrackFiledYes, isfnt, Brushes.White, (RectangleF)videoIconRect, format);
                   }
                    else
                    {
                        grf.DrawImageUnscaledAndClipped(Resource.red, videoIconRect);
                        videoIconRect.Y += 1;
                        grf.DrawString(Resource.TrackFieldNo, isfnt, Brushes.White, (RectangleF)videoIconRect, format);
                    }
                    // Restored to Near for the later users of format.
                    format.Alignment = StringAlignment.Near;
                }
                else gpsRect.X = rect2.Left;
                #endregion
                
                    
                #region profile rect

                // The profile area ends at gpsRect.Left and spans both box rows, with width 2 * w
                // + 6 and height 2 * h + 6. In the example (w 140, h 35, gpsRect at 602) it is 286
                // by 76 at (316, 12), covering y 12 to 88 like the two rows. If the MAX column was
                // skipped, gpsRect sits on the rating column and the width shrinks to w, giving
                // 140 by 76 at (462, 12).
                Rectangle prect = new Rectangle(gpsRect.Left - gpsRect.Width * 2 - 6, gpsRect.Top, gpsRect.Width * 2 + (ergoRect.Left - gpsRect.Right), gpsRect.Height * 2 + 6);
                bool profileDrawn = false;
                // If the profile would overlap the name it is skipped, and prect.X is set to
                // gpsRect.Left, which becomes the right limit for the bottom-row texts.
                if (prect.Left > trect.Right)
                {
                    profileDrawn = true;
                    //Vykreslime profil trate
                    Rectangle presize = new Rectangle(prect.X + 1, prect.Y, prect.Width - 1, prect.Height + 1);
                    // The profile bitmap is generated once, at the size of the first pass that
                    // draws it, and then reused unscaled; a later change of item size does not
                    // regenerate it.
                    if (btmpProfile == null)
                        //Kreslim pouze pokud neni kesovany obrazek
                        btmpProfile = TrackGraphic.GenerateProfile(presize, track);
                    grf.DrawImageUnscaled(btmpProfile, presize.X, presize.Y);
                }
                else prect.X = gpsRect.Left;
                #endregion
                

                #region Traffic light and bellow
                //GSP Traffic light
                int x = crect.Left + 2;
                // The bottom row is drawn 12 px below the flag slot; in the example crect.Bottom
                // is 44, so texts start at y 56.
                int y = crect.Bottom + 12;

                // A certificate image is drawn at the flag's left edge, 10 px above the row, when
                // TrackCheckStatus equals 3.
                if (track.NetInfo != null && track.NetInfo.TrackCheckStatus == 3)
                {
                    //Is track gps official?
                    Bitmap b = SelraNia.UI.Tracks.Internet.Find.Resource.certificate_focused;
                    Rectangle imgR = new Rectangle(x, y - 10, b.Width, b.Height);
                    grf.DrawImageUnscaled(b, imgR);

                    x += b.Width + 5;
                }

                //Text left bellow
                x = trect.Left + 5;
                // tText stays null when Difficulty matches none of the seven cases.
                string tText = null;

                switch (track.Difficulty)
                {
                    case TrackDifficulty.RELAX:
                        tText = SelraNia.UI.Resource.Track_Difficulty_1;
                        break;
                    case TrackDifficulty.VERY_EASY:
                        tText = SelraNia.UI.Resource.Track_Difficulty_2;
                        break;
                    case TrackDifficulty.EASY:
                        tText = SelraNia.UI.Resource.Track_Difficulty_3;
                        break;
                    case TrackDifficulty.INTERMEDIATE:
                        tText = SelraNia.UI.Resource.Track_Difficulty_4;
                        break;
                    case TrackDifficulty.DIFFICULT:
                        tText = SelraNia.UI.Resource.Track_Difficulty_5;
                        break;
                    case TrackDifficulty.VERY_DIFFICULT:
                        tText = SelraNia.UI.Resource.Track_Difficulty_6;
                        break;
                    case TrackDifficulty.EXTREME:
                        tText = SelraNia.UI.Resource.Track_Difficulty_7;
                        break;
                }
                // Measured against the whole clip size with the 9 pt font that DrawString uses
                // next.
                Size difsize = TextRenderer.MeasureText(grf, tText, fnt, e.ClipRectangle.Size, TextFormatFlags.Default);

                // Each bottom-row label is drawn only if it ends before prect.Left, which is the
                // profile's left edge, or the box column's left edge when the profile was skipped.
                // A label that does not fit is skipped, and the next one is tried at the same x.
                if (x + difsize.Width < prect.Left)
                {
                    grf.DrawString(tText, fnt, new SolidBrush(Color.White), x, y);
                    x += difsize.Width + 12;
                    // While profileDrawn is true, the cached bitmap is drawn again at the same
                    // presize position after the difficulty text. btmpProfile was already set by
                    // the earlier branch, so GenerateProfile is not called a second time.
                    if (profileDrawn)
                    {
                        //Vykreslime profil trate
                        Rectangle presize = new Rectangle(prect.X + 1, prect.Y, prect.Width - 1, prect.Height + 1);
                        if (btmpProfile == null)
                            //Kreslim pouze pokud neni kesovany obrazek
                            btmpProfile = TrackGraphic.GenerateProfile(presize, track);
                        grf.DrawImageUnscaled(btmpProfile, presize.X, presize.Y);
                    }
                }

                //Lenght LABEL
                Size lenghtNameSize = TextRenderer.MeasureText(Resource.TrackLenght, fnt);
                string lenghtValue;
                // Distance is divided by 1000 before formatting, so with metric units 15230
                // becomes "15.23 km". With other units the kilometre value goes through
                // ConvertLenghtUnit and is shown with two decimals and the mil suffix.
                if (Program.Units == ProgramDataUnits.Metric)
                    lenghtValue = ((double)(track.Distance / 1000d)).ToString("0.00 km");
                else
                    lenghtValue = ProgramDataUnit.ConvertLenghtUnit((float)(track.Distance / 1000d), ProgramDataUnits.Metric, ProgramDataUnits.English).ToString("0.00 mil");
                Size lenghtValueSize = TextRenderer.MeasureText(lenghtValue, fnt);

                // Label and value are placed as one unit: both are drawn only if their combined
                // width fits before prect.Left, and x then moves past them plus 2 px.
                if (x + lenghtValueSize.Width + lenghtNameSize.Width < prect.Left)
                {
                    grf.DrawString(Resource.TrackLenght, fnt, Brushes.Gold, x, y);
                    x += lenghtNameSize.Width;
                    grf.DrawString(lenghtValue, fnt, Brushes.White, x, y);
                    x += lenghtValueSize.Width + 2;
                }

                //Ascent LABEL
                Size ascNameSize = TextRenderer.MeasureText(Resource.TrackAscent, fnt);
                string ascValue;
                // Ascent is rounded to whole metres first, so 123.6 prints as "124 m"; other units
                // go through ConvertHeightUnit instead.
                if (Program.Units == ProgramDataUnits.Metric)
                    ascValue = ((float)Math.Round(track.Ascent)).ToString("0 m");
                else
                    ascValue = ProgramDataUnit.ConvertHeightUnit((float)track.Ascent, ProgramDataUnits.Metric, ProgramDataUnits.English).ToString("0 ft.");
                Size ascValueSize = TextRenderer.MeasureText(ascValue, fnt);

                // Same all-or-nothing fit rule as the length label.
                if (x + ascValueSize.Width + ascNameSize.Width < prect.Left)
                {
                    grf.DrawString(Resource.TrackAscent, fnt, Brushes.Gold, x, y);
                    x += ascNameSize.Width;
                    grf.DrawString(ascValue, fnt, Brushes.White, x, y);
                    x += ascValueSize.Width + 2;
                }

                #endregion
                
                // The photo area shows the snapshot or a placeholder when there is no transfer or
                // it has completed, and the progress overlay while a transfer is still running.
                if (trans == null || trans.IsCompleted)
                {
                    #region Video-image help (Before transfare progress)
                    if (string.IsNullOrEmpty(track.Video) == false)
                    {
                        // The snapshot is only tried for a video that is neither marked broken nor
                        // stream-only; those cases are drawn in the later video help section
                        // instead.
                        if (track.VideoBroken == false && track.StreamOnly == false)
                        {
                            //Video image
                            if (VideoImage == null)
                            {
                                try
                                {
                                    // The loaded image is copied into a new Bitmap and then
                                    // disposed, so GDI+ does not keep the snapshot file open while
                                    // the copy stays cached in VideoImage.
                                    Image tmp = Image.FromFile(track.VideoSnapShotPath);
                                    VideoImage = new Bitmap(tmp);
                                    tmp.Dispose();
                                }
                                catch
                                {
                                    // Any load failure leaves VideoImage null, so the load is
                                    // tried again on the next paint, and sets diVideo so this
                                    // paint can show the broken-video image below.
                                    VideoImage = null;
                                    diVideo = true;
                                }
                            }

                            // The snapshot is scaled into the photo area inset by 3 px on each
                            // side.
                            if (VideoImage != null)
                                grf.DrawImage(VideoImage, new Rectangle(rect.X + 3, rect.Y + 3, rect.Width - 6, rect.Height - 6),
                                                        new Rectangle(new Point(0, 0), VideoImage.Size)
                                                        , GraphicsUnit.Pixel);
                        }
                    }
                    else
                    {
                        //Content
                        Rectangle irect = new Rectangle(rect.X + (rect.Width - rect.Height / 2) / 2, rect.Y + rect.Height / 4 - 7, rect.Height / 2, rect.Height / 2);
                        // With no video, a placeholder icon half the photo height square is
                        // centred horizontally in the upper part, with the no-video caption in the
                        // bottom third. In the example irect is 42 by 42 at (50, 22).
                        grf.DrawImage(Resource.profile, irect, new Rectangle(new Point(0, 0), Resource.profile.Size), GraphicsUnit.Pixel);

                        StringFormat sf = new StringFormat();
                        sf.Alignment = StringAlignment.Center;
                        sf.Trimming = StringTrimming.None;
                        sf.LineAlignment = StringAlignment.Center;
                        sf.HotkeyPrefix = HotkeyPrefix.None;

                        grf.DrawString(Resource.TrackNoVideo, isfnt, Brushes.Gold, new Rectangle(rect.X, rect.Bottom - rect.Height / 3, rect.Width, rect.Height / 3), sf);

                        // The long hover text appears beside the icon while MouseMove reports the
                        // pointer over the icon area.
                        if (displayBrokenText)
                        {
                            format.Alignment = StringAlignment.Center;
                            format.LineAlignment = StringAlignment.Center;
                            Size sp = TextRenderer.MeasureText(Resource.TrackNoVideoLong, fnt);
                            // The hover box starts 2 px right of the icon, is 60 px wider and 16
                            // px taller than the measured text, and is vertically centred on the
                            // icon.
                            Rectangle tRect = new Rectangle(irect.Right + 2, irect.Top + (irect.Height - sp.Height - 16) / 2, sp.Width + 60, sp.Height + 16);
                            boxWarn.PanelSize = tRect.Size;
                            boxWarn.DrawImagePanel(new PaintEventArgs(grf, tRect));
                            grf.DrawString(Resource.TrackNoVideoLong, fnt, Brushes.White, new RectangleF(tRect.X + 2, tRect.Y + 2, tRect.Width - 2, tRect.Height - 2), format);
                        }
                    }
                    #endregion
                }
                else
                {
                    #region Transfare progress
                    StringFormat tsf = new StringFormat();
                    tsf.Alignment = StringAlignment.Center;
                    tsf.Trimming = StringTrimming.None;
                    tsf.LineAlignment = StringAlignment.Center;
                    tsf.HotkeyPrefix = HotkeyPrefix.None;

                    // The caption along the bottom of the photo area names the direction and
                    // whether the transfer is paused.
                    if (trans.Direction == TransfareDirection.Download)
                    {
                        if (trans.Paused == false)
                            grf.DrawString(
                                Resource.TrackDownloadProgress,
                                isfnt,
                                Brushes.Gold,
                                new Rectangle(rect.X + 4, rect.Bottom - 16, rect.Width - 8, 12), tsf);
                          else
                            grf.DrawString(
                                Resource.TrackDownloadProgressPaused,
                                isfnt,
                                Brushes.Gold,
                                new Rectangle(rect.X + 4, rect.Bottom - 16, rect.Width - 8, 12), tsf);

                    }
                    else
                    {
                        if (trans.Paused == false)
                            grf.DrawString(
                                Resource.TrackUploadProgress,
                                isfnt,
                                Brushes.Gold,
                                new Rectangle(rect.X + 4, rect.Bottom - 16, rect.Width - 8, 12), tsf);
                        else
                            grf.DrawString(
                                Resource.TrackUploadProgressPaused,
                                isfnt,
                                Brushes.Gold,
                                new Rectangle(rect.X + 4, rect.Bottom - 16, rect.Width - 8, 12), tsf);
                    }

                    //Label with progress text
                    GraphicLabel.DrawInto(new PaintEventArgs(grf, new Rectangle(rect.Left + 4, rect.Top + 4, rect.Width - 8, rect.Height - 28)),
                        ((float)trans.TransfareProgress).ToString("0.0 %"),
                        new Font("Arial", 18, FontStyle.Bold), GraphicLabelBackTextFormat.TOP | GraphicLabelBackTextFormat.DOWN | GraphicLabelBackTextFormat.LEFT | GraphicLabelBackTextFormat.RIGHT,
                        true, Color.White, Color.Black, tsf);

                    //Draw and progress on the image
                    Rectangle progRect = new Rectangle(rect.Left + 4, rect.Bottom - 26, rect.Width - 12, 6);
                    // TransfareProgress is used as a fraction: the bar fills that share of
                    // progRect, and the label above formats it with "0.0 %", which multiplies by
                    // 100. For the 126 px photo area progRect is 114 px wide, so a progress of 0.5
                    // fills 57 px and reads "50.0 %".
                    grf.FillRectangle(Brushes.Red, new Rectangle(progRect.Left, progRect.Top,(int)(progRect.Width * trans.TransfareProgress), progRect.Height));
                    grf.DrawRectangle(Pens.Black, progRect);
                    #endregion
                }
                                
                #region Video image help (After transfare progress)
                // Runs after the transfer branch and draws the broken or streaming video notice
                // for a track whose video is marked broken, is stream-only, or whose snapshot
                // failed to load in this paint.
                if (string.IsNullOrEmpty(track.Video) == false)
                {
                    if (track.VideoBroken || diVideo || track.StreamOnly )
                    {
                        // Drawn only when the manager has no transfer controller for the track; a
                        // completed controller that is still returned keeps this notice hidden.
                        if (trans == null)
                        {
                            StringFormat sf = new StringFormat();
                            sf.Alignment = StringAlignment.Center;
                            sf.Trimming = StringTrimming.None;
                            sf.LineAlignment = StringAlignment.Center;
                            sf.HotkeyPrefix = HotkeyPrefix.None;

                            // Same icon square as the no-video placeholder, so it shares its x and
                            // size with MouseMove's video hit area.
                            Rectangle irect = new Rectangle(rect.X + (rect.Width - rect.Height / 2) / 2, rect.Y + rect.Height / 4 - 7, rect.Height / 2, rect.Height / 2);
                            grf.DrawImage(Resource.BrokenVideoImage, irect, new Rectangle(new Point(0, 0), Resource.BrokenVideoImage.Size), GraphicsUnit.Pixel);

                            //Info about lost file
                            sf.Alignment = StringAlignment.Center;
                            sf.Trimming = StringTrimming.None;
                            sf.LineAlignment = StringAlignment.Center;
                            sf.HotkeyPrefix = HotkeyPrefix.None;

                            // A stream-only track gets the stream caption; otherwise the caption
                            // reports a broken file, which also covers a snapshot that failed to
                            // load.
                            if (!track.StreamOnly)
                                grf.DrawString(Resource.TrackBrokenVideoSmall, isfnt, Brushes.Gold, new Rectangle(rect.X, rect.Bottom - rect.Height / 3, rect.Width, rect.Height / 3), sf);
                            else
                                grf.DrawString(Resource.TrackVideoStream, isfnt, Brushes.Gold, new Rectangle(rect.X, rect.Bottom - rect.Height / 3, rect.Width, rect.Height / 3), sf);
                            
                            // Uses the same hover flag and box layout as the no-video text above.
                            if (displayBrokenText)
                            {
                                format.Alignment = StringAlignment.Center;
                                Size sp = TextRenderer.MeasureText(Resource.TrackVideoBroken, fnt);
                                Rectangle tRect = new Rectangle(irect.Right + 2, irect.Top + (irect.Height - sp.Height - 16) / 2, sp.Width + 60, sp.Height + 16);
                                boxWarn.PanelSize = tRect.Size;
                                boxWarn.DrawImagePanel(new PaintEventArgs(grf, tRect));
                                grf.DrawString(Resource.TrackVideoBroken, fnt, Brushes.White, new RectangleF(tRect.X + 2, tRect.Y + 2, tRect.Width - 2, tRect.Height - 2), format);
                            }

                        }
                    }
                }
                #endregion


                #region Version differences
                // When the net version differs from the local Verze, a download icon marks a newer
                // net version and an upload icon a newer local one.
                if (track.NetInfo != null)
                {
                    if (track.NetInfo.Version != track.Verze)
                    {
                        if (track.NetInfo.Version > track.Verze)
                        {
                            // Status icons are squares of side (rect.Left - 2) * 2 placed 2 px
                            // from the item's corner. With the clip at x 0 that is 12 px, the same
                            // square MouseMove tests for displayWarnText.
                            grf.DrawImage(global::SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.TrackAktualizationDownload, new Rectangle(e.ClipRectangle.X + 2, e.ClipRectangle.Y + 2, (rect.Left - 2) * 2, (rect.Left - 2) * 2),
                                                                new Rectangle(new Point(0, 0), global::SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.TrackAktualizationDownload.Size), GraphicsUnit.Pixel);
                            if (displayWarnText)
                            {
                                format.Alignment = StringAlignment.Center;
                                Size sp = TextRenderer.MeasureText(Resource.TrackNewVersionAvaiable, fnt);
                                // The hover text box starts 10 px right of the icon and 4 px below
                                // the top, e.g. at x 24 for a clip at x 0.
                                Rectangle tRect = new Rectangle(e.ClipRectangle.X + 2 + (rect.Left - 2) * 2 + 10, e.ClipRectangle.Y + 4, sp.Width + 60, sp.Height + 16);
                                boxWarn.PanelSize = tRect.Size;
                                boxWarn.DrawImagePanel(new PaintEventArgs(grf, tRect));
                                grf.DrawString(Resource.TrackNewVersionAvaiable, fnt, Brushes.White, new RectangleF(tRect.X + 2, tRect.Y + 2, tRect.Width - 2, tRect.Height - 2), format);
                            }
                        }
                        else
                        {
                            grf.DrawImage(Resource.TrackAkrualizationUpload, new Rectangle(e.ClipRectangle.X + 2, e.ClipRectangle.Y + 2, (rect.Left - 2) * 2, (rect.Left - 2) * 2),
                                                                new Rectangle(new Point(0, 0), Resource.TrackAkrualizationUpload.Size), GraphicsUnit.Pixel);
                            if (displayWarnText)
                            {
                                format.Alignment = StringAlignment.Center;
                                Size sp = TextRenderer.MeasureText(Resource.TrackLocalNewerVersion, fnt);
                                Rectangle tRect = new Rectangle(e.ClipRectangle.X + 2 + (rect.Left - 2) * 2 + 10, e.ClipRectangle.Y + 4, sp.Width + 60, sp.Height + 16);
                                boxWarn.PanelSize = tRect.Size;
                                boxWarn.DrawImagePanel(new PaintEventArgs(grf, tRect));
                                grf.DrawString(Resource.TrackLocalNewerVersion, fnt, Brushes.White, new RectangleF(tRect.X + 2, tRect.Y + 2, tRect.Width - 2, tRect.Height - 2), format);
                            }
                        }
                    }
                }
                #endregion

                // The missing-on-net icon needs a refreshed internet list and a track that is not
                // new locally, the same condition as the deleted-on-net rating text.
                if (track.NetInfo == null && Program.InternetTracks.IsUpdated && !track.IsLocalNew)
                {

                    grf.DrawImage(Resource.TrackNotInInternetImg, new Rectangle(e.ClipRectangle.X + 2, e.ClipRectangle.Y + 2, (rect.Left - 2) * 2, (rect.Left - 2) * 2),
                                                            new Rectangle(new Point(0, 0), Resource.TrackNotInInternetImg.Size), GraphicsUnit.Pixel);
                    if (displayWarnText)
                    {
                        format.Alignment = StringAlignment.Center;
                        Size sp = TextRenderer.MeasureText(Resource.TrackDeletedOnNetBackGround, fnt);
                        Rectangle tRect = new Rectangle(e.ClipRectangle.X + 2 + (rect.Left - 2) * 2 + 10, e.ClipRectangle.Y + 4, sp.Width + 60, sp.Height + 16);
                        boxWarn.PanelSize = tRect.Size;
                        boxWarn.DrawImagePanel(new PaintEventArgs(grf, tRect));
                        grf.DrawString(Resource.TrackDeletedOnNetBackGround, fnt, Brushes.White, new RectangleF(tRect.X + 2, tRect.Y + 2, tRect.Width - 2, tRect.Height - 2), format);
                    }

                }

                // Local new tracks reuse the upload icon. All status icons share one position, so
                // when several conditions hold, the later icon is drawn over the earlier one.
                if (track.IsLocalNew)
                {
                    grf.DrawImage(Resource.TrackAkrualizationUpload, new Rectangle(e.ClipRectangle.X + 2, e.ClipRectangle.Y + 2, (rect.Left - 2) * 2, (rect.Left - 2) * 2),
                                                                    new Rectangle(new Point(0, 0), Resource.TrackAkrualizationUpload.Size), GraphicsUnit.Pixel);
                    if (displayWarnText)
                    {
                        format.Alignment = StringAlignment.Center;
                        Size sp = TextRenderer.MeasureText(Resource.TrackLocalNewInfo, fnt);
                        Rectangle tRect = new Rectangle(e.ClipRectangle.X + 2 + (rect.Left - 2) * 2 + 10, e.ClipRectangle.Y + 4, sp.Width + 60, sp.Height + 16);
                        boxWarn.PanelSize = tRect.Size;
                        boxWarn.DrawImagePanel(new PaintEventArgs(grf, tRect));
                        grf.DrawString(Resource.TrackLocalNewInfo, fnt, Brushes.White, new RectangleF(tRect.X + 2, tRect.Y + 2, tRect.Width - 2, tRect.Height - 2), format);
                    }
                }

            }
            catch (Exception er) { Program.ProgramError(er); }
        }

        /// <summary>
        /// Each of the three transfer callbacks only repaints, so progress, failure and completion
        /// all become visible through the next Draw, which also looks the controller up again.
        /// </summary>
        void trans_OnSegmentTransfered(NetTrackTransfareControl controller)
        {
            Repaint();
            
        }

        void trans_OnTransfareFailed(NetTrackTransfareControl controller)
        {
            Repaint();
        }

        /// <summary>
        /// After a finish, Draw takes the snapshot branch if the manager still returns the now
        /// completed controller.
        /// </summary>
        void trans_OnTransfareFinish(NetTrackTransfareControl controller)
        {
            Repaint();
        }

        /// <summary>
        /// Mouse leave this item
        /// </summary>
        public override void MouseLeave()
        {
            // Base handling runs first; the flags are cleared and the item repainted only if a
            // hover text was showing, so leaving an item without one causes no repaint.
            base.MouseLeave();

            if (displayWarnText == false && displayBrokenText == false)
                return;

            displayWarnText = false;
            displayBrokenText = false;
            this.Repaint();
        }

        /// <summary>
        /// Display mouse help on this item
        /// </summary>
        /// <param name="e">Event args</param>
        public override void MouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            base.MouseMove(e);

            // The warning area is the square Draw uses for the status icon: from lastRect.X + 2
            // across (lastRect.X + 6) * 2 px in both directions, bounds exclusive. Before the
            // first Draw lastRect is Empty, which gives the square from 2 to 14.
            bool old = displayWarnText;

            //Display warnign help
            if (e.X > lastRect.X + 2 && e.X < lastRect.X + 2 + (lastRect.X + 6) * 2 &&
                e.Y > lastRect.Y + 2 && e.Y < lastRect.Y + 2 + (lastRect.X + 6) * 2)
            {
                displayWarnText = true;
            }
            else
            {
                displayWarnText = false;
            }
            // Repaint happens only when the flag flips, not on every mouse move.
            if (old != displayWarnText)
                Repaint();


            old = displayBrokenText;
            // This rectangle repeats Draw's icon arithmetic from the stored clip: with a 100 px
            // tall clip at (0, 0) it starts at x 50 and is 42 px square, matching irect's x and
            // size.
            Rectangle brect = new Rectangle(lastRect.X + 8 + ((int)((lastRect.Height - 16) * 1.5f) - (lastRect.Height - 16) / 2) / 2, lastRect.Y + 8 + (lastRect.Height - 16 - 16) / 4, (lastRect.Height - 16) / 2, (lastRect.Height - 16) / 2);
            if (e.X > brect.X && e.X < brect.Right && e.Y > brect.Top && e.Y < brect.Bottom)
            {
                displayBrokenText = true;
            }
            else
            {
                displayBrokenText = false;
            }
            // Same change check for the video hover text, so a single move that flips both flags
            // repaints twice.
            if (old != displayBrokenText)
                Repaint();
        }
    }
}
