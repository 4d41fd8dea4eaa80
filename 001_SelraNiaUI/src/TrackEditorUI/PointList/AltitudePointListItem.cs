using System.Drawing;
using Data;
using Data.Track;
using SelraNia.UI.GraphicList;
using SelraNia.UI.GraphicList.GraphicRegionList.SubItemRegionList;

namespace SelraNia.UI.TrackEditorUI.PointList
{
    /// <summary>
    /// One route point in the editor's point list: distance, altitude (with its lock and key
    /// marks) and the slope from the point before, whose cell opens the altitude and optimise
    /// dialogs. The row's selection is the point's selection.
    /// </summary>
    public class AltitudePointListItem : GraphicRegionListItemWithSubItems
    {
        private AltitudePoint point;
        private TrackPoint.TrackPointAction handlerChange;
        private TrackPoint.TrackPointAction handlerSelect;
        private GraphicListSubItem subDist = new GraphicListSubItem();
        private GraphicListSubItem subAlt = new GraphicListSubItem();
        private AltitudePointListSubItemSlope subSlope;

        public AltitudePointListItem(GraphicList.GraphicList lst, Track t, AltitudePoint p)
            : base(lst)
        {
            point = p;
            handlerChange = new TrackPoint.TrackPointAction(point_onChange);
            handlerSelect = new TrackPoint.TrackPointAction(point_onSelectChanged);
            point.onChange += handlerChange;
            point.onSelectChanged += handlerSelect;
            subSlope = new AltitudePointListSubItemSlope(t, p);
            SetValues();
            Add(subDist);
            Add(subAlt);
            Add(subSlope);
        }

        public AltitudePoint Point
        {
            get { return point; }
        }

        /// <summary>
        /// The slope cell (the one that checks itself again after a multi-point edit).
        /// </summary>
        public AltitudePointListSubItemSlope SubItemInlicne
        {
            get { return subSlope; }
        }

        public override bool Selected
        {
            get { return point != null ? point.Selected : false; }
            set
            {
                if (point != null)
                    point.Selected = value;
            }
        }

        public void Dispose()
        {
            if (point != null)
            {
                point.onChange -= handlerChange;
                point.onSelectChanged -= handlerSelect;
                subSlope.Dispose();
                point = null;
            }
        }

        private void SetValues()
        {
            subDist.Text = Utils.FormatDistance(point.Distance, Program.Units);
            subDist.SortValue = point.Distance;
            subAlt.Text = Utils.FormatHeight(point.Altitude, Program.Units)
                + (point.KeyPoint ? " K" : "") + (point.AltitudeLocked ? " L" : "");
            subAlt.SortValue = point.Altitude;
            foreColor = point.KeyPoint ? Color.Gold : Color.White;
        }

        void point_onSelectChanged(TrackPoint p)
        {
            CallChange();
        }

        void point_onChange(TrackPoint p)
        {
            SetValues();
            CallChange();
        }
    }
}
