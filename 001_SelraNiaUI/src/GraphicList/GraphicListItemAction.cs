/*
 * Callback type that receives a single GraphicListItem to act on.
 */
namespace SelraNia.UI.GraphicList
{
    public delegate void GraphicListItemAction(GraphicListItem item);
}
