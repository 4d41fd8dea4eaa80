/*
 * Contract for an object that draws a GraphicList: the list is set through PaintList, ItemOffset
 * sets where drawing starts, and the painter reports how many items it shows and its optimal
 * height.
 */
namespace SelraNia.UI.GraphicList
{
    public interface IListPainter
    {
        #region PaintList
        GraphicList PaintList { get; set; }
        #endregion PaintList

        #region ItemOffset
        int ItemOffset { get; set; }
        #endregion ItemOffset

        #region DisplayedItemsCount
        int DisplayedItemsCount { get; }
        #endregion DisplayedItemsCount

        #region OptimalHeight
        int OptimalHeight { get; }
        #endregion OptimalHeight

        void Invalidate();

        /// <summary>
        /// MultiEditMode is read-only, so only BeginMultiEdit and EndMultiEdit change it;
        /// MultiEditFinished hands the painter itself to handlers.
        /// </summary>
        bool MultiEditMode { get; }
        void BeginMultiEdit();
        void EndMultiEdit();

        #region ItemDoubleClick
        event GraphicListItemAction ItemDoubleClick;
        #endregion ItemDoubleClick

        event IListPainterAction MultiEditFinished;


    }
}
