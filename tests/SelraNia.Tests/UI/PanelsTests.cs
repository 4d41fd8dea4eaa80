/*
 * Checks two custom panel controls inside a shown form. The first is an overlay whose clip region
 * cuts away everything drawn in its background colour. The second is a tab control that keeps its
 * pages sorted by PanelIndex and activates one page at a time.
 */
using System.Drawing;
using System.Windows.Forms;
using SelraNia.UI.Panels;
using SelraNia.UI.Tab;
using Xunit;

namespace SelraNia.Tests.UI
{
    [Collection("UI")]
    public class PanelsTests
    {
        [Fact]
        public void TransparencyRegionKeepsOnlyWhatIsNotTheKeyColour()
        {
            using (Form f = new Form())
            {
                TrasparencyRegionControl overlay = new TrasparencyRegionControl();
                // The back colour is the key colour, so the overlay's bare surface must fall
                // outside the region while the red label stays inside.
                overlay.BackColor = Color.FromArgb(0, 1, 0);
                overlay.Size = new Size(100, 40);
                overlay.Controls.Add(new Label { BackColor = Color.Red, Location = new Point(10, 10), Size = new Size(20, 20) });
                f.Controls.Add(overlay);
                // Showing the form and pumping messages lets the overlay and its label exist on
                // screen before the region is built.
                f.Show();
                Application.DoEvents();

                overlay.UpdateRegionTransparency(true);
                using (Graphics g = f.CreateGraphics())
                {
                    // Point (15,15) lies inside the label, which spans 10 to 30 on both axes.
                    // Point (80,5) is bare overlay background.
                    Assert.True(overlay.Region.IsVisible(15, 15, g));
                    Assert.False(overlay.Region.IsVisible(80, 5, g));
                }
            }
        }

        [Fact]
        public void TabShowsOnePageAndKeepsPagesInIndexOrder()
        {
            using (GraphicTab tab = new GraphicTab())
            {
                GraphicTabPanel second = new GraphicTabPanel { PanelIndex = 2 };
                GraphicTabPanel first = new GraphicTabPanel { PanelIndex = 1 };
                GraphicTabPanel activated = null;
                first.OnActivate += p => activated = p;
                // The pages are added in the order 2 then 1, and the assertion shows the
                // collection reorders them to 1 then 2.
                tab.Panels.Add(second);
                tab.Panels.Add(first);
                Assert.Equal(new[] { first, second }, tab.Panels);

                tab.ActivatePanel(first);
                Assert.Same(first, activated);
                Assert.Same(first, tab.ActivePanel);
            }
        }
    }
}
