/*
 * Callback type that receives a single GraphicListSubItem to act on.
 */
namespace SelraNia.UI.GraphicList
{
    public delegate void GraphicListSubItemAction(GraphicListSubItem subItem);
}
