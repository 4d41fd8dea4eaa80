/*
 * Builds ranked rows for a list of split times. SplitTime pairs one split with the track record it
 * came from. Each list item shows "position. nick" with the record's country image in one sub-item
 * and the split's short time in another. SplitTimeSorter orders SplitTime values by split seconds,
 * so a sorted list can then be numbered as positions.
 */
using System;
using System.Collections.Generic;
using SelraNia.UI.GraphicList;
using Data.Track;
using Data;

namespace SelraNia.UI.TrainingUI.Profile.TrainingBody.SplitResultList
{
    public class splitResultGraphicListItem : GraphicListItem
    {
        private GraphicListSubItem subName;
        private GraphicListSubItem subTime;
        private SplitTime time;
        private int pos;

        public SplitTime RecordTime
        {
            get { return time; }
        }

        public int Position
        {
            get { return pos; }
            set
            {
                pos = value;
                // Format index {1} is the position, so it comes first: position 3 and nick "Ann"
                // give "3. Ann".
                subName.Text = string.Format("{1}. {0}",time.Record.UserNick,pos);

                CallChange();
            }
        }


        public splitResultGraphicListItem(SplitTime spm,int pos)
        {
            this.pos = pos;
            time = spm;

            subName = new GraphicListSubItem();
            subTime = new GraphicListSubItem();

            subName.Text = string.Format("{1}. {0}", time.Record.UserNick, pos);
            subName.Image = Program.Countries.GetCountryImage(time.Record.UserCountry);

            subTime.Text = Utils.GetShortestTime(time.Split.Time,1);

            // The name column sorts by the position given at construction, while the time column
            // sorts by raw seconds.
            subName.SortValue = pos;
            subTime.SortValue = time.Split.TimeInSeconds;


            Add(subName);
            Add(subTime);
        }


    }

    public class SplitTime
    {
        public delegate void SplitTimeAction(SplitTime s, int position, string splitName, double recordTime);

        private trackRecord rec;
        private TrackRecordSplit split;

        public SplitTime(TrackRecordSplit s, trackRecord r)
        {
            rec = r;
            split = s;
        }

        public TrackRecordSplit Split
        {
            get { return split; }
        }

        public trackRecord Record
        {
            get { return rec; }
        }
    }
    public class SplitTimeSorter : IComparer<SplitTime>
    {

        #region IComparer Members

        public int Compare(SplitTime a, SplitTime b)
        {
            // Ascending order, so the fastest split comes first, and equal times compare as 0.
            return a.Split.TimeInSeconds.CompareTo(b.Split.TimeInSeconds);
        }

        #endregion
    }
}
