/*
 * A text-entry dialog built on RENVEVIADialog that adds one text box to the inherited body panel.
 * Every edit copies the box's text into retInput, which DialogInputText returns. Pressing Return
 * in the box runs the inherited OK click handler, or the Yes handler when OK is hidden.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.UI.Dialog
{
    public class RENVEVIADialogTextInput : RENVEVIADialog
    {
        #region Controls
        private System.ComponentModel.IContainer components = null;
        private TextBox txtInput;
       #endregion

        /// <summary>
        /// Stays null until the box's text first changes.
        /// </summary>
        private string retInput;

        public RENVEVIADialogTextInput()
        {
            InitializeComponent();
            this.Icon = SelraNia.Resource.univetsystem3;
        }

        /// <summary>
        /// The getter returns the box's text, or null before any was entered. The setter
        /// writes the box, and TextChanged copies the text over.
        /// </summary>
        public string DialogInputText
        {
            get
            {
                return retInput;
            }
            set
            {
                this.txtInput.Text = value;
            }
        }

        private void txtInput_TextChanged( object sender, EventArgs e )
        {
            retInput = txtInput.Text;
        }

        private void txtInput_KeyDown( object sender, KeyEventArgs e )
        {
            // OK takes precedence over Yes. When neither is visible, Return does nothing.
            if ( e.KeyCode == Keys.Return) 
            {
                if (btnOK.Visible) 
                {
                    btnOK_Click( this,null);
                }
                else if (btnYes.Visible) 
                {
                    btnYes_Click( this, null);
                }
            }
        }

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
        /// Each SetChildIndex to 0 moves that control to the top of the z-order, so txtInput, moved
        /// last, ends up in front.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( RENVEVIADialogTextInput ) );
            this.txtInput = new System.Windows.Forms.TextBox();
            this.pnlTabBody.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTabBody
            // 
            this.pnlTabBody.Controls.Add( this.txtInput );
            this.pnlTabBody.Controls.SetChildIndex( this.lbHelp, 0 );
            this.pnlTabBody.Controls.SetChildIndex( this.lbText, 0 );
            this.pnlTabBody.Controls.SetChildIndex( this.lbTitle, 0 );
            this.pnlTabBody.Controls.SetChildIndex( this.imgHelp, 0 );
            this.pnlTabBody.Controls.SetChildIndex( this.txtInput, 0 );
            // 
            // lbText
            // 
            resources.ApplyResources( this.lbText, "lbText" );
            // 
            // txtInput
            // 
            this.txtInput.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources( this.txtInput, "txtInput" );
            this.txtInput.Name = "txtInput";
            this.txtInput.TextChanged += new System.EventHandler( this.txtInput_TextChanged );
            this.txtInput.KeyDown += new System.Windows.Forms.KeyEventHandler( this.txtInput_KeyDown );
            // 
            // RENVEVIADialogTextInput
            // 
            resources.ApplyResources( this, "$this" );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Font = new System.Drawing.Font( "Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel );
            this.Name = "RENVEVIADialogTextInput";
            this.pnlTabBody.ResumeLayout( false );
            this.pnlTabBody.PerformLayout();
            this.ResumeLayout( false );

        }
        #endregion
    }
}
