/*
 * Shows one video point as a row in a graphic list, with a distance cell and a video time cell.
 * The constructor subscribes to the point's change and selection events, keeping the delegates in
 * fields so Dispose can unsubscribe exactly those and drop the point. On a point change both cells
 * are recomputed and CallChange is raised; a selection change only raises CallChange. Selection is
 * stored on the point, not on the row.
 */
using SelraNia.UI.GraphicList;
using Data;
using Data.Track;

namespace SelraNia.UI.TrackEditorUI.PointList
{
    //===========================================================================
    // CLASS: VideoPointsListItem
    // DESCRIPTION:
    //                   Класс элемента списка видеоточек.
    // PARENT CLASSES:
    //         GraphicListItem
    //===========================================================================
    public class VideoPointsListItem : GraphicListItem
    {

        //============================================
        // Атрибуты
        //============================================

        VideoPoint point;
        /// <summary>
        /// Kept as fields so Dispose removes the same delegate instances that the constructor
        /// added.
        /// </summary>
        TrackPoint.TrackPointAction handlerChange;
        TrackPoint.TrackPointAction handlerSelect;
        GraphicListSubItem subTime;
        GraphicListSubItem subDest;

        public VideoPoint Point 
        { 
            get { return point; } 
        }

        //============================================
        // CONSTRUCTORS
        //============================================
        public VideoPointsListItem(VideoPoint p)
        {
            point = p;
            handlerChange = new TrackPoint.TrackPointAction(point_onChange);
            handlerSelect = new TrackPoint.TrackPointAction(point_onSelectChanged);
            point.onChange +=handlerChange;
            point.onSelectChanged += handlerSelect;
            subTime = new GraphicListSubItem();
            subDest = new GraphicListSubItem();
            SetValues();
            // Distance is added before time, so it is the first sub-item of the row.
            Add(subDest);
            Add(subTime);
        }

        //============================================
        // Отписка от событий точки маршрута
        //============================================
        public void Dispose()
        {
            // The null check makes repeated Dispose calls harmless; afterwards Selected reads
            // false and ignores writes.
            if (this.point != null)
            {
                this.point.onChange-=handlerChange;
                this.point.onSelectChanged-= handlerSelect;
                point = null;
            }
        }

        //==========================================================
        // Свойство Selected (признак выделения в таблице списка
        // видеоточек)
        //==========================================================
        public override bool Selected
        {
            get
            {
                // Selection is read through to the point, so it stays in step with other views of
                // the same point.
                return point != null ? point.Selected : false;
            }
            set
            {
                if (point != null)
                    point.Selected = value;
            }
        }

        //============================================
        // Установка значений расстояния и времени
        //============================================
        private void SetValues()
        {
            // Режим расстояния (0 / 1)
            if( Program.Units == 0 ) {
                // Units equal to 0 picks metric; any other value falls through to English.
                subDest.Text = Utils.FormatDistance(point.Distance, ProgramDataUnits.Metric);
            }
            else {
                subDest.Text = Utils.FormatDistance(point.Distance, ProgramDataUnits.English);
            }

            // Sorting uses the raw number rather than the formatted text, so rows order by actual
            // distance.
            subDest.SortValue = point.Distance;
            // The format gives a 24-hour clock with tenths of a second, for example 01:02:03.4.
            subTime.Text = point.VideoTimeDateTime.ToString("HH:mm:ss.f");
            subTime.SortValue = point.VideoTime;
        }

        //============================================
        // Обработчик события выделения точки маршрута
        //============================================
        void point_onSelectChanged(TrackPoint p)
        {
            CallChange();
        }

        //============================================
        // Обработчик события изменения точки маршрута
        //============================================
        void point_onChange(TrackPoint p)
        {
            // Cells are refreshed before CallChange so anything reacting to the change sees the
            // new text.
            SetValues();
            CallChange();
        }
    }//endclass VideoPointsListItem
}
