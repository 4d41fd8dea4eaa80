/*
 * Split container that turns on optimized double buffering, all painting in WM_PAINT, and user
 * painting as soon as it is built, so it paints through the buffered user-paint path.
 */
using System.Windows.Forms;

namespace SelraNia.UI.Panels
{
    public class GraphicSplitContainer : SplitContainer
    {
         #region Constructors
        public GraphicSplitContainer()
            : base()
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            /* Important : bug see
             * http://social.msdn.microsoft.com/Forums/es-ES/csharpgeneral/thread/3b400346-b58c-40ad-bddd-6b18c097dbea */
            this.SetStyle(ControlStyles.UserPaint, true);
        }
        #endregion
    }
}
