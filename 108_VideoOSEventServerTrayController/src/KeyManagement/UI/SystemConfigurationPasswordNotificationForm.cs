/*
 * Windows Forms dialog that hosts a WPF notification control in an ElementHost. Pressing the
 * control's close button sets DialogResult to OK, which closes the form when it is shown modally.
 */
using System.Windows;
using VideoOS.EventServer.Util.Resources;

namespace VideoOS.Event.Server.TrayController.KeyManagement.UI
{
    internal class SystemConfigurationPasswordNotificationForm : System.Windows.Forms.Form
    {
        private SystemConfigurationPasswordNotificationControl _wpfControl;

        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Integration.ElementHost elementHost1;

        public SystemConfigurationPasswordNotificationForm()
        {
            // The designer layout must exist before the control is attached, because elementHost1
            // is created there.
            InitializeComponent();

            _wpfControl = new SystemConfigurationPasswordNotificationControl();
            _wpfControl.InitializeComponent();

            _wpfControl.btnClose.Click += (sender, args) =>
            {
                DialogResult = System.Windows.Forms.DialogResult.OK;
            };
            
            elementHost1.Child = _wpfControl;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.SuspendLayout();
            // 
            // elementHost1
            // 
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(445, 160);
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = null;
            // 
            // SystemConfigurationPasswordNotificationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(0, 0);
            this.Controls.Add(this.elementHost1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SystemConfigurationPasswordNotificationForm";
            this.ShowIcon = false;
            this.ResumeLayout(false);
        }
    }
}
