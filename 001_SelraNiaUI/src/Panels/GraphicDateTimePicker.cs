using System.Windows.Forms;

namespace SelraNia.UI.Panels
{
    /// <summary>
    /// Date picker of the program's screens.
    /// </summary>
    public class GraphicDateTimePicker : DateTimePicker
    {
        public GraphicDateTimePicker()
            : base()
        {
        }
    }
}
