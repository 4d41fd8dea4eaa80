/*
 * Three results of the optimize dialog, auto, manual and storno, where auto = 0 is the default.
 */
namespace SelraNia.UI.TrackEditorUI.RouteOptimalize
{
    public enum OptimizeDialogResult
    {
        auto,
        manual,
        storno
    }
}
