/*
 * Base wizard page for choosing devices. SelectedDevices is virtual and returns a new empty array
 * here, so a page that does not override it reports no devices.
 */
using System.Drawing;
using System.Windows.Forms;

using Device;

namespace SelraNia.UI.TrainingUI.DeviceSelect
{
    /// <summary>
    /// Stránka průvodce pro výběr zařízení
    /// </summary>
    public class DeviceSelectControl : Wizzard.WizzardPanel
    {
            private System.ComponentModel.IContainer components = null;

            /// <summary>
            /// Vlastnost obsahuje seznam vybraných zařízení
            /// Seznam snímačů/výkonu a ovladačů
            /// </summary>
            public virtual GeneralDevice[] SelectedDevices
            {
                get
                {
                    return new GeneralDevice[0];
                }
            }

#region Constructiors
        /// <summary>
        /// Konstruktor
        /// Constructor
        /// </summary>
        public DeviceSelectControl() : this(null)
        { }

        /// <summary>
        /// Konstruktor
        /// Constructor
        /// </summary>
        public DeviceSelectControl(Wizzard.WizzardHeader h)
            : base(h)
        {
            InitializeComponent();
        }
#endregion

#region Designer
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only resizes the panels inherited from WizzardPanel and sets this page's font, colour
        /// and size.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlBody.SuspendLayout();
            this.pnlDown.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBody
            // 
            this.pnlBody.Size = new Size(663, 353);
            // 
            // pnlContent
            // 
            this.pnlContent.Size = new Size(643, 193);
            // 
            // pnlWizzardNavigation
            // 
            this.pnlWizzardNavigation.Size = new Size(643, 45);
            // 
            // pnlDown
            // 
            this.pnlDown.Location = new Point(10, 248);
            this.pnlDown.Size = new Size(643, 95);
            // 
            // DeviceSelectControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.None;
            this.Font = new Font("Arial", 10F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.BackColor = Color.Transparent;
            this.Name = "DeviceSelectControl";
            this.Size = new Size(683, 393);
            this.pnlBody.ResumeLayout(false);
            this.pnlDown.ResumeLayout(false);
            this.ResumeLayout(false);
        }
#endregion
    }
}
