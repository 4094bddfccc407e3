/*
 * Button strip with OK and Cancel buttons, where each click reports its DialogResult through the
 * base class event that the message box uses to close itself.
 */
using System;
using System.Windows.Forms;
using VideoOS.Installer.Common;

namespace VideoOS.Installer.Common
{
    public class OKCancelUserControl : ButtonsUserControl
    {
        private System.ComponentModel.IContainer components;
        private Button btnOK;
        private Button button1;

        public OKCancelUserControl()
        {
            InitializeComponent();
        }

        private void btnOK_Click(Object source, System.EventArgs e)
        {
            RaseOnButtonClicked(DialogResult.OK);
        }

        /// <summary>
        /// Wired to button1, which acts as the Cancel button.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            RaseOnButtonClicked(DialogResult.Cancel);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OKCancelUserControl));
            this.btnOK = new Button();
            this.button1 = new Button();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // OKCancelUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.button1);
            this.Controls.Add(this.btnOK);
            this.Name = "OKCancelUserControl";
            this.ResumeLayout(false);
        }
    }
}
