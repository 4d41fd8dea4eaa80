/*
 * Draws one rider row for a networked profile ride: a framed photo, a race-number or rank label,
 * the name, and then either live figures or a status text. The constructor builds the sort
 * sub-item and the race-number image, and RefreshRider swaps in new rider data, decodes the photo
 * and repaints. Draw branches on whether the rider is a NetProfileRaceRider and on its status. It
 * also uses MyDistance, set from outside, to show distance gaps to other riders. The frame artwork
 * is a static shared by all rows and is built lazily on the first Draw.
 */
#region

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using SelraNia.UI.GraphicList.GraphicRegionList;
using SelraNia.UI.Panels;
using SelraNia.UI.User;
using Data;
using Data.NetTraining.NetProfileRide;

#endregion

namespace SelraNia.UI.TrainingUI.Profile.NetTraining.SinglePanel
{
    /// <summary>
    /// A list item with a background image that keeps one rider plus one sort sub-item; the list's
    /// ordering comes from that sub-item's SortValue.
    /// </summary>
    public class NetUserListItem : GraphicRegionListBackImageItem
    {
        private NetProfileRider rider = null;
        /// <summary>
        /// Decoded photo, owned by this item; it stays null until RefreshRider finds image data,
        /// and until then only the empty frame is drawn.
        /// </summary>
        private Image img = null;
        /// <summary>
        /// Built once in the constructor from the race number and reused by every Draw;
        /// RefreshRider does not rebuild it.
        /// </summary>
        private Image imgRaceNumber = null;
        // Sottoelementi
        private GraphicList.GraphicListSubItem subDist;

        /// <summary>
        /// Shared by every instance, so the frame pieces are assigned once, on the first Draw of
        /// any row.
        /// </summary>
        private static ImagePanelContent trackFrame = null;

        private bool focused, local = false;

        /// <summary>
        /// Distance of the viewing rider, used as the reference for the "+"/"-" gaps shown on other
        /// race rows; it has no setter side effect, so a new value shows only at the next repaint.
        /// </summary>
        private double myDist = 0;
        public double MyDistance
        {
            get { return myDist; }
            set { myDist = value; }
        }

        public NetProfileRider Rider
        {
            get { return rider; }
        }

        public override void MouseEnter()
        {
            base.MouseEnter ();
            focused = true;
            Repaint();
        }

        /// <summary>
        /// Marks the row of the viewing rider: it gets an orange tint and the racer icon in place
        /// of the race number; the setter repaints only when the value actually changes.
        /// </summary>
        public bool Local
        {
            get {
                return local;
            }
            set {
                if (local == value)
                    return;
                local = value;
                Repaint ();
            }
        }
        public override void MouseLeave()
        {
            base.MouseLeave ();
            focused = false;
            Repaint();
        }

        // Costruttore
        public NetUserListItem(NetProfileRider r)
        {
            BackgroundImage = User.GraphicUserRegionList.Resource.BackgroundImage;
            rider = r;

            subDist = new GraphicList.GraphicListSubItem();

            // Race riders sort by rank and plain riders by race number, the same rule RefreshRider
            // applies on every update.
            if (r is NetProfileRaceRider) {
                subDist.SortValue = ((NetProfileRaceRider)r).Rank;
            } else {
                subDist.SortValue = r.RaceNumber;
            }

            imgRaceNumber = NetProfileRider.GenerateRaceNumberImage(Resource.NetProfileCursorIcon, r.RaceNumber);

            Add (subDist);
        }

