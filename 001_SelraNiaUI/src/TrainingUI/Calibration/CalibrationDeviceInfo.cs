/*
 * Shows a framed calibration choice: an image-bordered panel holds a heading label and two
 * sub-panels, each pairing a button with a gold label. Clicking either button raises the matching
 * public event, OnCalibrateClick or OnNoCalibrateClick, with this control as sender. A host must
 * subscribe to these events to act on the user's choice. Most sizes, positions and texts are
 * applied from the class's resource file.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SelraNia.UI.TrainingUI.Profile;
using SelraNia.UI.Panels;


namespace SelraNia.UI.TrainingUI.Calibration
{
  //***********************************************************************************
  public class CalibrationDeviceInfo : GraphicControl
  {
    #region Event
    /// <summary>
    /// Raised by btnCalibration's Click with null EventArgs, so handlers must not read e.
    /// </summary>
    public event EventHandler OnCalibrateClick;
    /// <summary>
    /// Raised by btnNoCalibration's Click, also with null EventArgs.
    /// </summary>
    public event EventHandler OnNoCalibrateClick;
    #endregion

    #region Private Member

    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private IContainer components = null;

    /// <summary>
    /// Only its fill and four corner images are set, and its top, left, right and down edge images
    /// are null.
    /// </summary>
    private ImagePanel pnlCalib;
    private GraphicPanel pnlGetCalibrate;
    private Button btnCalibration;
    private GraphicLabel lbCalibration;
    private GraphicPanel pnlNoCalibrate;
    private Button btnNoCalibration;
    private GraphicLabel lbNoCalibration;
    private GraphicLabel graphicLabel1;
    #endregion


    //***********************************************************************************
    public CalibrationDeviceInfo()
    {
      InitializeComponent();
    }
    //***********************************************************************************
    public void DisplayValue(double sec)
    {
    }

    //***********************************************************************************
    private void btnCalibration_Click(object sender, EventArgs e)
    {
      // The null check skips raising the event when no handler is subscribed, which avoids a
      // NullReferenceException.
      if (OnCalibrateClick != null)
        OnCalibrateClick(this, null);
    }

    //***********************************************************************************
    private void btnNoCalibration_Click(object sender, EventArgs e)
    {
      if (OnNoCalibrateClick != null)
        OnNoCalibrateClick(this, null);
    }

    #region Component Designer generated code
    //*******************************************************************************
    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if(disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    //*******************************************************************************
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources =
        new System.ComponentModel.ComponentResourceManager(typeof(CalibrationDeviceInfo));
      this.pnlCalib = new SelraNia.UI.Panels.ImagePanel();
      this.graphicLabel1 = new SelraNia.UI.Panels.GraphicLabel();
      this.pnlGetCalibrate = new SelraNia.UI.Panels.GraphicPanel();
      this.btnCalibration = new System.Windows.Forms.Button();
      this.lbCalibration = new SelraNia.UI.Panels.GraphicLabel();
      this.pnlNoCalibrate = new SelraNia.UI.Panels.GraphicPanel();
      this.btnNoCalibration = new System.Windows.Forms.Button();
      this.lbNoCalibration = new SelraNia.UI.Panels.GraphicLabel();
      this.pnlCalib.SuspendLayout();
      this.pnlGetCalibrate.SuspendLayout();
      this.pnlNoCalibrate.SuspendLayout();
      this.SuspendLayout();
      // 
      // pnlCalib
      // 
      resources.ApplyResources(this.pnlCalib, "pnlCalib");
      this.pnlCalib.Controls.Add(this.graphicLabel1);
      this.pnlCalib.Controls.Add(this.pnlGetCalibrate);
      this.pnlCalib.Controls.Add(this.pnlNoCalibrate);
      this.pnlCalib.ImageDown = null;
      this.pnlCalib.ImageFill =
          ((System.Drawing.Image)(resources.GetObject("pnlCalib.ImageFill")));
      this.pnlCalib.ImageFillColor = System.Drawing.Color.Transparent;
      this.pnlCalib.ImageLeft = null;
      this.pnlCalib.ImageLeftDownCorner =
          ((System.Drawing.Image)(resources.GetObject("pnlCalib.ImageLeftDownCorner")));
      this.pnlCalib.ImageLeftTopCorner =
          ((System.Drawing.Image)(resources.GetObject("pnlCalib.ImageLeftTopCorner")));
      this.pnlCalib.ImageRight = null;
      this.pnlCalib.ImageRightDownCorner =
          ((System.Drawing.Image)(resources.GetObject("pnlCalib.ImageRightDownCorner")));
      this.pnlCalib.ImageRightTopCorner =
          ((System.Drawing.Image)(resources.GetObject("pnlCalib.ImageRightTopCorner")));
      this.pnlCalib.ImageTop = null;
      this.pnlCalib.Name = "pnlCalib";
      // 
      // graphicLabel1
      // 
      resources.ApplyResources(this.graphicLabel1, "graphicLabel1");
      this.graphicLabel1.BackColor = System.Drawing.Color.Transparent;
      this.graphicLabel1.ForeColor = System.Drawing.Color.White;
      this.graphicLabel1.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
      this.graphicLabel1.Name = "graphicLabel1";
      this.graphicLabel1.TextBackColor = System.Drawing.Color.Black;
      this.graphicLabel1.TextBackColoring = true;
      this.graphicLabel1.TextBackDown = true;
      this.graphicLabel1.TextBackLeft = true;
      this.graphicLabel1.TextBackRight = true;
      this.graphicLabel1.TextBackTop = true;
      this.graphicLabel1.VerticalStringAligment = System.Drawing.StringAlignment.Center;
      // 
      // pnlGetCalibrate
      // 
      resources.ApplyResources(this.pnlGetCalibrate, "pnlGetCalibrate");
      this.pnlGetCalibrate.Controls.Add(this.btnCalibration);
      this.pnlGetCalibrate.Controls.Add(this.lbCalibration);
      this.pnlGetCalibrate.Name = "pnlGetCalibrate";
      // 
      // btnCalibration
      // 
      resources.ApplyResources(this.btnCalibration, "btnCalibration");
      this.btnCalibration.BackColor = System.Drawing.Color.WhiteSmoke;
      this.btnCalibration.ForeColor = System.Drawing.Color.Black;
      this.btnCalibration.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
      this.btnCalibration.Name = "btnCalibration";
      this.btnCalibration.UseVisualStyleBackColor = false;
      this.btnCalibration.Click += new System.EventHandler(this.btnCalibration_Click);
      // 
      // lbCalibration
      // 
      resources.ApplyResources(this.lbCalibration, "lbCalibration");
      this.lbCalibration.BackColor = System.Drawing.Color.Transparent;
      this.lbCalibration.ForeColor = System.Drawing.Color.Gold;
      this.lbCalibration.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
      this.lbCalibration.Name = "lbCalibration";
      this.lbCalibration.TextBackColor = System.Drawing.Color.Black;
      this.lbCalibration.TextBackColoring = true;
      this.lbCalibration.TextBackDown = true;
      this.lbCalibration.TextBackLeft = true;
      this.lbCalibration.TextBackRight = true;
      this.lbCalibration.TextBackTop = true;
      this.lbCalibration.VerticalStringAligment = System.Drawing.StringAlignment.Center;
      // 
      // pnlNoCalibrate
      // 
      resources.ApplyResources(this.pnlNoCalibrate, "pnlNoCalibrate");
      this.pnlNoCalibrate.Controls.Add(this.btnNoCalibration);
      this.pnlNoCalibrate.Controls.Add(this.lbNoCalibration);
      this.pnlNoCalibrate.Name = "pnlNoCalibrate";
      // 
      // btnNoCalibration
      // 
      resources.ApplyResources(this.btnNoCalibration, "btnNoCalibration");
      this.btnNoCalibration.BackColor = System.Drawing.Color.WhiteSmoke;
      this.btnNoCalibration.ForeColor = System.Drawing.Color.Black;
      this.btnNoCalibration.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
      this.btnNoCalibration.Name = "btnNoCalibration";
      this.btnNoCalibration.UseVisualStyleBackColor = false;
      this.btnNoCalibration.Click += new System.EventHandler(this.btnNoCalibration_Click);
      // 
      // lbNoCalibration
      // 
      resources.ApplyResources(this.lbNoCalibration, "lbNoCalibration");
      this.lbNoCalibration.BackColor = System.Drawing.Color.Transparent;
      this.lbNoCalibration.ForeColor = System.Drawing.Color.Gold;
      this.lbNoCalibration.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
      this.lbNoCalibration.Name = "lbNoCalibration";
      this.lbNoCalibration.TextBackColor = System.Drawing.Color.Black;
      this.lbNoCalibration.TextBackColoring = true;
      this.lbNoCalibration.TextBackDown = true;
      this.lbNoCalibration.TextBackLeft = true;
      this.lbNoCalibration.TextBackRight = true;
      this.lbNoCalibration.TextBackTop = true;
      this.lbNoCalibration.VerticalStringAligment = System.Drawing.StringAlignment.Center;
      // 
      // $this
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.BackColor = System.Drawing.Color.Transparent;
      this.Controls.Add(this.pnlCalib);
      this.Name = "CalibrationDeviceInfo";
      this.pnlCalib.ResumeLayout(false);
      this.pnlGetCalibrate.ResumeLayout(false);
      this.pnlNoCalibrate.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion
  }
}
