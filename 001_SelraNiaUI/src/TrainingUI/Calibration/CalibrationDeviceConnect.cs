/*
 * Builds a waiting screen from two child controls: a WaitSlider with WaitProgress turned on and a
 * centered gold label on a black text backing. Both children and the control itself take their
 * layout and other properties from the class's resource file. No logic beyond building these
 * children and disposing the designer container.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.UI.TrainingUI.Calibration
{
  public class CalibrationDeviceConnect : GraphicControl
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    private Dialog.WaitSlider waitSlide;
    private Panels.GraphicLabel lbWait;

    //*******************************************************************************
    public CalibrationDeviceConnect()
    {
      InitializeComponent();
    }

    //*******************************************************************************
    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // components is never assigned in this class, so it stays null here and the check keeps
      // disposal from failing.
      if(disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    //*******************************************************************************
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources =
        new System.ComponentModel.ComponentResourceManager(typeof(CalibrationDeviceConnect));
      this.waitSlide = new SelraNia.UI.Dialog.WaitSlider();
      this.lbWait = new SelraNia.UI.Panels.GraphicLabel();
      this.SuspendLayout();
      // 
      // waitSlide
      // 
      resources.ApplyResources(this.waitSlide, "waitSlide");
      this.waitSlide.Name = "waitSlide";
      this.waitSlide.WaitProgress = true;
      // 
      // lbWait
      // 
      resources.ApplyResources(this.lbWait, "lbWait");
      this.lbWait.ForeColor = System.Drawing.Color.Gold;
      this.lbWait.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
      this.lbWait.Name = "lbWait";
      this.lbWait.TextBackColor = System.Drawing.Color.Black;
      this.lbWait.TextBackColoring = true;
      this.lbWait.TextBackDown = true;
      this.lbWait.TextBackLeft = true;
      this.lbWait.TextBackRight = true;
      this.lbWait.TextBackTop = true;
      this.lbWait.VerticalStringAligment = System.Drawing.StringAlignment.Center;
      // 
      // $this
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.Font = new Font("Arial", 10F, FontStyle.Regular, GraphicsUnit.Pixel);
      this.BackColor = System.Drawing.Color.Transparent;
      this.Controls.Add(this.waitSlide);
      this.Controls.Add(this.lbWait);
      this.Name = "CalibrationDeviceConnect";
      this.ResumeLayout(false);

    }
    #endregion
  }
}
