/*
 * Draws a track's altitude profile into a new 32-bit ARGB bitmap one pixel smaller than rect in
 * each direction. Both overloads of the drawing pass share one scaling: the vertical span is
 * widened to at least 1000 altitude units, and a fifth of that span is added as padding below and
 * above. Distance is scaled so that the last altitude point lands on the right edge, and the
 * points are closed into a polygon along the bottom edge and then filled. GenerateProfile2 adds a
 * transparent-background option and draws the polygon outline only when frame is set. The caller
 * owns the returned bitmap.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Data.Track
{
    /// <summary>
    /// grafika tratu
    /// </summary>
    public static class TrackGraphic
    {

        public static Bitmap GenerateProfile(Rectangle rect,Track track)
        {
            // Supplies a fixed fill colour, outline colour and background colour, and turns the
            // frame on.
            return GenerateProfile(rect,track,
                                Color.FromArgb(105,182,54),
                                Color.FromArgb(66,66,66),
                                Color.FromArgb(28,28,28),true);
        }

           /// <summary>
        /// zNERGUJE BITMAPU S PROFILEM TRATU
        /// </summary>
        /// <param name="rect">Velikost bitamapy s profilem</param>
        /// <param name="track">Trat</param>
        /// <returns>Bitmapa s profilem trate</returns>
        public static Bitmap GenerateProfile(Rectangle rect, Track track,Color clrProfile, Color clrRamecek,Color clrIn,bool frame)
        {
            int maxAlt=(int) track.MaxAltitude;
            int minAlt=(int) track.MinAltitude;

            int xsize=rect.Width-1;
            int ysize=rect.Height-1;

            // The last point's distance is taken as the total length, so the points must be in
            // ascending distance order; an empty AltitudePoints list throws here.
            int dst=(int) track.AltitudePoints[track.AltitudePoints.Count-1].Distance;

            // Swaps the bounds so that the span below is never negative.
            if (maxAlt<minAlt)
            {
                int swap=maxAlt;
                maxAlt=minAlt;
                minAlt=swap;
            }

            int altDst=maxAlt-minAlt;

            // Flat tracks get at least a 1000-unit span so small bumps are not stretched to full
            // height. For example, min 200 and max 500 give a span of 300, which becomes 1000 with
            // max raised to 1200.
            if (altDst<1000)
            {
                altDst=1000;
                maxAlt=minAlt+1000;
            }


            // Pads by a fifth of the span on each side. Continuing the example, 1000/5 = 200 gives
            // min 0, max 1400 and altDst 1400, so with ysize 100 kofY is about 0.0714 and altitude
            // 200 maps to y ≈ 85.7.
            int Rezerva=altDst;
            minAlt-=Rezerva / 5;
            maxAlt+=Rezerva / 5;
            altDst=maxAlt-minAlt;

            // nyni mame prepocitat do Rect suradnic profilu
            float kofX=(float) xsize /(float) dst;
            float kofY=(float) (((float)ysize )/(float)altDst);
            

            // vytvorim bitmapu
            Bitmap res=new Bitmap(xsize,ysize,PixelFormat.Format32bppArgb);
            Graphics grl=Graphics.FromImage(res);

            
            grl.InterpolationMode=InterpolationMode.HighQualityBicubic;
            


            grl.Clear(clrIn);
            SolidBrush rp=new SolidBrush(clrProfile);

            System.Drawing.PointF [] p=new PointF[1+(track.AltitudePoints.Count)+1];
            // The polygon starts at the bottom-left corner so the fill reaches down to the bottom
            // edge under the profile line.
            p[0].Y=ysize-1;
            p[0].X=0;
            int i=1;
            foreach(AltitudePoint ap in track.AltitudePoints)
            {
                // Bitmap y grows downward, so the scaled height above minAlt is subtracted from
                // ysize.
                p[i].Y=ysize-((float) (((float)ap.Altitude-(float)minAlt))*kofY);
                p[i].X=((float) ap.Distance)*kofX;
                ++i;
            }
            // Ends at the bottom-right corner to close the polygon.
            p[p.Length-1].X=xsize-1;
            p[p.Length-1].Y=ysize-1;
            grl.FillPolygon(rp,p);
            grl.SmoothingMode=SmoothingMode.AntiAlias;
            grl.CompositingQuality=System.Drawing.Drawing2D.CompositingQuality.HighQuality;

            // The outline is drawn after antialiasing is turned on, so only the line is smoothed
            // and the fill is not.
            grl.DrawPolygon(new Pen(clrRamecek,1),p);

            // The line is redrawn one pixel and then two pixels higher with alpha 100 and 20,
            // which gives a fading halo above the profile.
            grl.TranslateTransform(0,-1);
            grl.DrawLines(new Pen(Color.FromArgb(100,clrRamecek),1),p);

            grl.TranslateTransform(0,-1);
            grl.DrawLines(new Pen(Color.FromArgb(20,clrRamecek),1),p);
            
            // Undoes the two upward shifts so the frame rectangle is drawn at the true origin.
            grl.TranslateTransform(0,2);

            if (frame)
                grl.DrawRectangle(new Pen(clrRamecek),new Rectangle(0,0,res.Width-1,res.Height-1));

            grl.SmoothingMode=SmoothingMode.None;
            grl.Dispose();
            return res;
        }


        /// <summary>
        /// zNERGUJE BITMAPU S PROFILEM TRATU
        /// </summary>
        /// <param name="rect">Velikost bitamapy s profilem</param>
        /// <param name="track">Trat</param>
        /// <returns>Bitmapa s profilem trate</returns>
        public static Bitmap GenerateProfile2(Rectangle rect, Track track, Color clrProfile, Color clrRamecek, Color clrIn, bool frame,bool bTransparentBackground)
        {
            int maxAlt = (int)track.MaxAltitude;
            int minAlt = (int)track.MinAltitude;

            int xsize = rect.Width - 1;
            int ysize = rect.Height - 1;

            int dst = (int)track.AltitudePoints[track.AltitudePoints.Count - 1].Distance;

            if (maxAlt < minAlt)
            {
                int swap = maxAlt;
                maxAlt = minAlt;
                minAlt = swap;
            }

            int altDst = maxAlt - minAlt;

            if (altDst < 1000)
            {
                altDst = 1000;
                maxAlt = minAlt + 1000;
            }


            int Rezerva = altDst;
            minAlt -= Rezerva / 5;
            maxAlt += Rezerva / 5;
            altDst = maxAlt - minAlt;

            // nyni mame prepocitat do Rect suradnic profilu
            float kofX = (float)xsize / (float)dst;
            float kofY = (float)(((float)ysize) / (float)altDst);


            // vytvorim bitmapu
            Bitmap res = new Bitmap(xsize, ysize, PixelFormat.Format32bppArgb);
            Graphics grl = Graphics.FromImage(res);


            grl.InterpolationMode = InterpolationMode.HighQualityBicubic;


            SolidBrush rp;

           
            // A transparent background pairs with the fill colour at alpha 128, so whatever lies
            // beneath the bitmap shows through the profile.
            if (bTransparentBackground)
            {
                grl.Clear(Color.FromArgb(0, 255, 255, 255));
                rp = new SolidBrush(Color.FromArgb(128, clrProfile.R, clrProfile.G, clrProfile.B));
            }
            else
            {
                grl.Clear(clrIn);
                rp = new SolidBrush(clrProfile);
            }

            System.Drawing.PointF[] p = new PointF[1 + (track.AltitudePoints.Count) + 1];
            p[0].Y = ysize - 1;
            p[0].X = 0;
            int i = 1;
            foreach (AltitudePoint ap in track.AltitudePoints)
            {
                p[i].Y = ysize - ((float)(((float)ap.Altitude - (float)minAlt)) * kofY);
                p[i].X = ((float)ap.Distance) * kofX;
                ++i;
            }
            p[p.Length - 1].X = xsize - 1;
            p[p.Length - 1].Y = ysize - 1;
            grl.FillPolygon(rp, p);
            grl.SmoothingMode = SmoothingMode.AntiAlias;
            grl.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;

            // Unlike GenerateProfile, the closed outline, including its bottom edge, is drawn only
            // when frame is set; the halo lines are always drawn.
            if (frame) grl.DrawPolygon(new Pen(clrRamecek, 1), p);

            grl.TranslateTransform(0, -1);
            grl.DrawLines(new Pen(Color.FromArgb(100, clrRamecek), 1), p);

            grl.TranslateTransform(0, -1);
            grl.DrawLines(new Pen(Color.FromArgb(20, clrRamecek), 1), p);

            grl.TranslateTransform(0, 2);

            if (frame)
                grl.DrawRectangle(new Pen(clrRamecek), new Rectangle(0, 0, res.Width - 1, res.Height - 1));

            grl.SmoothingMode = SmoothingMode.AntiAlias;
            grl.Dispose();
            return res;
        }
    }
}
