/*
 * Panel sides plus All, numbered 0 to 4 in sequence; unlike the bit values of
 * GraphicLabelBackTextFormat, these cannot be ORed.
 */
namespace SelraNia.UI.Panels
{
    public enum PanelShapeType
    {
        Top,
        Down,
        Left,
        Right,
        All
    }
}
