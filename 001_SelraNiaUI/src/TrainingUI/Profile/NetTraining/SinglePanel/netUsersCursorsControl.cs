/*
 * Keeps one cursor control per other rider in a networked profile ride, keyed by race number, plus
 * an image of the cursor icon with that number drawn on it. RefreshRideData drives everything: for
 * each rider who is not one of the training's own users, it sets the map position, creates the
 * control and image the first time the rider appears, and moves the control so it points at the
 * rider's distance on the profile. Riders missing from the ride are disposed. GoogleProblem
 * decides how new cursors are shown, and while it is set, GoogleLayerVisible, UpdateGoogleRegion
 * and DrawCursorsIntoImage do nothing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Training.Profile;
using Data.User;
using Data.NetTraining.NetProfileRide;
using SelraNia.UI.GE;
using SelraNia.UI.GE.Controls;
using SelraNia.UI.TrainingUI.Profile.TrainingBody;
using System.Drawing.Imaging;
using System.Windows.Forms;
using GoogleEarth.UI;

namespace SelraNia.UI.TrainingUI.Profile.NetTraining.SinglePanel
{
    /// <summary>
    /// Архитектура хранения и отображения курсоров
    /// </summary>
    public class netUsersCursorsControl
    {
        /// <summary>
        /// Графический профиль нетеры
        /// </summary>
        #region ProfileBox

        private singleProfileBox profileBox;

        #endregion

        /// <summary>
        /// Layer flag copied onto each newly created cursor and pushed to existing ones by the
        /// GoogleLayerVisible setter.
        /// </summary>
        private bool googleVisible = false;
        private ProfileTraining training;

        
        
        
        /// <summary>
        /// Гугл
        /// </summary>
        #region Google

        private GEPanel google;
        
        /// <summary>
        /// Есть проблемы с гуглом
        /// </summary>
        private bool geProblem = false;

        /// <summary>
        /// Есть проблемы с Google
        /// </summary>
        /// <value>При наличии проблем курсоры не будут отображаться вообще, так как их, видимо, затеняет Google</value>
        public bool GoogleProblem
        {
            get { return geProblem; }
            // Changing this only affects cursors created later in RefreshRideData; existing
            // cursors keep the display mode they were built with.
            set { geProblem = value; }
        }

        #endregion

        
        
        
        
        /// <summary>
        /// Курсоры
        /// </summary>
        #region Cursors

        private Dictionary<int, NetProfileCursorRider> controls = new Dictionary<int, NetProfileCursorRider>();
        /// <summary>
        /// Uses the same keys as controls: entries are added and removed together, and Dispose
        /// looks up an image by each control's RaceNumber.
        /// </summary>
        private Dictionary<int, Image> images = new Dictionary<int, Image>();

        public netUsersCursorsControl(singleProfileBox profileBox,ProfileTraining trn)
        {
            training = trn;
            this.profileBox = profileBox;
        }

        public void BringToFront()
        {
            // The loop walks an array copy of the values rather than the live dictionary.
            NetProfileCursorRider[] ctrls = new NetProfileCursorRider[controls.Count];
            controls.Values.CopyTo(ctrls, 0);
            foreach (NetProfileCursorRider itm in ctrls)
            {
                itm.BringToFront();
            }
        }

        /// <summary>
        /// Гугл-вью
        /// </summary>
        public GEPanel Google
        {
            get { return google; }
            set
            {
                // Existing cursors get the new panel here; cursors created later get it in
                // RefreshRideData, but only when there is no Google problem.
                google = value;
                NetProfileCursorRider[] ctrls = new NetProfileCursorRider[controls.Count];
                controls.Values.CopyTo(ctrls, 0);
                foreach (NetProfileCursorRider itm in ctrls)
                {
                    itm.Google = google;
                }
            }
        }

        /// <summary>
        /// Обновляем данные (дистанции)
        /// </summary>
        /// <param name="ride"></param>
        public void RefreshRideData(NetProfileRide ride)
        {
            // lRiders starts as every known race number, and each rider seen in this ride is
            // removed from it. The numbers left at the end belong to riders who dropped out, and
            // they are disposed below.
            int[] riders = new int[controls.Count];
            controls.Keys.CopyTo(riders, 0);

            List<int> lRiders = new List<int>();
            lRiders.AddRange(riders);

            foreach (NetProfileRider rdr in ride.Riders)
            {
                // Если этот райдер - это мы, то пропускаем
                Data.User.User[] users = training.Users;
                // A rider whose GID matches any local training user is skipped entirely: no map
                // position is set and no cursor is made.
                bool skipThisRider = false;
                foreach (Data.User.User usr in users)
                {
                    if (usr.GID == rdr.GID)
                    {
                        skipThisRider = true;
                        break;
                    }
                }

                if (skipThisRider) continue ;

                // Устанавливаем позицию на карте
                GoogleEarth.UI.GooglePlug.MainInstance.GoogleMapsControl.SetNetRacerPosition(rdr.RaceNumber, rdr.Distance);
                
                
                NetProfileCursorRider cur = null;
                // A known rider reuses its cursor and is ticked off the removal list.
                if (lRiders.Contains(rdr.RaceNumber))
                {
                    cur = controls[rdr.RaceNumber];
                    lRiders.Remove(rdr.RaceNumber);
                }
                else
                {
                    // Добавляем
                    cur = new NetProfileCursorRider(rdr.RaceNumber);
                    controls.Add(rdr.RaceNumber, cur);

                    // The numbered image is stored for GetRacerImage and DrawCursorsIntoImage.
                    Image imgCursor =
                        NetProfileRider.GenerateRaceNumberImage(Resource.NetProfileCursorIcon,
                                                                rdr.RaceNumber);
                    images.Add(rdr.RaceNumber, imgCursor);


                    cur.Size = new Size(32, 32);



                    // The cursor becomes a sibling of the profile box, so its Location is in the
                    // coordinates of the profile box's parent.
                    profileBox.Parent.Controls.Add(cur);

                    // With a Google problem, the image becomes the control's stretched background
                    // and the cursor is shown at once with the Google layer off. Otherwise it
                    // starts hidden, tied to the Google panel, and follows googleVisible.
                    if (geProblem)
                    {
                        cur.BackgroundImage = imgCursor;
                        cur.BackgroundImageLayout = ImageLayout.Stretch;

                        cur.UpdateRegionTransparency(true);
                        cur.googleLayerVisible = false;
                        cur.Visible = true;
                    }
                    else
                    {
                        cur.Visible = false;
                        cur.Google = google;
                        cur.googleLayerVisible = googleVisible;
                    }
                }

                // обновляем позицию
                Point curPoint =
                    profileBox.ProfileWindow.PointToScreen(profileBox.ProfileWindow.GetPointFromDest(rdr.Distance));
                // The anchor is the control's bottom-centre on screen; shifting Location by target
                // minus anchor puts that point on the target, one pixel further right. Example: at
                // Location (100,50) with size 32×32, anchor (416,382) and target (430,370) give
                // (100+430−416+1, 50+370−382) = (115,38).
                Point curAnkor = cur.PointToScreen(new Point(cur.Width / 2, cur.Height));

                Point curPos = cur.Location;
                Point newLocation = new Point(curPos.X + curPoint.X - curAnkor.X+1, curPos.Y + curPoint.Y - curAnkor.Y);
                // Location and the Google region change only on a real move, but BringToFront runs
                // for every rider on each refresh.
                if (newLocation != cur.Location)
                {
                    cur.Location = newLocation;
                    if (cur != null)
                        cur.UpdateGoogleRegion();
                }

                cur.BringToFront();
            }

            // Disposes the control and image of each rider absent from this ride and drops both
            // entries.
            foreach (int remRider in lRiders)
            {
                NetProfileCursorRider cur = controls[remRider];
                cur.Dispose();
                controls.Remove(remRider);

                images[remRider].Dispose();
                images.Remove(remRider);
                // Удаляем
            }
        }

        /// <summary>
        /// Показ курсоров поверх Гугла
        /// </summary>
        public bool GoogleLayerVisible
        {
            get { return googleVisible; }
            set
            {
                // While there is a Google problem the value is ignored and googleVisible keeps its
                // old state.
                if (geProblem) return;
                googleVisible = value;

                NetProfileCursorRider[] ctrls = new NetProfileCursorRider[controls.Count];
                controls.Values.CopyTo(ctrls, 0);
                foreach (NetProfileCursorRider itm in ctrls)
                {
                    itm.googleLayerVisible = googleVisible;
                }
            }
        }

        /// <summary>
        /// Disposes every control together with the image under its RaceNumber, then empties both
        /// dictionaries. A control with no matching image would throw KeyNotFoundException.
        /// </summary>
        public void Dispose()
        {
            NetProfileCursorRider[] ctrls = new NetProfileCursorRider[controls.Count];
            controls.Values.CopyTo(ctrls, 0);
            foreach (NetProfileCursorRider crt in ctrls)
            {
                crt.Dispose();
                images[crt.RaceNumber].Dispose();
            }
            images.Clear();
            controls.Clear();
        }

        public void UpdateGoogleRegion()
        {
            if (geProblem) return;

            NetProfileCursorRider[] ctrls = new NetProfileCursorRider[controls.Count];
            controls.Values.CopyTo(ctrls, 0);
            foreach (NetProfileCursorRider itm in ctrls)
            {
                itm.UpdateGoogleRegion();
            }
        }

        /// <summary>
        /// Получает паттерн гоночника
        /// </summary>
        /// <param name="raceNum"></param>
        /// <returns></returns>
        public Image GetRacerImage(int raceNum)
        {
            // Returns null for a number with no cursor, such as a local user or a rider before its
            // first refresh.
            if (!images.ContainsKey(raceNum)) return null;
            return images[raceNum];
        }
        #endregion



        /// <summary>
        /// Рисует курсоры поверх графика
        /// </summary>

        public void DrawCursorsIntoImage(Graphics g)
        {
            if (geProblem) return;

            NetProfileCursorRider[] ctrls = new NetProfileCursorRider[controls.Count];
            controls.Values.CopyTo(ctrls, 0);

            foreach (NetProfileCursorRider crt in ctrls)
            {
                if (images.ContainsKey(crt.RaceNumber))
                {
                    // The scales map the parent form's size onto the clip: with a clip 800 wide
                    // and a form 1600 wide, wScale is 0.5, so a cursor at Left 400 and 32 wide is
                    // drawn at x 200 and 16 wide.
                    float wScale = g.VisibleClipBounds.Width / crt.ParentForm.Width;
                    float hScale = g.VisibleClipBounds.Height / crt.ParentForm.Height;

                    Image img = images[crt.RaceNumber];

                    g.DrawImage(img, new RectangleF((float)crt.Left * wScale, (float)crt.Top * hScale,
                                                   (float)crt.Width * wScale, (float)crt.Height * hScale),
                                new RectangleF(0, 0, (float)img.Width, (float)img.Height),
                                GraphicsUnit.Pixel);
                }
            }
        }
    }
}
