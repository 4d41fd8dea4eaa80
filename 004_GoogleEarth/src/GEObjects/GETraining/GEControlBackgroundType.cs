/*
 * Lists the background pieces a training control can draw, such as labels, panels, corner and edge
 * pieces, cursors and a close button.
 */
using GEPlugin;
using GoogleEarth.UI;
using Training;
using Data.Track;

namespace GoogleEarth.GEObjects.GETraining
{
    /// <summary>
    /// Members have implicit values from 0 upward in declaration order, so inserting or reordering
    /// members shifts every later value and changes any code that stores or compares them as
    /// integers.
    /// </summary>
    public enum GEControlBackgroundType
    {
        Label,
        Panel,
        LabelLeft,
        LabelMiddle,
        LabelRight,
        HeartRateLeftTop,
        HeartRateRightTop,
        HeartRateLeftDown,
        HeartRateRightDown,
        GearSliderGrade,
        GearSlider,
        PanelFill,
        PanelTopLeft,
        PanelTopRight,
        PanelDownLeft,
        PanelDownRight,
        PanelFillWhite,
        PanelTopLeftWhite,
        PanelTopRightWhite,
        PanelDownLeftWhite,
        PanelDownRightWhite,
        CloseButton,
        BoxFill,
        BoxLeft,
        BoxRight,
        BoxTop,
        BoxDown,
        BoxTopLeft,
        BoxTopRight,
        BoxDownLeft,
        BoxDownRight,
        PositionCursor,
        PositionCursor1,
        PositionCursor2,
        PositionCursor3,
        PositionCursor4,
        LabelLeftRed,
        LabelRightRed,
        LabelMiddleRed,
        AltProfileCursor
    };
}
