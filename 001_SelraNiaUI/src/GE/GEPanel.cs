using System;
using System.Drawing;
using System.Windows.Forms;
using GoogleEarth.UI;

namespace SelraNia.UI.GE
{
    /// <summary>
    /// Panel that hosts the program's globe (GooglePlug.MainInstance, shared by the screens):
    /// ActivateGoogle moves the globe into this panel.
    /// </summary>
    public class GEPanel : SelraNia.UI.Panels.GraphicPanel
    {
        private GooglePlug plug;

        public GEPanel()
            : this(true)
        {
        }

        /// <param name="activate">Moves the globe into the panel at once.</param>
        public GEPanel(bool activate)
            : base()
        {
            this.BackColor = Color.Black;
            plug = GooglePlug.MainInstance;
            if (activate)
                ActivateGoogle();
        }

        public GooglePlug GoogleControl
        {
            get { return plug; }
        }

        /// <summary>
        /// Shows the globe in this panel, taking it from the screen that showed it before.
        /// </summary>
        public void ActivateGoogle()
        {
            if (plug == null)
                return;
            plug.SetParentControl(this);
        }
    }
}
