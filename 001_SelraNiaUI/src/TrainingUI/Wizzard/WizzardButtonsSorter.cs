/*
 * Compares wizard buttons by StepPosition alone, so sorting with it puts them in ascending step
 * order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SelraNia.UI.TrainingUI.Wizzard
{
    public class WizzardButtonsSorter: IComparer<WizzardButton>
    {
        public  int Compare(WizzardButton a, WizzardButton b)
        {
            
            return a.StepPosition.CompareTo(b.StepPosition);
        }

     
    }
}
