/*
 * A single-button strip: clicking btnOK reports DialogResult.OK through RaseOnButtonClicked, with
 * text and layout read from resources.
 */
using System;
using System.Windows.Forms;

namespace VideoOS.Installer.Common
{
    public class OKUserControl : ButtonsUserControl
    {
        private System.ComponentModel.IContainer components = null;
        private Button btnOK;

        public OKUserControl()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object source, EventArgs e)
        {
            RaseOnButtonClicked(DialogResult.OK);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// ApplyResources sets the button's and the control's properties from resource entries
        /// prefixed "btnOK" and "$this".
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OKUserControl));
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // OKUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnOK);
            this.Name = "OKUserControl";
            this.ResumeLayout(false);
        }
    }
}
