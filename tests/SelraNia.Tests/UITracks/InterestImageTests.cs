/*
 * Checks the photo viewer of a route's interesting points, using four points, of which the second
 * has no image. The viewer is built on the third point with an 800 x 600 bitmap and a size limit.
 * The test checks the fitted size, then calls the private Next and Prev click handlers by
 * reflection and records the points the viewer reports.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using Data.Track;
using SelraNia.UI.Tracks.LocalDetail.InterestPlace;
using Xunit;

namespace SelraNia.Tests.UITracks
{
    /// <summary>
    /// The photo viewer of a route's interesting points.
    /// </summary>
    [Collection("UI")]
    public class InterestImageTests
    {
        static InterestingPoint Point(double distance, string image)
        {
            InterestingPoint p = new InterestingPoint(distance, "P" + distance);
            p.Image = image;
            return p;
        }

        /// <summary>
        /// Invokes a private click handler by name, passing the viewer itself as sender.
        /// </summary>
        static void Click(InterestImageControl viewer, string handler)
        {
            typeof(InterestImageControl).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(viewer, new object[] { viewer, System.EventArgs.Empty });
        }

        [Fact]
        public void ViewerFitsThePhotoAndStepsToTheNeighboursWithPhotos()
        {
            Track route = new Track();
            InterestingPoint first = Point(100, "a.png"), plain = Point(200, null), middle = Point(300, "b.png"), last = Point(400, "c.png");
            route.InterestingPoints.Add(first);
            route.InterestingPoints.Add(plain);
            route.InterestingPoints.Add(middle);
            route.InterestingPoints.Add(last);

            using (Bitmap photo = new Bitmap(800, 600))
            using (InterestImageControl viewer = new InterestImageControl(route, middle, photo, new Size(367, 248)))
            {
                // Fitted into the limit with its proportions kept, plus the frame.
                Assert.Equal(new Size(334, 252), viewer.IdealSize);

                List<InterestingPoint> shown = new List<InterestingPoint>();
                viewer.OnInterestingPointSelect += delegate (InterestingPoint p) { shown.Add(p); };
                Click(viewer, "pnlNext_Click");
                Click(viewer, "pnlPrev_Click");
                // Both steps start from middle, so reporting a point does not move the viewer:
                // Next gives last, and Prev skips plain, which has no image, and gives first.
                Assert.Equal(new[] { last, first }, shown);
            }
        }
    }
}
