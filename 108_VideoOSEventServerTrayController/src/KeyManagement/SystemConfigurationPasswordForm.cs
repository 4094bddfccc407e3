/*
 * Dialog that hosts the WPF password control below a resizable logo strip through an ElementHost
 * and turns that control's buttons into a dialog result. The constructor builds the WinForms
 * layout first, then creates the WPF control, wires Help to the base form's help display and Close
 * and Cancel to OK and Cancel results, and only then places the control in the host. Callers
 * assign ViewModel before the user types, so that the control's password handler has a data
 * context to write into.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

using VideoOS.Event.Server.TrayController.KeyManagement.Help;
using VideoOS.Event.Server.TrayController.KeyManagement.UI;

using Color = System.Drawing.Color;

namespace VideoOS.Event.Server.TrayController.KeyManagement
{
    internal class SystemConfigurationPasswordForm : HelpForm
    {
        private IContainer components;
        private ElementHost elementHost1;
        private LogoHorizontalResizable logoHorizontalResizable1;

        private readonly SystemConfigurationPasswordControl _wpfWindow;
        
        public SystemConfigurationPasswordForm(ITrayControllerHelp trayControllerHelp) : base(trayControllerHelp)
        {
            InitializeComponent();
            
            _wpfWindow = new SystemConfigurationPasswordControl();
            _wpfWindow.InitializeComponent();
            _wpfWindow.btnHelp.Click += (s, e) => { ShowHelp(); };
            // When the form is shown with ShowDialog, setting DialogResult closes it and returns
            // this value.
            _wpfWindow.btnClose.Click += (s, e) => { DialogResult = DialogResult.OK; };
            _wpfWindow.btnCancel.Click += (s, e) => { DialogResult = DialogResult.Cancel; };
            
            elementHost1.Child = _wpfWindow;
        }

        public SystemConfigurationPasswordViewModel ViewModel
        {
            get => (SystemConfigurationPasswordViewModel)_wpfWindow.DataContext;
            set => _wpfWindow.DataContext = value;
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

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Windows.Forms.Control.set_Text(System.String)", Justification = "This is temporary text")]
        private void InitializeComponent()
        {
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.logoHorizontalResizable1 = new VideoOS.Event.Server.TrayController.KeyManagement.UI.LogoHorizontalResizable();
            this.SuspendLayout();
            
            // elementHost1
            this.elementHost1.Location = new System.Drawing.Point(0, 58);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(800, 392);
            this.elementHost1.TabIndex = 1;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = null;
            
            //logoHorizontalResizable1
            this.logoHorizontalResizable1.Dock = System.Windows.Forms.DockStyle.Top;
            this.logoHorizontalResizable1.Location = new System.Drawing.Point(0, 0);
            this.logoHorizontalResizable1.Name = "logoHorizontalResizable1";
            this.logoHorizontalResizable1.Size = new System.Drawing.Size(800, 59);
            this.logoHorizontalResizable1.TabIndex = 9;
            
            // SystemConfigurationPasswordForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
           
            ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.logoHorizontalResizable1);
            this.Controls.Add(this.elementHost1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "SystemConfigurationPasswordForm";
            this.ShowIcon = false;
            this.ResumeLayout(false);
        }

        #endregion
    }
}
