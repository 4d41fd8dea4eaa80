/*
 * Builds one list row for a split result: six sub-items, each with display text or an image and a
 * sort value, filled from the position arguments, the split's record and the leader's time, then
 * added in a fixed order.
 */
using System;

using SelraNia.UI.GraphicList;
using System.Drawing;
using SelraNia.UI.TrainingUI.Profile.TrainingBody.SplitResultList;
using Data;

namespace SelraNia.UI.TrainingUI.Profile.TrainingMultiBody.SplitBox {
    public class MultiSplitRecordListItem : GraphicListItem {
        GraphicListSubItem subPos = new GraphicListSubItem();
        GraphicListSubItem subRaceNum = new GraphicListSubItem();
        GraphicListSubItem subName = new GraphicListSubItem();
        GraphicListSubItem subTime = new GraphicListSubItem();
        GraphicListSubItem subLoss = new GraphicListSubItem();
        GraphicListSubItem subTotPos = new GraphicListSubItem();

        public MultiSplitRecordListItem(int pos,int totpos,int raceNum,TimeSpan frstTime, SplitTime s) {
            subPos.Text = pos.ToString() + ".";
            subPos.SortValue = pos;

            // The image is fetched by resource name, so raceNum 3 asks for "racer3".
            subRaceNum.Image = (Image)UserPanel.Resource.ResourceManager.GetObject(String.Format("racer{0}", raceNum));
            subRaceNum.SortValue = raceNum;

            subName.Text = s.Record.UserNick;
            subName.Image = Program.Countries.GetCountryImage(s.Record.UserCountry);
            subName.SortValue = s.Record.UserNick;
            subTime.Text = Utils.GetShortestTime(s.Split.Time,2);
            subTime.SortValue = s.Split.Time;
            if (pos == 1) {
                subLoss.Text = "";
                subLoss.SortValue = 0;
            } else {
                // A split of 65.3 s against a first time of 63.1 s gives a gap of 2.2 s, shown
                // with a leading plus.
                TimeSpan loss = s.Split.Time.Subtract(frstTime);
                subLoss.Text = "+" + Utils.GetShortestTime(loss,2);
                // Sorts by split time; with one shared first time this orders rows as the gap
                // would.
                subLoss.SortValue = s.Split.Time;
            }
            
            subTotPos.Text = "[" + totpos.ToString() + ".]";
            subTotPos.SortValue = totpos;

            Add(subPos);
            Add(subRaceNum);
            Add(subName);
            Add(subTime);
            Add(subLoss);
            Add(subTotPos);
        }
    }
}
