/*
 * A WinForms panel that hosts the WPF two-step verification view in an ElementHost that fills the
 * panel. The constructor sets the localization culture, then builds the view model for the given
 * mode and makes it the view's DataContext. After that it adds one tab per provider the view model
 * exposes. The public IUserControl members hold no state of their own and forward to the view
 * model. The view model's ConfigurationChangedByUser event is re-raised through this control.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using VideoOS.Mobile.Administrator.Admin.Mobile.Common;
using VideoOS.Mobile.Administrator.Common.Interfaces;
using VideoOS.Platform;
using ScrollViewer = System.Windows.Controls.ScrollViewer;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.TwoStepsVerification
{
    public class TwoStepsVerificationUserControl : BasePanelControl, IUserControl
    {
        /// <summary>
        /// Both fields are set only in the constructor and are used by every public member
        /// afterwards.
        /// </summary>
        private readonly TwoStepsVerificationWPFUserControl _twoStepsVerificationWPFUserControl;
        private readonly TwoStepsVerificationUserControlViewModel _twoStepsVerificationWPFUserControlViewModel;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Integration.ElementHost wpfUCHost;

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
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            wpfUCHost = new ElementHost();
            SuspendLayout();
            // 
            // wpfUCHost - Used to host the WPF UC
            // 
            wpfUCHost.Dock = System.Windows.Forms.DockStyle.Fill;
            wpfUCHost.Location = new System.Drawing.Point(0, 0);
            wpfUCHost.Name = "wpfUCHost";
            wpfUCHost.Size = new System.Drawing.Size(800, 930);
            wpfUCHost.AutoSize = true;
            wpfUCHost.TabIndex = 0;
            // 
            // TwoStepsVerificationUserControl
            // 
            Size = new System.Drawing.Size(820, 960);
            AutoSize = true;
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(wpfUCHost);
            Name = "TwoStepsVerificationUserControl";
            Dock = System.Windows.Forms.DockStyle.Fill;
            ResumeLayout(false);
        }
        #endregion

        public TwoStepsVerificationUserControl(Mode mode)
        {
            // Set before the view model and tabs are created, so any localized text they look up
            // uses the current thread's UI culture.
            TwoStepsVerificationUserControlLocalization.Culture = Thread.CurrentThread.CurrentUICulture;
            InitializeComponent();

            wpfUCHost.AutoSize = true;
            
            // The view model is stored in the field within the same expression that makes it the
            // DataContext. This way the field is already set when the provider loop below reads
            // from it.
            var wpfUC = new TwoStepsVerificationWPFUserControl()
            {
                DataContext = _twoStepsVerificationWPFUserControlViewModel = new TwoStepsVerificationUserControlViewModel(mode)
            };
            wpfUCHost.Child = wpfUC;
            _twoStepsVerificationWPFUserControl = wpfUC;

            // Subscribed once here and never removed in this class.
            _twoStepsVerificationWPFUserControlViewModel.ConfigurationChangedByUser += OnConfigurationChangedByUser;
            // Builds one tab per provider, in the view model's enumeration order. Each provider's
            // settings control sits in a single-cell grid with a 17-unit margin on every side,
            // wrapped in a scroll viewer.
            foreach (var twoStepsVerificationProvider in _twoStepsVerificationWPFUserControlViewModel.TwoStepsVerificationProviders)
            {
                // Every scroll viewer gets the same Name. Only the grid and tab item names are
                // made distinct, by appending the provider's Name.
                var scrollViewerWpfUiToDisplayProvider = new ScrollViewer
                {
                    Name = "ProvidersScrollView"
                };

                var gridWpfUiToDisplayProvider = new Grid
                {
                    Name = $"Grid{twoStepsVerificationProvider.Name}",
                    Background = System.Windows.Media.Brushes.Transparent
                };

                gridWpfUiToDisplayProvider.ColumnDefinitions.Add(new ColumnDefinition());
                gridWpfUiToDisplayProvider.RowDefinitions.Add(new RowDefinition());
                gridWpfUiToDisplayProvider.Margin = new System.Windows.Thickness(17, 17, 17, 17);

                Grid.SetColumn(twoStepsVerificationProvider.SettingsUserControl, 0);
                Grid.SetRow(twoStepsVerificationProvider.SettingsUserControl, 0);
                // A WPF element can have only one logical parent. Each provider's
                // SettingsUserControl can therefore be placed in this one grid only.
                gridWpfUiToDisplayProvider.Children.Add(twoStepsVerificationProvider.SettingsUserControl);

                scrollViewerWpfUiToDisplayProvider.Content = gridWpfUiToDisplayProvider;
                var itemToAdd = new TabItem
                {
                    Name = $"TabItem{twoStepsVerificationProvider.Name}",
                    Header = twoStepsVerificationProvider.DisplayName,
                    Content = scrollViewerWpfUiToDisplayProvider
                };
                // Uses a dynamic resource reference, so the template is looked up by key from the
                // resources the tab sees once it is in the tree.
                itemToAdd.SetResourceReference(Control.TemplateProperty, "TabItemControlTemplate1");
                _twoStepsVerificationWPFUserControl.ProvidersTabControl.Items.Add(itemToAdd);
            }
        }

        private void OnConfigurationChangedByUser(object sender, EventArgs e)
        {
            // Passes on the view model's sender, not this control. Nothing happens when there are
            // no subscribers.
            ConfigurationChangedByUser?.Invoke(sender, e);
        }
        public event EventHandler ConfigurationChangedByUser;
        
        public void FillContent(Item item)
        {
            try
            {
                // Exceptions from filling content are logged and swallowed, so the panel keeps
                // whatever state the view model reached. The other forwarding members let
                // exceptions propagate to the caller.
                _twoStepsVerificationWPFUserControlViewModel.FillContent(item);
            }
            catch (Exception e)
            {
                MobileDefinition.Log.Exception(e);
            }
        }

        public void UpdateItem(Item item)
        {
            _twoStepsVerificationWPFUserControlViewModel.UpdateItem(item);
        }

        public void ClearContent()
        {
            _twoStepsVerificationWPFUserControlViewModel.ClearContent();
        }

        public void InitDefaultValues()
        {
            _twoStepsVerificationWPFUserControlViewModel.InitDefaultValues();
        }

        /// <summary>
        /// Reads and writes go straight to the view model; nothing is cached here.
        /// </summary>
        public IServerParams ServerParams
        {
            get => _twoStepsVerificationWPFUserControlViewModel.ServerParams;
            set => _twoStepsVerificationWPFUserControlViewModel.ServerParams = value;
        }

        public IParentUserControl ParentUserControl
        {
            get => _twoStepsVerificationWPFUserControlViewModel.ParentUserControl;
            set => _twoStepsVerificationWPFUserControlViewModel.ParentUserControl = value;
        }

        public void OnActivated()
        {
            _twoStepsVerificationWPFUserControlViewModel.OnActivated();

            // Setting the first column's width to 0 and then to NaN (auto) forces it to
            // re-measure. Setting NaN alone would not count as a change if the width were already
            // NaN. Done after the view model's activation so the column fits the current content.
            _twoStepsVerificationWPFUserControl.GridViewUsers.Columns[0].Width = 0;
            _twoStepsVerificationWPFUserControl.GridViewUsers.Columns[0].Width = double.NaN;
        }

        public void OnDeactivated()
        {
            _twoStepsVerificationWPFUserControlViewModel.OnDeactivated();
        }

        public void Deinit()
        {
            _twoStepsVerificationWPFUserControlViewModel.Deinit();
        }

        public bool ValidateData()
        {
            return _twoStepsVerificationWPFUserControlViewModel.ValidateData();
        }
    }
}
