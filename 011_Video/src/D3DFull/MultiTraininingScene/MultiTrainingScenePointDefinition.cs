using System;
using System.Drawing;

namespace Video.D3DFull.MultiTraininingScene
{
    /// <summary>
    /// How one rider's box is drawn in the multi-training scene: its vertical shift (Transition,
    /// in 0..1 of the screen), its background and which values are written where (rectangles in
    /// pixels of the scene's definition).
    /// </summary>
    public class MultiTrainingScenePointDefinition
    {
        private Bitmap backgroundBitmap;

        public event EventHandler OnBackgroundChange;

        public float Transition { get; set; }

        public Bitmap BackgroundBitmap
        {
            get { return backgroundBitmap; }
            set
            {
                backgroundBitmap = value;
                if (OnBackgroundChange != null)
                    OnBackgroundChange(this, null);
            }
        }

        public bool DrawCad { get; set; }
        public string DrawCadText { get; set; }
        public Rectangle DrawCadRect { get; set; }

        public bool DrawPower { get; set; }
        public string DrawPowerText { get; set; }
        public Rectangle DrawRectPower { get; set; }

        public bool DrawDest { get; set; }
        public string DrawDestText { get; set; }
        public Rectangle DrawDestRect { get; set; }

        public bool DrawHRM { get; set; }
        public string DrawHRMText { get; set; }
        public Rectangle DrawHRMRect { get; set; }

        public bool DrawSlope { get; set; }
        public string DrawSlopeText { get; set; }
        public Rectangle DrawSlopeRect { get; set; }

        public bool DrawSpeed { get; set; }
        public string DrawSpeedText { get; set; }
        public Rectangle DrawSpeedRect { get; set; }

        public bool DrawGear { get; set; }
        public string DrawGearText { get; set; }
        public Rectangle DrawGearRect { get; set; }
    }
}
