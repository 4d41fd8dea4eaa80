/*
 * Builds one row of a graphic list for a track found by an online search, filling its columns from
 * a `TrackNetInfo` and the local `TracksManager`. The constructor stores the track, manager and
 * font, creates every sub-item, fills them all through `SetValues`, and then adds them in a fixed
 * order that sets the column order. Each sub-item gets both display text or an image and a
 * separate `SortValue`, so what a column shows can differ from how it orders. The certification
 * column combines check status and rating into one number so that status outranks rating.
 */
using System.Drawing;
using SelraNia.UI.GraphicList;
using SelraNia.UI.GraphicList.GraphicRegionList.SubItemRegionList;
using Data.Track;
using Data;
using System.Windows.Forms;
using GoogleEarth.UI;

namespace SelraNia.UI.Tracks.Internet.Find
{
    public class NetFindResultListItem : GraphicRegionListItemWithSubItems
    {
        Data.Track.TrackNetInfo track;
        Data.Track.TracksManager manager;

        GraphicListSubItem itmLoc;
        GraphicListSubItem itmCert;
        GraphicListSubItem itmAsc;
        GraphicListSubItem itmAvgGrade;
        GraphicListSubItem itmSize;
        GraphicListSubItem itmMaxGrade;
        GraphicListSubItem itmLen;
        GraphicListSubItem itmName;
        GraphicListSubItem itmAuthor;
        GraphicRegionListSubItemCheck itmVideo;
        TrackCertRatioItem itmRate;
        void SetValues()
        {
            itmName.Text=track.Name;
            itmName.SortValue=track.Name;
            itmName.Image=Program.Countries.GetCountryImage(track.CountryID);

            // The track counts as local when the manager finds one with the same GID; the sort
            // value is that boolean, so local and network rows group together.
            Data.Track.Track trackLoc = manager.GetTrackByGID(track.GID);
            if (trackLoc == null)
                itmLoc.Image = Resource.nettrack;
            else
                itmLoc.Image = Resource.localTrack;
            itmLoc.SortValue = trackLoc != null;

            // Status 1 shows the warning image only for video tracks. Status 1 without video,
            // status 2 and any other status leave the column without an image.
            if (track.TrackCheckStatus == 3)
                itmCert.Image = Resource.certificate_focused;
            else if (track.TrackCheckStatus == 1 && track.VideoTrack)
                itmCert.Image = Resource.NotRecomanded;
            else if (track.TrackCheckStatus == 0)
                itmCert.Image = Resource.NewRoute;
            else
                itmCert.Image = null;

            // `Lenght` is divided by 1000 for display, so 12345 shows as "12.35 km"; in English
            // units the kilometre value is converted to miles first.
            itmLen.SortValue = track.Lenght;
            if(Program.Units == ProgramDataUnits.Metric)
                itmLen.Text = ((float)((float)track.Lenght / 1000f)).ToString("0.00 km");
            else
                itmLen.Text = ProgramDataUnit.ConvertLenghtUnit((float)track.Lenght / 1000f, ProgramDataUnits.Metric, ProgramDataUnits.English).ToString("0.00 mi");
      
     
            // Ascent is stored negated, so its sort order is the reverse of the displayed numbers;
            // the two grade columns below do the same.
            itmAsc.SortValue = track.Ascent *-1;
            if(Program.Units == ProgramDataUnits.Metric)
                itmAsc.Text = track.Ascent.ToString("0 m");
            else
                itmAsc.Text = ProgramDataUnit.ConvertHeightUnit(track.Ascent, ProgramDataUnits.Metric, ProgramDataUnits.English).ToString("0 ft");

            itmAuthor.SortValue = track.TrackOwnerUserName;   
            itmAuthor.Text = track.TrackOwnerUserName;

            itmMaxGrade.Text =track.MaxGrade.ToString("0") + " %";
            itmAvgGrade.Text =track.AvgGrade.ToString("0") + " %";
            itmSize.Text =Utils.FileSizeHuman(track.VideoSize);

            itmMaxGrade.SortValue =track.MaxGrade * -1;
            itmAvgGrade.SortValue =track.AvgGrade * -1;
            itmSize.SortValue=track.VideoSize;

            itmVideo.Checked=track.VideoTrack;
            itmVideo.Text = "";

            itmRate.RateValue=track.Rating;
            itmRate.RateCount=track.RatingCount;
            itmRate.CertValue=(int)track.TrackCheckStatus;

            // Each check status gets its own band 10,000,000 apart. Status -1 and any value not
            // listed keep `int.MinValue`, which puts them below every other band.
            int certSort = int.MinValue;
            switch (track.TrackCheckStatus)
            {
                case -1:
                    certSort = int.MinValue;
                    break;
                case 0:
                    certSort = -10000000;
                    break;
                case 1:
                    certSort = 0;
                    break;
                case 2:
                    certSort = 10000000;
                    break;
                case 3:
                    certSort = 20000000;
                    break;
            }

            // With no ratings only the band counts. Under 10 ratings the raw rating is added. From
            // 10 ratings the rating is scaled by 1,000,000 and the count breaks ties, so status 2
            // with rating 4 from 25 votes gives 10,000,000 + 4,000,000 + 25 = 14,000,025.
            if (track.RatingCount == 0)
                itmCert.SortValue = (float)certSort;
            else if (track.RatingCount < 10)
                itmCert.SortValue = (float)(certSort + track.Rating);
            else
                itmCert.SortValue = (float)(certSort + track.Rating * 1000000f + track.RatingCount);
        }
        public NetFindResultListItem(TracksManager man,Data.Track.TrackNetInfo track, SelraNia.UI.GraphicList.GraphicList lst,System.Drawing.Font fnt) : base(lst)
        {
            // The inherited `font` field must be set before the check and rating sub-items are
            // created, because both are built from it.
            this.font = fnt;
            this.track=track;
            manager = man;
            itmName = new GraphicListSubItem();
            itmCert = new GraphicListSubItem();
            itmLen = new GraphicListSubItem();
            itmAsc = new GraphicListSubItem();
            itmAvgGrade = new GraphicListSubItem();
            itmSize = new GraphicListSubItem();
            itmMaxGrade = new GraphicListSubItem();
            itmVideo = new GraphicRegionListSubItemCheck(font, false);
            itmRate = new TrackCertRatioItem(font);
            itmLoc = new GraphicListSubItem();
            itmAuthor=new GraphicListSubItem();
            // Values are filled in before the sub-items are added to the row.
            SetValues();

            // The order of these `Add` calls is the column order: location, certification, name,
            // length, video, rating, ascent, average grade, max grade, size and author.
            Add(itmLoc);
            Add(itmCert);
            Add(itmName);
            Add(itmLen);
            Add(itmVideo);
            Add(itmRate);
            Add(itmAsc);
            Add(itmAvgGrade);
            Add(itmMaxGrade);
            Add(itmSize);
            Add(itmAuthor);
        }
        public Data.Track.TrackNetInfo Track { get { return track; } }
    }
}
