using System.Drawing;
using System.Windows.Forms;
using System.Resources;

using SelraNia.UI.Panels;

namespace SelraNia.UI.TrainingUI.Profile.TrainingBody.SpeedFlags
{
    partial class SpeedDownFlagControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpeedDownFlagControl));
            this.lbFlag = new SelraNia.UI.Panels.GraphicLabel();
            this.imgFlag = new SelraNia.UI.Panels.GraphicPanel();
            this.SuspendLayout();
            // 
            // lbFlag
            // 
            this.lbFlag.BackColor = System.Drawing.Color.DimGray;
            this.lbFlag.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbFlag.Font = new Font("Arial", 12F, FontStyle.Bold);
            this.lbFlag.ForeColor = System.Drawing.Color.Gold;
            this.lbFlag.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbFlag.LabelText = "AUTO TEXT";
            this.lbFlag.Location = new System.Drawing.Point(86, 2);
            this.lbFlag.Name = "lbFlag";
            this.lbFlag.Size = new System.Drawing.Size(245, 91);
            this.lbFlag.TabIndex = 25;
            this.lbFlag.TextBackColor = System.Drawing.Color.Black;
            this.lbFlag.TextBackColoring = true;
            this.lbFlag.TextBackDown = true;
            this.lbFlag.TextBackLeft = true;
            this.lbFlag.TextBackRight = true;
            this.lbFlag.TextBackTop = true;
            this.lbFlag.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // imgFlag
            // 
            this.imgFlag.BackColor = System.Drawing.Color.DimGray;
            this.imgFlag.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("imgFlag.BackgroundImage")));
            this.imgFlag.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.imgFlag.Dock = System.Windows.Forms.DockStyle.Left;
            this.imgFlag.Location = new System.Drawing.Point(2, 2);
            this.imgFlag.Name = "imgFlag";
            this.imgFlag.Size = new System.Drawing.Size(84, 91);
            this.imgFlag.TabIndex = 24;
            // 
            // SpeedDownFlagControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Font = new Font("Arial", 10F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.lbFlag);
            this.Controls.Add(this.imgFlag);
            this.Name = "SpeedDownFlagControl";
            this.Padding = new System.Windows.Forms.Padding(2);
            this.Size = new System.Drawing.Size(333, 95);
            this.ResumeLayout(false);

        }

        #endregion

        private GraphicLabel lbFlag;
        private GraphicPanel imgFlag;

    }
}
