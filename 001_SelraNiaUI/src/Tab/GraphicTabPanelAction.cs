/*
 * Callback type that receives a single GraphicTabPanel to act on.
 */
namespace SelraNia.UI.Tab
{
    public delegate void GraphicTabPanelAction(GraphicTabPanel pan);
}
