/*
 * Draws one interesting point of a track as a row in a graphic list: a framed square thumbnail of
 * its photo, its name, its distance in the program's units and, if set, its sound. The constructor
 * subscribes to the point's change event, so a changed distance updates the row's sort value and
 * repaints it; Dispose removes that subscription. The scaled thumbnail is made in Draw only when
 * the point's edit path differs from the one last used. Selection is read from and written to the
 * point itself.
 */
using System.Drawing;
using System.Windows.Forms;
using SelraNia.UI.GraphicList.GraphicRegionList;
using Data.Track;
using Data;
using SelraNia.UI.GraphicList;
using SelraNia.UI.Panels;
using SelraNia.UI.User.GraphicUserRegionList;

namespace SelraNia.UI.TrackEditorUI.PointList
{
    public class InterestPointListItem : GraphicRegionListBackImageItem
    {
        private InterestingPoint pnt;
        /// <summary>
        /// Shared by every row; built by the first constructor call and resized to each row's panel
        /// before drawing.
        /// </summary>
        private static ImagePanelContent photoFrame;
        /// <summary>
        /// Square, letterboxed copy of the photo sized to the thumbnail rectangle; this item
        /// disposes it before replacing it.
        /// </summary>
        private Image imgSmall;

        /// <summary>
        /// Holds the point's distance as its sort value, kept current by pnt_onChange.
        /// </summary>
        private GraphicListSubItem subDest = new GraphicListSubItem();

        /// <summary>
        /// Kept in a field so Dispose removes the same delegate instance the constructor added.
        /// </summary>
        private TrackPoint.TrackPointAction handlerChange;

        public InterestPointListItem(InterestingPoint p)
        {
            handlerChange = new TrackPoint.TrackPointAction(pnt_onChange);
            pnt = p;
            subDest.SortValue = pnt.Distance;
            Add(subDest);

            pnt.onChange += handlerChange;

            this.BackgroundImage = SelraNia.UI.User.GraphicUserRegionList.Resource.BackgroundImage;
            // Only the first instance builds the frame; later ones reuse it.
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
        /// Replaces imgSmall with an sz-by-sz transparent bitmap holding foto scaled to fit and
        /// centred. For a 400x200 photo and sz 64: cw 64, ch 32, cx 0, cy 16. A null foto only
        /// clears imgSmall.
        /// </summary>
        void SetImage(Image foto, int sz)
        {
            if (imgSmall != null)
            {
                imgSmall.Dispose();
                imgSmall = null;
            }
            if (foto != null)
            {
                Bitmap bmp = new Bitmap(sz, sz, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
                int cw = 0;
                int ch = 0;
                // The longer side is scaled to sz; a square photo takes the else branch and gets
                // cw = ch = sz.
                if (foto.Width > foto.Height)
                {
                    cw = sz;
                    ch = (int)((float)sz * ((float)foto.Size.Height / (float)foto.Width));
                }
                else
                {
                    ch = sz;
                    cw = (int)((float)sz * ((float)foto.Size.Width / (float)foto.Height));
                }
                Graphics g = Graphics.FromImage(bmp);
                g.Clear(Color.Transparent);
                int cx = 0;
                int cy = 0;
                // Only the shorter side is smaller than the bitmap, so only its offset becomes
                // non-zero.
                if (cw < bmp.Width)
                {
                    cx = (bmp.Width - cw) / 2;
                }
                if (ch < bmp.Height)
                {
                    cy = (bmp.Height - ch) / 2;
                }
                g.Clear(Color.Transparent);
                g.DrawImage(foto, new Rectangle(cx, cy, cw, ch), new Rectangle(0, 0, foto.Width, foto.Height), GraphicsUnit.Pixel);
                g.Dispose();
                imgSmall = bmp;
            }
        }

        /// <summary>
        /// Raised by the point; updates the sort value, then calls CallChange and repaints so the
        /// row shows the new distance.
        /// </summary>
        void pnt_onChange(TrackPoint p)
        {
            subDest.SortValue = p.Distance;
            CallChange();
            this.Repaint();
        }

        #region Selected
        /// <summary>
        /// Selection lives on the point, not on the row.
        /// </summary>
        public override bool Selected
        {
            get
            {
                return pnt.Selected;
            }
            set
            {
                pnt.Selected = value;
            }
        }
        #endregion Selected

        /// <summary>
        /// Edit path the current thumbnail was made from; compared in Draw so the photo is not
        /// rescaled on every paint.
        /// </summary>
        string oldImagePath;
        public override void Draw(PaintEventArgs e, bool focused)
        {
            base.Draw(e, focused);
            if (pnt.Selected)
            {
                // Selection takes precedence over focus; both use a fill with alpha 100 over the
                // background.
                e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(100, Color.Green)), e.ClipRectangle);
            }
            else if (focused)
            {
                e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(100, Color.Gold)), e.ClipRectangle);
            }

