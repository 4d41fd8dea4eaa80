/*
 * Shows one section media entry as a graphic list row of four sub-items: position, file name,
 * length and media type. The constructor creates the sub-items, fills them through refreshData and
 * then adds them. refreshData can be called again to rebuild the texts, sort values and
 * missing-file marker.
 */
using System;
using SelraNia.UI.GraphicList;

using SelraNia.UI.TrackEditorUI.PointList;
using Training.Section;

namespace SelraNia.UI.TrainingUI.Section.Editor
{
    public class MediaListItem : GraphicListItem
    {
        private GraphicListSubItem subPos;

        public int Position
        {
            get { return pos; }
            set {
                pos = value;
                subPos.Text = pos + ".";
                subPos.SortValue = pos;
            }
        }
        private GraphicListSubItem subName;
        private GraphicListSubItem subLebght;
        private GraphicListSubItem subType;
        private int pos;
        private SectionProfileMediaInfo inf;

        public SectionProfileMediaInfo MediaInfo
        {
            get { return inf; }
        }

        public void refreshData()
        {
            // This local FileInfo hides the field, so this.inf still means the media info.
            System.IO.FileInfo inf = new System.IO.FileInfo(this.inf.FilePath);
            if (!(inf.Exists))
            {
                // A missing file gets a warning image on the name cell; otherwise any image set
                // earlier is cleared.
                subName.Image = SelraNia.UI.TrackEditorUI.PointList.Resource.BadSlope;
            }
            else
                subName.Image = null;

            subPos.Text = pos.ToString() + ".";
            subPos.SortValue = pos;
            
            subName.Text = inf.Name;
            subName.SortValue = inf.Name;
            subLebght.SortValue = this.inf.Lenght;
            // The seconds are added to midnight and shown as a clock time, e.g. 3725 gives
            // 01:02:05; lengths of a day or more wrap around.
            subLebght.Text = new DateTime(1900,1,1,0,0,0).Add(TimeSpan.FromSeconds(this.inf.Lenght)).ToString("HH:mm:ss");
            switch (this.inf.MediaType)
            {
                case SectionMediaType.Sound:
                    subType.Text = Resource.TitleTypeSound;
                    // Sound sorts before video; any other media type leaves the type cell
                    // unchanged.
                    subType.SortValue = 0;
                    break;
                case SectionMediaType.Video:
                    subType.SortValue = 1;
                    subType.Text = Resource.TitleTypeVideo;
                    break;
            }


        }
        public MediaListItem(SectionProfileMediaInfo info, int pos)
        {
            inf = info;
            this.pos = pos;
            // The sub-items must exist before refreshData writes into them.
            subPos = new GraphicListSubItem();
            subName = new GraphicListSubItem();
            subLebght = new GraphicListSubItem();
            subType = new GraphicListSubItem();
            refreshData();


            Add(subPos);
            Add(subName);
            Add(subLebght);
            Add(subType);


           

        }
    }
}
