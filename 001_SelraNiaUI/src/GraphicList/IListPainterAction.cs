/*
 * Handler type for IListPainter.MultiEditFinished; it receives the painter that raised the event.
 */
namespace SelraNia.UI.GraphicList
{
    public delegate void IListPainterAction(IListPainter p);
}
