/*
 * Keeps a list of device profiles that reports additions, removals and edits. Add and Remove
 * attach and detach one shared handler on each profile's onChange, and that handler re-raises the
 * change as ProfileChanged. Clear goes through Remove, so every profile is unhooked and reported,
 * and Add ignores duplicates.
 */
using System;
using System.Collections.Generic;

namespace Device.TalroDor
{
    /// <summary>
    /// Liste reprezentujici zarizeni z hlediska metod --> bude pouzivat vsechny druhy TalroDorDeviceProfile
    /// </summary>
    public class TalroDorDeviceList : List<TalroDorDeviceProfile>
    {
        public event TalroDorDeviceProfileAction ProfileChanged;
        public event TalroDorDeviceProfileAction ProfileAdded;
        public event TalroDorDeviceProfileAction ProfileRemoved;

        /// <summary>
        /// One delegate instance is reused for both += and -= so Remove detaches exactly what Add
        /// attached.
        /// </summary>
        private TalroDorDeviceProfileAction changeHandler;
        public TalroDorDeviceList()
        {
            changeHandler = new TalroDorDeviceProfileAction(profile_onChange);
        }

        #region Private Methods

        private void profile_onChange(TalroDorDeviceProfile p)
        {
            if (ProfileChanged != null)
            {
                ProfileChanged(p);
            }
        }

        #endregion

        /// <summary>
        /// These members hide the List methods rather than override them. Calls through a
        /// List&lt;TalroDorDeviceProfile&gt; reference, and other List methods such as Insert, skip
        /// the hook-up and the events.
        /// </summary>
        public new void Add(TalroDorDeviceProfile p)
        {
            if (this.Contains(p))
            {
                return;
            }
            base.Add(p);
            p.onChange += changeHandler;
            if (ProfileAdded != null)
            {
                ProfileAdded(p);
            }
        }

        public new void Clear()
        {
            while (this.Count > 0)
            {
                Remove(this[0]);
            }
        }

        public new bool Remove(TalroDorDeviceProfile p)
        {
            if (!base.Contains(p))
            {
                return false;
            }
            base.Remove(p);
            p.onChange -= changeHandler;
            if (ProfileRemoved != null)
            {
                ProfileRemoved(p);
            }
            return true;
        }
    }
}
