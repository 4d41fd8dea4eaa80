/*
 * A split box gives hosts its Control to place and reports its detail state and whether splits are
 * enabled.
 */
using System;
using System.Windows.Forms;

namespace SelraNia.UI.TrainingUI.Profile.TrainingBody.SplitResultList
{
    public interface ISplitBox
    {
        /// <summary>
        /// OnDetailEntered is an event only; the current state is read through SplitDetailActive.
        /// </summary>
        event EventHandler OnDetailEntered;
        bool SplitDetailActive { get; }
        Control Control { get; }

        bool SplitsEnabled { get; }
    }
}
