namespace SelraNia.UI.GraphicList.GraphicTextList
{
    /// <summary>
    /// GraphicList whose rows are text cells under the columns, drawn by a GraphicTextListPainter.
    /// </summary>
    public class GraphicTextList : SelraNia.UI.GraphicList.GraphicList
    {
        private GraphicTextListPainter textPainter;

        public GraphicTextList()
            : base()
        {
            textPainter = new GraphicTextListPainter(this);
        }

        public new GraphicTextListPainter Painter
        {
            get { return textPainter; }
        }
    }
}
