/*
 * Checks that a wizard header orders its step buttons by StepPosition and leaves hidden steps out
 * of WizzardSteps. It also checks that only one step can be active at a time.
 */
using SelraNia.UI.TrainingUI.Wizzard;
using Xunit;

namespace SelraNia.Tests.UI
{
    [Collection("UI")]
    public class WizzardTests
    {
        [Fact]
        public void StepsFollowTheirPositionsAndOneIsActive()
        {
            using (WizzardHeader header = new WizzardHeader())
            {
                WizzardButton user = new WizzardButton { StepPosition = 3 };
                WizzardButton dev = new WizzardButton { StepPosition = 1 };
                WizzardButton calib = new WizzardButton { StepPosition = 2 };
                header.Controls.Add(user);
                header.Controls.Add(dev);
                header.Controls.Add(calib);
                // The buttons are added with positions 3, 1 and 2 and come back sorted as 1, 2, 3.
                Assert.Equal(new[] { dev, calib, user }, header.WizzardSteps);

                // A hidden step drops out and the next takes its place.
                calib.Visible = false;
                user.StepPosition = 2;
                Assert.Equal(new[] { dev, user }, header.WizzardSteps);

                // Activating the second step clears the first one, so the header keeps a single
                // active step.
                header.WizzardSteps[0].StepActive = true;
                header.WizzardSteps[1].StepActive = true;
                Assert.False(dev.StepActive);
                Assert.True(user.StepActive);
            }
        }
    }
}
