/*
 * A list row that shows one user. It keeps four sortable sub-items in step with the user through a
 * change subscription. It paints a framed photo, a country flag, the name and detail fields, and
 * lays out two stacked button areas for edit and delete. The mouse handlers hit-test against
 * button rectangles that only Draw computes, so hover and press do nothing until the row has been
 * drawn at least once. Releasing a pressed button raises OnClickUserEdit or OnClickUserDelete with
 * the user. Dispose detaches the change handler.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using SelraNia.UI.GraphicList.GraphicRegionList;
using SelraNia.UI;
using SelraNia.UI.GraphicList;
using SelraNia.UI.Panels;
using System.Windows.Forms.VisualStyles;
using System.Windows.Forms.Design;
using Data;

namespace SelraNia.UI.User.GraphicUserRegionList
{
    using Data.User;

    public class GraphicUserRegionListItem :  GraphicRegionListBackImageItem
    {
        /// <summary>
        /// Sub-items whose SortValue is copied from the user on every change. The constructor adds
        /// them in the order name, birth date, team, sex, not in declaration order.
        /// </summary>
        GraphicListSubItem itmName = new GraphicListSubItem();
        GraphicListSubItem itmTeam = new GraphicListSubItem();
        GraphicListSubItem itmBirhDate = new GraphicListSubItem();
        GraphicListSubItem itmSex = new GraphicListSubItem();

        /// <summary>
        /// Visual state of each button. It moves between Normal, Hot (the pointer is over it) and
        /// Pressed (a mouse down happened while it was hovered).
        /// </summary>
        PushButtonState statButtonEdit = PushButtonState.Normal;
        PushButtonState statButtonDel = PushButtonState.Normal;
        User user;

        /// <summary>
        /// Both stay Empty until Draw lays out the buttons. A 1x1 pointer rectangle at non-negative
        /// coordinates never intersects an empty rectangle, so no hover is detected before the
        /// first Draw.
        /// </summary>
        Rectangle rectButtonDel = Rectangle.Empty;
        Rectangle rectButtonEdit = Rectangle.Empty;

        /// <summary>
        /// Static, so every row shares one frame. The first constructor builds it, and Draw
        /// overwrites PanelSize before each use.
        /// </summary>
        static ImagePanelContent photoFrame=null;

        /// <summary>
        /// Subscribes to the user's changes and calls the handler once immediately, so the sort
        /// values and display are filled before any change arrives.
        /// </summary>
        public GraphicUserRegionListItem(User usr)
        {
            user = usr;
            this.Add(itmName);
            this.Add(itmBirhDate);
            this.Add(itmTeam);
            this.Add(itmSex);
            // Only the first instance loads the frame images. Later instances reuse the shared
            // panel.
            if (photoFrame == null)
            {
                photoFrame = new ImagePanelContent();
                photoFrame.ImageDown = Resource.pnlFoto_ImageDown;
                photoFrame.ImageFill = Resource.pnlFoto_ImageFill;
                photoFrame.ImageLeft = Resource.pnlFoto_ImageLeft;
                photoFrame.ImageLeftDownCorner = Resource.pnlFoto_ImageLeftDownCorner;
                photoFrame.ImageLeftTopCorner = Resource.pnlFoto_ImageLeftTopCorner;
                photoFrame.ImageRight = Resource.pnlFoto_ImageRight;
                photoFrame.ImageRightDownCorner = Resource.pnlFoto_ImageRightDownCorner;
                photoFrame.ImageRightTopCorner = Resource.pnlFoto_ImageRightTopCorner;
                photoFrame.ImageTop = Resource.pnlFoto_ImageTop;
            }
            // The delegate is kept in a field so Dispose can remove this same instance. Without
            // that, the user would keep referencing and repainting this row.
            changeHandler = new UserAction(usr_OnChange);
            usr.OnChange += changeHandler;
            usr_OnChange(usr);
            BackgroundImage = Resource.BackgroundImage;
        }

        /// <summary>
        /// Must be called when the row is discarded. Otherwise later user changes still reach
        /// usr_OnChange and call Repaint on it.
        /// </summary>
        public void Dispose()
        {
            user.OnChange -= changeHandler;
        }

        UserAction changeHandler;
        /// <summary>
        /// Copies last name, team, birth date and sex into the sub-items' SortValue, then repaints
        /// so the row shows the new data.
        /// </summary>
        void usr_OnChange(User u)
        {
            itmName.SortValue = u.LastName;
            itmTeam.SortValue = u.Team;
            itmBirhDate.SortValue = u.BirthDate;
            itmSex.SortValue = u.Sex;
            Repaint();
        }

        public event UserAction OnClickUserEdit;
        public event UserAction OnClickUserDelete;
        /// <summary>
        /// True while the pointer lies inside the matching button rectangle. MouseMove maintains
        /// them, and MouseDown and MouseUp read them.
        /// </summary>
        bool editFoc;
        bool delFoc;
        private bool drawSel;

        public bool DrawSelection
        {
            get { return drawSel; }
            set { drawSel = value; }
        }

        public User User
        {
            get { return user; }
        }

        /// <summary>
        /// Presses only a button that is currently hovered. No repaint happens here, so the Pressed
        /// look appears on the next Repaint.
        /// </summary>
        public override void MouseDown(MouseEventArgs e)
        {
            base.MouseDown(e);
            if (delFoc) statButtonDel = PushButtonState.Pressed;
            if (editFoc) statButtonEdit = PushButtonState.Pressed;
        }
        public override void MouseMove(MouseEventArgs e)
        {
            base.MouseMove(e);
            // Hit-tests the pointer as a 1x1 rectangle. It repaints only when hover changes, not
            // on every move.
            if (rectButtonDel.IntersectsWith(new Rectangle(e.X, e.Y, 1, 1)))
            {
                if (!delFoc)
                {
                    delFoc = true;
                    // A Pressed button keeps that state while the pointer enters or leaves, so a
                    // press survives dragging off and back on.
                    if (statButtonDel != PushButtonState.Pressed) statButtonDel = PushButtonState.Hot;
                    Repaint();
                }
            }
            else
            {
                if (delFoc)
                {
                    delFoc = false;
                    if (statButtonDel != PushButtonState.Pressed) statButtonDel = PushButtonState.Normal;
                    Repaint();
                }
            }

            if (rectButtonEdit.IntersectsWith(new Rectangle(e.X, e.Y, 1, 1)))
            {
                if (!editFoc)
                {
                    editFoc = true;
                    if (statButtonEdit != PushButtonState.Pressed) statButtonEdit = PushButtonState.Hot;
                    Repaint();
                }
            }
            else
            {
                if (editFoc)
                {
                    editFoc = false;
                    if (statButtonEdit != PushButtonState.Pressed) statButtonEdit = PushButtonState.Normal;
                    Repaint();
                }
            }
        }
        public override void MouseUp(MouseEventArgs e)
        {
            base.MouseUp(e);
            // The event fires whenever the button was Pressed, even if the pointer has moved off
            // it; hover decides only Hot versus Normal. The repaint comes before the event, so the
            // button already looks released when the handler runs.
            if (statButtonDel == PushButtonState.Pressed)
            {
                if (delFoc) statButtonDel = PushButtonState.Hot; else statButtonDel = PushButtonState.Normal;
                Repaint();
                if (OnClickUserDelete != null) OnClickUserDelete(user);
            }
            
            if (statButtonEdit == PushButtonState.Pressed)
            {
                if (editFoc) statButtonEdit = PushButtonState.Hot; else statButtonEdit = PushButtonState.Normal;
                Repaint();
                
                if (OnClickUserEdit != null) OnClickUserEdit(user);
            }
        }
        /// <summary>
        /// Leaving the row clears hover and cancels any press. A later MouseUp then finds no
        /// Pressed button and raises nothing.
        /// </summary>
        public override void MouseLeave()
        {
            base.MouseLeave();
            if (statButtonDel == PushButtonState.Pressed || delFoc ||
                statButtonEdit == PushButtonState.Pressed || editFoc)
            {
                delFoc = false;
                editFoc = false;
                statButtonEdit = PushButtonState.Normal;
                statButtonDel = PushButtonState.Normal;
                Repaint();
            }
        }

        /// <summary>
        /// Uses e.ClipRectangle as the row bounds for all layout. Any exception while painting goes
        /// to Program.ProgramError instead of propagating.
        /// </summary>
        public override void Draw(PaintEventArgs e, bool focused)
        {
            base.Draw(e, focused);
            try
            {
                // A selected row gets a translucent green overlay. The red focus overlay is used
                // only when the row is not selected.
                if (this.Selected)
                    e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(80, Color.Green)), e.ClipRectangle);
                else
                    if (focused)
                        e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(80, Color.Red)), e.ClipRectangle);
                e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

                // Running x position of the content column. It starts 10 px in and advances past
                // the photo and the flag.
                int pos = e.ClipRectangle.X + 10;
                e.Graphics.DrawRectangle(new Pen(Color.FromArgb(80, 67, 67, 67)), e.ClipRectangle);
                 if (user.UserFoto != null)
                {
                    // The photo frame is a square of side Height-16, inset 8 px. For a row height
                    // of 80 it is 64x64 at (X+8, Y+8), and the image inside it is inset 3 px more,
                    // giving 58x58.
                    Rectangle photoRect = new Rectangle(e.ClipRectangle.X + 8, e.ClipRectangle.Y + 8, e.ClipRectangle.Height - 16, e.ClipRectangle.Height - 16);
                    photoFrame.PanelSize = photoRect.Size;
                    photoFrame.DrawImagePanel(new PaintEventArgs(e.Graphics, photoRect));

                    photoRect = new Rectangle(photoRect.X + 3, photoRect.Y + 3, photoRect.Width - 6, photoRect.Height - 6);
                    e.Graphics.DrawImage(user.UserFoto, photoRect, new Rectangle(new Point(0, 0), user.UserFoto.Size), GraphicsUnit.Pixel);
                    
                    // Advances by Height-10. For height 80, pos becomes X+80, which is 8 px right
                    // of the frame's right edge at X+72.
                    pos += (e.ClipRectangle.Height - 20 + 10);
                }

                // The flag is drawn at 32x32. pos advances by 38 whether or not an image exists,
                // so the text column does not shift when a flag is missing.
                Image ico = Program.Countries.GetCountryImage(user.Country);
                if (ico != null)
                    e.Graphics.DrawImage(ico, new Rectangle(pos, e.ClipRectangle.Top + 10, 32, 32), new Rectangle(0, 0, ico.Width, ico.Height), GraphicsUnit.Pixel);
                pos += 38;
               

                Font titleF = new Font("Arial", 16f, FontStyle.Bold);
                Font subtitleF = new Font("Arial", 9f, FontStyle.Bold);
                SolidBrush SubTitleB = new SolidBrush(Color.Gold);
                SolidBrush ContentB = new SolidBrush(Color.White);

                // The title is first and last name when a last name is set, otherwise the user
                // name.
                string str1 = user.UserName;
                if (!string.IsNullOrEmpty(user.LastName))
                    str1 = user.FirstName + " " + user.LastName;

                
                Size sz1 = TextRenderer.MeasureText(str1, titleF);
                e.Graphics.DrawString(str1, titleF, new SolidBrush(Color.Gold), new PointF(pos, e.ClipRectangle.Top + 13));
                // While GID is not positive, only the title and a status line are drawn. The
                // button rectangles keep their previous values, or stay Empty if never laid out.
                if (user.GID <= 0)
                {
                    e.Graphics.DrawString("Synchonization is runnning...", subtitleF, new SolidBrush(Color.White), new PointF(pos, e.ClipRectangle.Top + 13 + sz1.Height));
                    return;
                }
                ;
                // pos1/pos2 are the x/y of the first detail row, just below the title. pos3 is the
                // x of the second row. Both rows start 4 px right of the title.
                int pos1 = pos + 4;
                int pos2 = e.ClipRectangle.Top + 13 + sz1.Height + 2;
                int pos3 = pos1;
                pos += sz1.Width;

                Font buttonF = new Font("Arial", 10f, FontStyle.Bold);
                Size szb1 = TextRenderer.MeasureText(Resource.UserButtonEdit, buttonF);
                Size szb2 = TextRenderer.MeasureText(Resource.UserButtonDelete, buttonF);
                // Button sizes are the measured caption sizes doubled. wRect takes the wider of
                // the two, so both buttons have equal width.
                szb1.Width *= 2; szb1.Height *= 2;
                szb2.Height *= 2; szb2.Width *= 2;
                

                int wRect = szb1.Width;
                if (szb2.Width > wRect) wRect = szb2.Width;

                // The buttons are stacked and right-aligned 15 px from the edge, and vertically
                // centred as a pair with a 5 px gap. With height 80 and buttons of height 30, the
                // top is (80-65)/2=7, so edit sits at Y+7 and delete at Y+42.
                rectButtonEdit = new Rectangle(e.ClipRectangle.X + e.ClipRectangle.Width - wRect - 15, e.ClipRectangle.Y + (e.ClipRectangle.Height - (szb2.Height + szb1.Height + 5)) / 2 , wRect, szb1.Height);
                rectButtonDel = new Rectangle(e.ClipRectangle.X + e.ClipRectangle.Width - wRect - 15, e.ClipRectangle.Y + (e.ClipRectangle.Height - (szb2.Height + szb1.Height + 5)) / 2 + szb1.Height + 5, wRect, szb2.Height);

                Size szs = TextRenderer.MeasureText(Resource.UserName, subtitleF);
                Size szc = TextRenderer.MeasureText(user.UserName, subtitleF);
                // A label/value pair is drawn only if it ends before the delete button's left
                // edge. A skipped pair does not advance pos1, so a later shorter pair can still
                // fit.
                if (pos1 + szs.Width + szc.Width < rectButtonDel.Left)
                {
                    e.Graphics.DrawString(Resource.UserName, subtitleF, SubTitleB, new PointF(pos1, pos2));
                    pos1 += szs.Width;
                    e.Graphics.DrawString(user.UserName, subtitleF, ContentB, new PointF(pos1, pos2));
                    pos1 += szc.Width;
                }
                 szs = TextRenderer.MeasureText(Resource.UserFieldBirthDate, subtitleF);
                 szc = TextRenderer.MeasureText(user.BirthDate.ToShortDateString(), subtitleF);
                // The birth-date label height is the row height used to place the second row.
                int rowHeight = szs.Height;
                if (pos1 + szc.Width + szs.Width < rectButtonDel.Left)
                {
                    e.Graphics.DrawString(Resource.UserFieldBirthDate, subtitleF, SubTitleB, new PointF(pos1, pos2));
                    pos1 += szs.Width;
                    e.Graphics.DrawString(user.BirthDate.ToShortDateString(), subtitleF, ContentB, new PointF(pos1, pos2));
                    pos1 += szc.Width;

                }
                szs = TextRenderer.MeasureText(Resource.UserFieldWeight, subtitleF);
                string str2;
                // Metric weight is shown with one decimal, e.g. 72.5 as "72.5 kg", using the
                // current culture. Otherwise it is converted and rounded to whole pounds.
                if (Program.Units == ProgramDataUnits.Metric)
                    str2 = user.Weight.ToString("0.0 kg");
                else
                    str2 = ProgramDataUnit.ConvertWeightUnit(user.Weight, ProgramDataUnits.Metric, ProgramDataUnits.English).ToString("0 lb");
                szc = TextRenderer.MeasureText(str2, subtitleF);
                if (pos1 + szc.Width + szs.Width < rectButtonDel.Left)
                {
                    e.Graphics.DrawString(Resource.UserFieldWeight, subtitleF, SubTitleB, new PointF(pos1, pos2));
                    pos1 += szs.Width;
                    e.Graphics.DrawString(str2, subtitleF, ContentB, new PointF(pos1, pos2));
                    pos1 += szc.Width;

                }
                // In metric, height is formatted directly as whole centimetres. Otherwise it is
                // divided by 100 before conversion, multiplied by 12 and shown with two decimals
                // in the invariant culture.
                if (Program.Units == ProgramDataUnits.Metric)
                    str2 = user.Height.ToString("0 cm");
                else
                    str2 = ((double)ProgramDataUnit.ConvertHeightUnit(user.Height / 100f, ProgramDataUnits.Metric, ProgramDataUnits.English) * 12).ToString("0.00 in", System.Globalization.CultureInfo.InvariantCulture);
                szs = TextRenderer.MeasureText(Resource.UserFieldHeight, subtitleF);
                szc = TextRenderer.MeasureText(str2, subtitleF);
                if (pos1 + szc.Width + szs.Width < rectButtonDel.Left)
                {
                    e.Graphics.DrawString(Resource.UserFieldHeight, subtitleF, SubTitleB, new PointF(pos1, pos2));
                    pos1 += szs.Width;
                    e.Graphics.DrawString(str2, subtitleF, ContentB, new PointF(pos1, pos2));
                    pos1 += szc.Width;
                }
                int pos4 = pos2 + rowHeight + 2;
                // The second row shows team, city and mail, each only when non-empty. Each uses
                // the same fit test against the delete button's left edge.
                if (!string.IsNullOrEmpty(user.Team))
                {
                    szs = TextRenderer.MeasureText(Resource.UserFieldTeam, subtitleF);
                    szc = TextRenderer.MeasureText(user.Team, subtitleF);
                    if (pos3 + szc.Width + szs.Width < rectButtonDel.Left)
                    {
                        e.Graphics.DrawString(Resource.UserFieldTeam, subtitleF, SubTitleB, new PointF(pos3, pos4));
                        pos3 += szs.Width;
                        e.Graphics.DrawString(user.Team, subtitleF, ContentB, new PointF(pos3, pos4));
                        pos3 += szc.Width;

                    }
                }
                if (!string.IsNullOrEmpty(user.City))
                {
                    Size szs2 = TextRenderer.MeasureText(Resource.UserFieldCity, subtitleF);
                    Size szc2 = TextRenderer.MeasureText(user.City, subtitleF);
                    if (pos3 + szc2.Width + szs2.Width < rectButtonDel.Left)
                    {
                        e.Graphics.DrawString(Resource.UserFieldCity, subtitleF, SubTitleB, new PointF(pos3, pos4));
                        pos3 += szs2.Width;
                        e.Graphics.DrawString(user.City, subtitleF, ContentB, new PointF(pos3, pos4));
                        pos3 += szc2.Width;

                    }
                }

                if (!string.IsNullOrEmpty(user.Mail))
                {
                    Size szs2 = TextRenderer.MeasureText(Resource.UserFieldMail, subtitleF);
                    Size szc2 = TextRenderer.MeasureText(user.Mail, subtitleF);
                    if (pos3 + szc2.Width + szs2.Width < rectButtonDel.Left)
                    {
                        e.Graphics.DrawString(Resource.UserFieldMail, subtitleF, SubTitleB, new PointF(pos3, pos4));
                        pos3 += szs2.Width;
                        e.Graphics.DrawString(user.Mail, subtitleF, ContentB, new PointF(pos3, pos4));
                        pos3 += szc2.Width;

                    }
                }

            }
            catch (Exception ex)
            {
                Program.ProgramError(ex);
            }
        }
    }
}
