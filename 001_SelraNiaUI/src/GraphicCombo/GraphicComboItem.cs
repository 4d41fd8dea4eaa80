using System.Drawing;

namespace SelraNia.UI.GraphicCombo
{
    /// <summary>
    /// Combo item that is only a text, without an image.
    /// </summary>
    public class GraphicComboItem : IGraphicComboItem
    {
        private string text;

        public GraphicComboItem(string s)
        {
            text = s;
        }

        public string DrawString { get { return text; } }

        public Image DrawImage { get { return null; } }

        public override string ToString()
        {
            return text;
        }
    }
}
