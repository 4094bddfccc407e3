/*
 * Wraps the WPF user-types view in a WinForms panel so the administrator host can use it as an
 * IUserControl. The constructor builds the WPF control, sets the view model as its DataContext and
 * subscribes to the view model's change event. Every interface member then forwards to that view
 * model, so the panel keeps no configuration state of its own.
 */
using System;
using System.Windows.Forms.Integration;
using VideoOS.Mobile.Administrator.Admin.Mobile.Common;
using VideoOS.Mobile.Administrator.Common.Interfaces;
using VideoOS.Platform;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.UserTypesFeature
{
    public class UserTypesUserControl : BasePanelControl, IUserControl
    {
        public event EventHandler ConfigurationChangedByUser;
        
        private System.ComponentModel.IContainer components;
        private ElementHost wpfUCHost;
        private UserTypesWPFUserControl _userTypesWPFUserControl;
        private UserTypesUserControlViewModel _userTypesWPFUserControlViewModel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.wpfUCHost = new ElementHost();
            SuspendLayout();
            // 
            // wpfUCHost
            // 
            this.wpfUCHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wpfUCHost.Location = new System.Drawing.Point(0, 0);
            this.wpfUCHost.Name = "wpfUCHost";
            this.wpfUCHost.Size = new System.Drawing.Size(150, 150);
            this.wpfUCHost.TabIndex = 0;
            // 
            // UserTypesUserControl
            // 
            this.Size = new System.Drawing.Size(820, 551);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.wpfUCHost);
            this.Name = "UserTypesUserControl";
            ResumeLayout(false);
        }

        #endregion
        
        public UserTypesUserControl(Mode mode)
            : base()
        {
            // Set before the WPF view is created, so strings read through the localization class
            // use the current thread's UI culture.
            UserTypesUserControlLocalization.Culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            InitializeComponent();

            // With the view model as DataContext, the XAML bindings resolve against it. Both
            // references are kept so calls can be forwarded.
            wpfUCHost.Child = _userTypesWPFUserControl = new UserTypesWPFUserControl()
            {
                DataContext = _userTypesWPFUserControlViewModel = new UserTypesUserControlViewModel(mode)
            };

            _userTypesWPFUserControlViewModel.ConfigurationChangedByUser += OnConfigurationChangedByUser;
        }

        /// <summary>
        /// Re-raises the view model's event with its original sender and args, so listeners see the
        /// view model, not this panel, as the sender.
        /// </summary>
        private void OnConfigurationChangedByUser(object sender, EventArgs e)
        {
            ConfigurationChangedByUser?.Invoke(sender, e);
        }

        #region IUserControl implementation

        /// <summary>
        /// This is the only forwarder that catches exceptions. A failure while loading an item is
        /// logged, and the flags stay as far as loading got. The other members let exceptions
        /// propagate.
        /// </summary>
        public void FillContent(Item item)
        {
            try
            {
                _userTypesWPFUserControlViewModel.FillContent(item);
            }
            catch (Exception ex)
            {
                MobileDefinition.Log.Exception(ex);
            }
        }

        public void UpdateItem(Item item)
        {
            _userTypesWPFUserControlViewModel.UpdateItem(item);
        }

        public void ClearContent()
        {
            _userTypesWPFUserControlViewModel.ClearContent();
        }

        public void InitDefaultValues()
        {
            _userTypesWPFUserControlViewModel.InitDefaultValues();
        }

        public IServerParams ServerParams
        {
            get => _userTypesWPFUserControlViewModel.ServerParams;
            set => _userTypesWPFUserControlViewModel.ServerParams = value;
        }

        public IParentUserControl ParentUserControl
        {
            get => _userTypesWPFUserControlViewModel.ParentUserControl;
            set => _userTypesWPFUserControlViewModel.ParentUserControl = value;
        }

        public void OnActivated()
        {
            _userTypesWPFUserControlViewModel.OnActivated();
        }

        public void OnDeactivated()
        {
            _userTypesWPFUserControlViewModel.OnDeactivated();
        }

        public void Deinit()
        {
            _userTypesWPFUserControlViewModel.Deinit();
        }

        public bool ValidateData()
        {
            return _userTypesWPFUserControlViewModel.ValidateData();
        }

        #endregion IUserControl implementation
    }
}
