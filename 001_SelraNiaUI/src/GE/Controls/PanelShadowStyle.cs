/*
 * Two shadow colours, white and black; white is 0, so it is the default value.
 */
namespace SelraNia.UI.GE.Controls
{
    public enum PanelShadowStyle
    {
        white,
        black
    }
}