        // Disegna l'elemento
        public override void Draw (PaintEventArgs e, bool focused)
        {
            // Layout runs left to right inside the clip rectangle: photo square, rank area, name
            // with stats or status below, and the flag/number box at the right edge. The red or
            // orange tint depends on the focused argument passed in, not on the field set by
            // MouseEnter.
            base.Draw (e, focused);

            if (focused) {
                e.Graphics.FillRectangle (new SolidBrush (Color.FromArgb (100, Color.Red)), e.ClipRectangle);
            } else if (local) {
                e.Graphics.FillRectangle (new SolidBrush (Color.FromArgb (100, Color.Orange)), e.ClipRectangle);
            }

            NetProfileRaceRider raceRider = rider as NetProfileRaceRider;

            // Lazy setup of the shared frame; every later row reuses these nine images.
            if (trackFrame == null) {
                trackFrame = new ImagePanelContent();

                trackFrame.ImageDown = User.GraphicUserRegionList.Resource.pnlFoto_ImageDown;
                trackFrame.ImageFill = User.GraphicUserRegionList.Resource.pnlFoto_ImageFill;
                trackFrame.ImageLeft = User.GraphicUserRegionList.Resource.pnlFoto_ImageLeft;
                trackFrame.ImageLeftDownCorner = User.GraphicUserRegionList.Resource.pnlFoto_ImageLeftDownCorner;
                trackFrame.ImageLeftTopCorner = User.GraphicUserRegionList.Resource.pnlFoto_ImageLeftTopCorner;
                trackFrame.ImageRight = User.GraphicUserRegionList.Resource.pnlFoto_ImageRight;
                trackFrame.ImageRightDownCorner = User.GraphicUserRegionList.Resource.pnlFoto_ImageRightDownCorner;
                trackFrame.ImageRightTopCorner = User.GraphicUserRegionList.Resource.pnlFoto_ImageRightTopCorner;
                trackFrame.ImageTop = User.GraphicUserRegionList.Resource.pnlFoto_ImageTop;
            }

            // Disegno immagine
            {
                Rectangle r = e.ClipRectangle;
                // The photo box is a square whose side is the row height minus 4; e.g. a 60 px row
                // gives a 56×56 frame at (Left+2, Top+2).
                Rectangle photoRect = new Rectangle (r.Left + 2, e.ClipRectangle.Top + 2, e.ClipRectangle.Height - 4, e.ClipRectangle.Height - 4);

                trackFrame.PanelSize = photoRect.Size;
                trackFrame.DrawImagePanel (new PaintEventArgs (e.Graphics, photoRect));
                // Inset by 2 px so the picture sits inside the frame border: the 56×56 frame from
                // the example holds a 52×52 image.
                photoRect = Rectangle.FromLTRB (photoRect.Left + 2, photoRect.Top + 2, photoRect.Right - 2, photoRect.Bottom - 2);

                if (img != null) {
                    e.Graphics.DrawImage (img, photoRect, new Rectangle (0, 0, img.Width, img.Height), GraphicsUnit.Pixel);
                }

                e.Graphics.CompositingQuality = CompositingQuality.HighQuality;
                e.Graphics.SmoothingMode = SmoothingMode.HighQuality;

                // Square of side (Height-6)/2 right of the photo, 27 px for a 60 px row; the rank
                // branch below may widen it, which also moves the name.
                Rectangle raceNumRect = new Rectangle (photoRect.Right + 2, e.ClipRectangle.Top + 2, (e.ClipRectangle.Height - 6) / 2, (e.ClipRectangle.Height - 6) / 2);
                // Right-aligned box as wide as the race-number image and almost as tall as the
                // row; the country flag is stretched into it and the number or racer icon is drawn
                // over it.
                Rectangle flagRect = new Rectangle (e.ClipRectangle.Right -2 - imgRaceNumber.Width, e.ClipRectangle.Top + 2, imgRaceNumber.Width, e.ClipRectangle.Height - 4);

                Image flag = Program.Countries.GetCountryImage (rider.CountryCode);

                // Riders that are not racing, or race riders neither running nor finished, get no
                // rank; only the flag and identity icon are drawn.
                if (raceRider == null ||  (raceRider.Status != NetProfileRaceRiderStatus.running
                                           && raceRider.Status != NetProfileRaceRiderStatus.finished)) {
                    if (flag != null) {
                        e.Graphics.DrawImage (flag, flagRect, new Rectangle (0, 0, flag.Width, flag.Height), GraphicsUnit.Pixel);
                    }
                    if (local) {
                        e.Graphics.DrawImage (TrainingBody.Resource.racer, flagRect, new Rectangle (0, 0, TrainingBody.Resource.racer.Width, TrainingBody.Resource.racer.Height), GraphicsUnit.Pixel);
                    } else {
                        e.Graphics.DrawImage (imgRaceNumber, flagRect, new Rectangle (0, 0, imgRaceNumber.Width, imgRaceNumber.Height), GraphicsUnit.Pixel);
                    }

                } else {
                    StringFormat strRankFormat = new StringFormat ();
                    strRankFormat.Alignment = StringAlignment.Center;
                    strRankFormat.LineAlignment = StringAlignment.Center;
                         
                    // Widened to 1.5×, so 27 becomes 40 px, to fit the bold rank text such as
                    // "12."; nameRect is computed after this, so in this branch the name starts
                    // further right.
                    raceNumRect = new Rectangle (raceNumRect.Left, raceNumRect.Top, (int)(raceNumRect.Width * 1.5f), (raceNumRect.Height));
                    e.Graphics.DrawString (raceRider.Rank.ToString () + ".", new Font ("Arial", 18, System.Drawing.FontStyle.Bold), Brushes.White, new RectangleF (raceNumRect.Left, raceNumRect.Top, raceNumRect.Width, raceNumRect.Height), strRankFormat);
                   
                    if (local) {
                        e.Graphics.DrawImage (TrainingBody.Resource.racer, flagRect, new Rectangle (0, 0, TrainingBody.Resource.racer.Width, TrainingBody.Resource.racer.Height), GraphicsUnit.Pixel);
                    } else {
                       
                        e.Graphics.DrawImage(imgRaceNumber, flagRect, new Rectangle (0, 0, imgRaceNumber.Width, imgRaceNumber.Height), GraphicsUnit.Pixel);
                    }
                }
                    
                StringFormat strNameFormat = new StringFormat ();
                strNameFormat.Alignment = StringAlignment.Near;
                strNameFormat.LineAlignment = StringAlignment.Center;
                strNameFormat.Trimming = StringTrimming.EllipsisCharacter;
                strNameFormat.FormatFlags = StringFormatFlags.NoWrap;

                // Name takes half of the width left after the rank box, on one 18 px line, trimmed
                // with an ellipsis instead of wrapping.
                RectangleF nameRect = new RectangleF (raceNumRect.Right + 2, photoRect.Top, (e.ClipRectangle.Right - raceNumRect.Right) / 2, 18);

                e.Graphics.DrawString (rider.UserName, new Font ("Arial", 12, System.Drawing.FontStyle.Bold), Brushes.White, nameRect, strNameFormat);


                // Live figures (distance, speed, heart rate, power) are shown for plain riders and
                // running race riders; all other statuses get a status text instead.
                if (raceRider == null ||  (raceRider.Status == NetProfileRaceRiderStatus.running)) {
                    Font fontNormal = new Font ("Arial", 8, System.Drawing.FontStyle.Regular);
                    Font fontBold = new Font ("Arial", 12, System.Drawing.FontStyle.Bold);

                    Bitmap imgDist = new Bitmap (Resource.dist_16);
                    Bitmap imgSpeed = new Bitmap (Resource.speed_16);
                    Bitmap imgHr = new Bitmap (Resource.hrm_16);
                    Bitmap imgPower = new Bitmap (Resource.power_16);
                    Bitmap imgCadence = new Bitmap (Resource.cadence_16);

                    RectangleF rctDist = RectangleF.FromLTRB (nameRect.Left + 3, nameRect.Bottom + 3, nameRect.Left + 3 + 16, nameRect.Bottom + 16 + 3);
                    RectangleF rctSpeed = RectangleF.FromLTRB (rctDist.Left, rctDist.Bottom + 3, rctDist.Right, rctDist.Bottom + 16 + 3);

                    e.Graphics.DrawImage (imgDist, rctDist, new Rectangle (0, 0, imgDist.Width, imgDist.Height), GraphicsUnit.Pixel);
                    e.Graphics.DrawImage (imgSpeed, rctSpeed, new Rectangle (0, 0, imgSpeed.Width, imgSpeed.Height), GraphicsUnit.Pixel);

                    RectangleF rctDistVal = RectangleF.FromLTRB (rctDist.Right + 2, rctDist.Top, rctDist.Right + 2 + 100, rctDist.Bottom);

                    // Plain riders show their own distance, the local race row shows MyDistance,
                    // and other race rows show the gap to MyDistance. With MyDistance 1500 and
                    // rider distance 1200 the row shows "- " and 300 formatted; at 1200 against
                    // 1500 it shows "+ " and 300.
                    if (raceRider == null) {
                        e.Graphics.DrawString (Data.Utils.FormatDistance (rider.Distance, ProgramSettings.Default.Units), fontBold, Brushes.White, rctDistVal, strNameFormat);
                    } else if (local) {
                        e.Graphics.DrawString (Data.Utils.FormatDistance (myDist, ProgramSettings.Default.Units), fontBold, Brushes.White,rctDistVal, strNameFormat);
                    } else {
                        // Equal distances take this branch and print "- " with a zero gap.
                        if (myDist >= raceRider.Distance) {

                            e.Graphics.DrawString ("- " + Data.Utils.FormatDistance (myDist - raceRider.Distance, ProgramSettings.Default.Units), fontBold, Brushes.White, rctDistVal, strNameFormat);
                        } else {

                            e.Graphics.DrawString ("+ " + Data.Utils.FormatDistance (raceRider.Distance - myDist, ProgramSettings.Default.Units), fontBold, Brushes.White, rctDistVal, strNameFormat);
                        }
                    }

                    RectangleF rctSpeedVal = RectangleF.FromLTRB (rctSpeed.Right + 2, rctSpeed.Top, rctDist.Right + 2 + 100, rctSpeed.Bottom);

                    if (Program.Units == ProgramDataUnits.Metric) {
                        // Speed is multiplied by 3.6, from metres per second to km/h, so 10 shows
                        // "36.0 kph"; the imperial branch converts that km/h value.
                        e.Graphics.DrawString (String.Format ("{0:0.0} kph", rider.Speed * 3.6), fontBold, Brushes.White, rctSpeedVal, strNameFormat);
                    } else {
                        e.Graphics.DrawString (String.Format ("{0:0.0} mph", ProgramDataUnit.ConvertLenghtUnit ((float)(rider.Speed * 3.6), ProgramDataUnits.Metric, ProgramDataUnits.English)), fontBold, Brushes.White, rctSpeedVal, strNameFormat);
                    }

                    // The second column, 10 px right of the distance text, holds the heart-rate
                    // icon and value on the upper row.
                    RectangleF rctPower = RectangleF.FromLTRB (rctDistVal.Right + 10, rctDistVal.Top, rctDistVal.Right + 10 + 16, rctDistVal.Bottom);
                    RectangleF rctPowerVal = RectangleF.FromLTRB (rctPower.Right + 2, rctPower.Top, rctPower.Right + 2 + 100, rctPower.Bottom);
                    e.Graphics.DrawImage (imgHr, rctPower, new Rectangle (0, 0, imgHr.Width, imgHr.Height), GraphicsUnit.Pixel);
                    e.Graphics.DrawString (String.Format(Resource.LabelHeartRateVal, rider.HeartRate), fontBold, Brushes.White, rctPowerVal, strNameFormat);

                    // The lower row of the second column holds the power icon and value, aligned
                    // under the heart-rate entry.
                    RectangleF rctHr = RectangleF.FromLTRB (rctSpeedVal.Right + 10, rctSpeedVal.Top, rctSpeedVal.Right + 10 + 16, rctSpeedVal.Bottom);
                    RectangleF rctHrValue = RectangleF.FromLTRB (rctHr.Right + 2, rctHr.Top, rctHr.Right + 2 + 100, rctHr.Bottom);
                    e.Graphics.DrawImage (imgPower, rctHr, new Rectangle (0, 0, imgPower.Width, imgPower.Height), GraphicsUnit.Pixel);
                    e.Graphics.DrawString (String.Format(Resource.LabelPowerVal, rider.Power), fontBold, Brushes.White, rctHrValue, strNameFormat);
                } else {
                    // The status text spans from the name's left edge to 10 px past its right,
                    // vertically matching the flag box.
                    RectangleF rectStatus = RectangleF.FromLTRB (nameRect.Left, flagRect.Top+4, nameRect.Right + 10, flagRect.Bottom);
                    Font fontBold = new Font ("Arial", 16, System.Drawing.FontStyle.Bold);
                    StringFormat strFormat = new StringFormat ();
                    strFormat.Alignment = StringAlignment.Near;
                    strFormat.LineAlignment = StringAlignment.Center;
                    string strStatus = null;
                    switch( raceRider.Status) {
                    case NetProfileRaceRiderStatus.DNF:
                        strStatus = Resource.StatusLabelDNF;
                        break;
                    case NetProfileRaceRiderStatus.DNS:
                        strStatus = Resource.StatusLabelDNS;
                        break;
                    case NetProfileRaceRiderStatus.finished:
                        strStatus = Resource.StatusLabelFinish;
                        break;
                    case NetProfileRaceRiderStatus.registred:
                        strStatus = Resource.StatusLabelReg;
                        break;
                    case NetProfileRaceRiderStatus.waiting:
                        strStatus = Resource.StatusLabelWaitStart;
                        break;
                    }
                    e.Graphics.DrawString (strStatus, fontBold, Brushes.White, rectStatus, strFormat);

                    // Finished riders also get their ride time, read in seconds, drawn from 30 px
                    // before the status box's right edge to the row's right edge.
                    if( raceRider.Status == NetProfileRaceRiderStatus.finished) {
                        RectangleF rectTime = RectangleF.FromLTRB (rectStatus.Right -30, rectStatus.Top, e.ClipRectangle.Right , rectStatus.Bottom);
                        TimeSpan ts = TimeSpan.FromSeconds (raceRider.RideTime);
                        e.Graphics.DrawString (Data.Utils.GetShortestTime (ts, 2), fontBold, Brushes.White, rectTime, strFormat);
                    }
                }

            }
        }

        /// <summary>
        /// Replaces the shown rider, recomputes the sort value, reloads the photo and repaints; the
        /// old photo is disposed first so each update releases its bitmap.
        /// </summary>
        public void RefreshRider(NetProfileRider r)
        {
            rider = r;
            // Cleared before decoding, so a rider without image data ends with no photo instead of
            // the previous one.
            if(img != null) {
                img.Dispose();
                img = null;
            }

            NetProfileRaceRider raceRider = r as NetProfileRaceRider;

            if (raceRider != null) {
                subDist.SortValue = raceRider.Rank;
            } else {
                subDist.SortValue = r.RaceNumber;
            }

            // The photo is decoded from the image data and copied, so the stream can be closed
            // at once.
            if(rider.ImageData != null) {
                MemoryStream ms = new MemoryStream(rider.ImageData);
                using (Image decoded = Image.FromStream(ms)) {
                    img = new Bitmap(decoded);
                }
                ms.Close();
                ms.Dispose();
            }

            // One repaint covers the new data, sort value and photo.
            Repaint();
        }

    }
}
