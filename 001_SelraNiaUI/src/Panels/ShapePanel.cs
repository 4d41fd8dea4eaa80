namespace SelraNia.UI.Panels
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows;
    using System.Windows.Forms;
    using Point = System.Drawing.Point;

    /// <summary>
    /// Outline shapes a ShapePanel can take.
    /// </summary>
    public enum PanelShapeType
    {
        /// <summary>
        /// Whole rectangular area.
        /// </summary>
        All,
        
        /// <summary>
        /// Rectangle with bevelled top corners.
        /// </summary>
        Top
    }

    /// <summary>
    /// ShapePanel.
    /// </summary>
    public class ShapePanel : GraphicPanel
    {
        // member variables
        #region Members

        /// <summary>
        /// Outline points of the shape.
        /// </summary>
        private Point[] pt = new Point[7];

        #endregion // Members
        #region Properties

        /// <summary>
        /// Shape of the panel outline.
        /// </summary>
        public PanelShapeType ShapeType
        {
            get 
            {
                return shape;
            }

            set 
            {
                shape = value; 
                // The region is rebuilt before invalidating so the repaint already uses the new
                // outline.
                SetRegion(); 
                this.Invalidate();
            }
        }

        /// <summary>
        /// Sets the panel region according to the shape type.
        /// </summary>
        private void SetRegion()
        {
            GraphicsPath gp = new GraphicsPath();
            switch (shape) 
            {
                case PanelShapeType.Top:
                {
                    pt[0].X = 0;
                    pt[0].Y = 3;
                    pt[1].X = 3;
                    pt[1].Y = 0;
                    pt[2].X = Width - 3;
                    pt[2].Y = 0;
                    pt[3].X = Width;
                    pt[3].Y = 3;
                    pt[4].X = Width;
                    pt[4].Y = Height;
                    pt[5].X = 0;
                    pt[5].Y = Height;
                    pt[6].X = 0;
                    pt[6].Y = 3;
                    // The outline cuts a 3-pixel diagonal off each top corner: for a 100 by 50
                    // panel the points run (0,3), (3,0), (97,0), (100,3), (100,50), (0,50) and
                    // back to (0,3).
                    gp.AddLines(pt);

                    Region reg = new Region(gp);
                    // Assigning Region clips the control's visible area to the bevelled outline;
                    // for PanelShapeType.All the region is cleared to the whole area.
                    Region = reg;

                    // Because of DrawLines drawes beyond borders
                    pt[2].X = Width - 4;
                    pt[3].X = Width - 1;
                    pt[4].X = Width - 1;
                    pt[4].Y = Height - 1;
                    pt[5].Y = Height - 1;
                    break;
                }
                case PanelShapeType.All:
                {
                    Region = null;
                    break;
                }
            }
        }

        #endregion // Properties
        #region Events

        #region Event Handlers

        /// <summary>
        /// Resize routine.
        /// </summary>
        /// <param name="eventargs">Event arguments.</param>
        protected override void OnResize(EventArgs eventargs) 
        {
            base.OnResize(eventargs);
            // The outline depends on Width and Height, so it is recomputed after every resize.
            SetRegion();
        }

        #endregion // Event Handlers
        
        #endregion // Events

        /// <summary>
        /// Used for drawing the opaque form shape
        /// </summary>
        private PanelShapeType shape = PanelShapeType.All;
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public ShapePanel()
        {
        }

        #endregion // Constructors

    }
}
