/*
 * Callback type that receives a single GraphicListColumn to act on.
 */
namespace SelraNia.UI.GraphicList
{
    public delegate void GraphicListColumnAction(GraphicListColumn c);
}
