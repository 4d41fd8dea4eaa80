/*
 * A rating column for a track that also holds the track's check status. Setting `CertValue`
 * recomputes the sort value and requests a repaint. The sort value comes only from the inherited
 * rating count and value, not from the status.
 */
namespace SelraNia.UI.Tracks.Internet.Find
{
    public class TrackCertRatioItem : SelraNia.UI.GraphicList.GraphicRegionList.SubItemRegionList.GraphicRegionSubItemRatio
    {
        int cert;

        public TrackCertRatioItem(System.Drawing.Font fnt)
            : base(fnt)
        {
        }
        public int CertValue
        {
            get { return cert; }
            set
            {
                cert = value;
                SetSortVal();
                RepaintCall();
            }
        }

        protected override void SetSortVal()
        {
            switch (cert)
            {
                case -1:
                    break;
                case 0:
                    break;
                case 1:
                    break;
                case 2:
                    break;
                case 3:
                    break;
            }

            // No ratings sort as 0 and fewer than 10 use the raw rating. From 10 ratings,
            // 10,000,000 is added so these rows rank above all lightly rated ones; for example,
            // rating 4 from 12 votes gives 10,000,004.
            if (rateCount == 0)
                SortValue = 0;
            else
                if (rateCount < 10)
                    SortValue = rateValue;
                else
                    SortValue = 10000000f + rateValue;
        }
    }
}
