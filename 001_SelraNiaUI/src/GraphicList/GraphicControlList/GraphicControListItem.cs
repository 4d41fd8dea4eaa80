/*
 * A list item that exposes its protected GraphicControl field through the read-only ControlPanel
 * property.
 */
namespace SelraNia.UI.GraphicList.GraphicControlList
{
    public class GraphicControListItem : GraphicListItem
    {
        protected GraphicControl control;
        public GraphicControl ControlPanel
        {
            get
            {
                return this.control;
            }
        }
    }
}
