/*
 * Wraps the WPF key-management password control in a WinForms UserControl so it can act as an
 * IMainControl. The constructor binds the WPF control to the given view model. Load then places it
 * in a docked ElementHost. Submit reports OK only when the view model's validation passes.
 */
using System.ComponentModel;
using System.Windows.Forms;
using VideoOS.Mobile.UI.Mobile.Controls.Password;

namespace VideoOS.Mobile.TrayController.Common.Password
{
    public class PasswordMainControl : UserControl, IMainControl
    {
        private readonly KeyManagementPasswordControl _keyManagementControl;
        private readonly KeyManagementPasswordViewModel _viewModel;
        private IContainer components;

        /// <summary>
        /// Runs only the designer setup and leaves the WPF control and view model unset; the
        /// view-model overload chains here first.
        /// </summary>
        public PasswordMainControl()
        {
            InitializeComponent();
        }

        public PasswordMainControl(KeyManagementPasswordViewModel viewModel) : this()
        {
            _keyManagementControl = new KeyManagementPasswordControl();
            _viewModel = viewModel;
            _keyManagementControl.DataContext = _viewModel;
        }

        /// <summary>
        /// Hosting is done in Load rather than the constructor, so the ElementHost is added once
        /// the control is being shown and then filled to its size.
        /// </summary>
        private void PasswordMainControl_Load(object sender, System.EventArgs e)
        {
            var element =
                new System.Windows.Forms.Integration.ElementHost { Child = _keyManagementControl };
            Controls.Add(element);
            element.Dock = DockStyle.Fill;
        }

        #region Implementation of IMainControl

        public UserControl Control => this;

        /// <summary>
        /// DialogResult.None tells the caller the entry is not valid yet, so the dialog stays open.
        /// </summary>
        public DialogResult Submit()
        {
            if (_viewModel.Validate()) return DialogResult.OK;

            return DialogResult.None;
        }

        public DialogResult Cancel()
        {
            return DialogResult.Cancel;
        }

        #endregion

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
            SuspendLayout();
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Name = "PasswordMainControl";
            Size = new System.Drawing.Size(540, 300);
            Load += PasswordMainControl_Load;
            ResumeLayout(false);
        }
    }
}
