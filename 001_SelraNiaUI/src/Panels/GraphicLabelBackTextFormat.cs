/*
 * Text sides as bit values 1, 2, 4 and 8, so sides can be ORed together, e.g. TOP | LEFT = 5.
 */
namespace SelraNia.UI.Panels
{
    public enum GraphicLabelBackTextFormat
    {
        TOP = 0x1,
        DOWN = 0x2,
        LEFT = 0x4,
        RIGHT = 0x8
    }
}