            // The thumbnail is inset 8 px and the frame 4 px, both square with sides tied to the
            // row height. For a height of 80: frame 72, thumbnail 64, leaving a 4 px frame border.
            Rectangle rImg = new Rectangle(e.ClipRectangle.X + 8, e.ClipRectangle.Y + 8, e.ClipRectangle.Height - 16, e.ClipRectangle.Height - 16);
            Rectangle rPnlImg = new Rectangle(e.ClipRectangle.X + 4, e.ClipRectangle.Y + 4, e.ClipRectangle.Height - 8, e.ClipRectangle.Height - 8);
            if (string.IsNullOrEmpty(pnt.Image))
            {
                if (imgSmall != null)
                {
                    imgSmall.Dispose();
                    imgSmall = null;
                }
            }
            else
            {
                if (string.Compare(pnt.EditPath, oldImagePath) != 0)
                {
                    // An image already loaded on the point is reused; otherwise it is read from
                    // the edit path.
                    if (pnt.LoadedImage == null)
                    {
                        try
                        {
                            pnt.LoadedImage = Image.FromFile(pnt.EditPath);
                            SetImage(pnt.LoadedImage, rImg.Width);
                            oldImagePath = pnt.EditPath;
                        }
                        catch
                        {
                            // On a load failure the point's image is cleared, so later paints take
                            // the empty branch and do not retry.
                            pnt.Image = null;
                            pnt.LoadedImage = null;
                        }
                    }
                    else
                    {
                        SetImage(pnt.LoadedImage, rImg.Width);
                        oldImagePath = pnt.EditPath;
                    }
                }
            }
            Graphics g = e.Graphics;

            // The frame is static, so it must be resized to this row before drawing.
            photoFrame.PanelSize = rPnlImg.Size;
            photoFrame.DrawImagePanel(new PaintEventArgs(g, rPnlImg));
            if (imgSmall != null)
            {
                // The source rectangle matches the bitmap, because SetImage was given rImg.Width
                // and rImg is square.
                g.DrawImage(imgSmall, rImg, new Rectangle(0, 0, rImg.Width, rImg.Height), GraphicsUnit.Pixel);
            }

            StringFormat upLeft = new StringFormat();
            upLeft.LineAlignment = StringAlignment.Center;
            upLeft.Alignment = StringAlignment.Near;

            // Name line sits to the right of the frame, 20 px high.
            Rectangle rDate = new Rectangle(rPnlImg.Right + 1, rPnlImg.Top, e.ClipRectangle.Width - rPnlImg.Width - 4, 20);
            GraphicLabel.DrawInto(new PaintEventArgs(g, rDate),
                pnt.Name, new Font("Arial", 14f, FontStyle.Bold), GraphicLabelBackTextFormat.TOP | GraphicLabelBackTextFormat.DOWN | GraphicLabelBackTextFormat.LEFT | GraphicLabelBackTextFormat.RIGHT, true, Color.Gold, Color.Black, upLeft);

            // Any unit setting other than English falls back to Metric.
            ProgramDataUnits units = ProgramDataUnits.Metric;
            if (Program.Units == ProgramDataUnits.English)
            {
                units = ProgramDataUnits.English;
            }
            Rectangle rDist = new Rectangle(rDate.Left, rDate.Bottom + 2, rDate.Width, 20);
            GraphicLabel.DrawInto(new PaintEventArgs(g, rDist),
                Data.Utils.FormatDistance(pnt.Distance, units), new Font("Arial", 10f, FontStyle.Bold),
                GraphicLabelBackTextFormat.TOP | GraphicLabelBackTextFormat.DOWN | GraphicLabelBackTextFormat.LEFT | GraphicLabelBackTextFormat.RIGHT, true, Color.White, Color.Black, upLeft);

            if (!string.IsNullOrEmpty(pnt.Sound))
            {
                // The sound icon is a square as tall as the distance line, placed 1 px into its
                // bottom edge; the sound text fills the width up to the name line's right edge.
                Rectangle rSndImg = new Rectangle(rDist.Left, rDist.Bottom - 1, rDist.Height, rDist.Height);
                Rectangle rSnd = new Rectangle(rSndImg.Right, rSndImg.Top, rDate.Right - rSndImg.Right, rSndImg.Height);
                g.DrawImage(SelraNia.UI.TrackEditorUI.PointList.Resource.sound, rSndImg);
                GraphicLabel.DrawInto(new PaintEventArgs(g, rSnd),
                 pnt.Sound, new Font("Arial", 9f),
                   GraphicLabelBackTextFormat.TOP | GraphicLabelBackTextFormat.DOWN | GraphicLabelBackTextFormat.LEFT | GraphicLabelBackTextFormat.RIGHT, true, Color.White, Color.Black, upLeft);
            }

            // Gray border around the whole row.
            g.DrawRectangle(Pens.Gray, e.ClipRectangle);
        }



        public Data.Track.InterestingPoint Point
        {
            get
            {
                return pnt;
            }
        }

        /// <summary>
        /// Unsubscribes from the point so its changes no longer call back into this row.
        /// </summary>
        public void Dispose()
        {
            pnt.onChange -= handlerChange;
        }
    }
}
