using System;
using System.Windows.Forms;
using SelraNia.UI.Panels;

namespace SelraNia.UI.GE.Controls
{
    /// <summary>
    /// Ride panel drawn over the globe: while the globe layer is shown, only the pixels that are
    /// not the key colour (BackColor) stay, so the globe shows through. It follows the globe of
    /// its GEPanel and reacts when the globe is ready or stops.
    /// </summary>
    public class GEControlElement : TrasparencyRegionControl
    {
        protected GEPanel google;
        protected bool googleLayer = false;
        private EventHandler initHandler;
        private EventHandler terminateHandler;

        public GEControlElement()
            : base()
        {
            initHandler = new EventHandler(GoogleEarthInitFinish);
            terminateHandler = new EventHandler(GoogleControl_GoogleRunningTerminated);
        }

        /// <summary>
        /// The globe panel this element lies on; set when the globe is ready.
        /// </summary>
        public GEPanel Google
        {
            get { return google; }
            set
            {
                if (google == value)
                    return;
                if (google != null && google.GoogleControl != null)
                {
                    google.GoogleControl.GoogleEarthInitFinish -= initHandler;
                    google.GoogleControl.GoogleRunningTerminated -= terminateHandler;
                }
                google = value;
                if (google == null || google.GoogleControl == null)
                    return;
                google.GoogleControl.GoogleEarthInitFinish += initHandler;
                google.GoogleControl.GoogleRunningTerminated += terminateHandler;
                if (google.GoogleControl.IsInitialized)
                    GoogleEarthInitFinish(google.GoogleControl, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Whether the element lies over the globe (its region cut to the painted pixels) or over
        /// a plain window (whole).
        /// </summary>
        public virtual bool googleLayerVisible
        {
            get { return googleLayer; }
            set
            {
                googleLayer = value;
                if (googleLayer)
                    UpdateRegionTransparency(true);
                else
                    Region = null;
            }
        }

        /// <summary>
        /// Cuts the region again after the content or the layout changed.
        /// </summary>
        public virtual void UpdateGoogleRegion()
        {
            if (googleLayer)
                UpdateRegionTransparency(true);
        }

        protected virtual void GoogleEarthInitFinish(object sender, EventArgs e)
        {
            UpdateGoogleRegion();
        }

        protected virtual void GoogleControl_GoogleRunningTerminated(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Google = null;
            base.Dispose(disposing);
        }
    }
}
