/*
 * Start control for a training: BeginStartCounting starts a count, OnStart is the start signal,
 * and GEControl is the element to display.
 */
using System;

namespace SelraNia.UI.TrainingUI.Profile.TrainingBody
{
    public interface ISemaphoreControl 
    {

        event EventHandler OnStart;
        void BeginStartCounting();
        SelraNia.UI.GE.Controls.GEControlElement GEControl { get; }

    }
}
