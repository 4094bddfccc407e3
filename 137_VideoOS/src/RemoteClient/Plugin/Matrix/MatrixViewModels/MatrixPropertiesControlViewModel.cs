/*
 * Presents one matrix view item's stored settings for editing and reports every user edit through
 * a single event. The constructor sets up the option list and then calls UpdateMatrixControls,
 * which copies the item's values into the bound properties while _suppressSettingsChangedEvent is
 * set. Because of that flag, loading raises no event and shows no buffering warning. Afterwards
 * each setter fires SettingsChangedEvent only when SetProperty reports a change, and the dependent
 * enabled flags follow their default-setting checkboxes. The connection dialog edits port and
 * password together and reports them as one change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Windows;
using VideoOS.RemoteClient.Application.Common.Utils;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Plugin.Matrix.MatrixViews;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Plugin.Matrix.MatrixViewModels
{
    /// <summary>
    /// View model of a matrix view item's properties: its matrix window, the connection settings
    /// (port and password, which window 1 holds for the view), the display settings and the live
    /// video buffering. Each edit raises SettingsChangedEvent; the properties control then applies
    /// the values to the view item.
    /// </summary>
    internal class MatrixPropertiesControlViewModel : ViewModelBase
    {
        public event EventHandler SettingsChangedEvent;

        private readonly MatrixViewItem _viewItem;
        private List<int> _matrixWindowOptions;
        private int _selectedMatrixWindowIndex;
        private bool _connectionSettingsEnabled;
        private int _matrixPort;
        private SecureString _matrixPassword;
        private bool _maintainImageAspectRatio;
        private bool _useDefaultDisplaySettings;
        private bool _showTitleBar;
        private bool _showTitleBarEnabled;
        private bool _useDefaultVideoBuffering;
        private bool _liveVideoBufferingEnabled;
        private Visibility _liveVideoBufferingVisibility;
        private TaggedItem _selectedLiveVideoBufferingPriority;
        /// <summary>
        /// While true, FireSettingsChanged does nothing and UseDefaultVideoBuffering does not show
        /// its warning dialog; it is set only around bulk updates.
        /// </summary>
        private bool _suppressSettingsChangedEvent;

        public MatrixPropertiesControlViewModel(MatrixViewItem viewItem, IControllerManager controllerManager)
        {
            _viewItem = viewItem;
            // Must be assigned before UpdateMatrixControls, which indexes into this array to pick
            // the default buffering priority.
            LiveVideoBufferingOptions = VideoQualityManager.LiveVideoBufferingOptions;
            ConnectionSettingsCommand = new DelegateCommand(_ => EditConnectionSettings());
            UpdateMatrixControls();
        }

        /// <summary>
        /// The window numbers that the item can take: one for each matrix item of its view.
        /// </summary>
        public List<int> MatrixWindowOptions
        {
            get { return _matrixWindowOptions; }
            set { SetProperty(ref _matrixWindowOptions, value); }
        }

        /// <summary>
        /// Zero-based: index 0 is window 1.
        /// </summary>
        public int SelectedMatrixWindowIndex
        {
            get { return _selectedMatrixWindowIndex; }
            set
            {
                // The event is raised only when SetProperty reports a change, so assigning the
                // same index again stays silent.
                if (SetProperty(ref _selectedMatrixWindowIndex, value))
                    FireSettingsChanged();
            }
        }

        public bool ConnectionSettingsEnabled
        {
            get { return _connectionSettingsEnabled; }
            set { SetProperty(ref _connectionSettingsEnabled, value); }
        }

        public int MatrixPort
        {
            get { return _matrixPort; }
            set
            {
                if (SetProperty(ref _matrixPort, value))
                    FireSettingsChanged();
            }
        }

        public SecureString MatrixPassword
        {
            get { return _matrixPassword; }
            set
            {
                if (SetProperty(ref _matrixPassword, value))
                    FireSettingsChanged();
            }
        }

        public bool MaintainImageAspectRatio
        {
            get { return _maintainImageAspectRatio; }
            set
            {
                if (SetProperty(ref _maintainImageAspectRatio, value))
                    FireSettingsChanged();
            }
        }

        public bool UseDefaultDisplaySettings
        {
            get { return _useDefaultDisplaySettings; }
            set
            {
                if (SetProperty(ref _useDefaultDisplaySettings, value))
                {
                    // The title bar can only be edited while the default display settings are off.
                    ShowTitleBarEnabled = !value;
                    FireSettingsChanged();
                }
            }
        }

        public bool ShowTitleBar
        {
            get { return _showTitleBar; }
            set
            {
                if (SetProperty(ref _showTitleBar, value))
                    FireSettingsChanged();
            }
        }

        public bool ShowTitleBarEnabled
        {
            get { return _showTitleBarEnabled; }
            set { SetProperty(ref _showTitleBarEnabled, value); }
        }

        public bool UseDefaultVideoBuffering
        {
            get { return _useDefaultVideoBuffering; }
            set
            {
                if (SetProperty(ref _useDefaultVideoBuffering, value))
                {
                    // The warning is shown only when switching away from the default buffer.
                    if (!value && !_suppressSettingsChangedEvent)
                        VideoQualityManager.ShowEnableLiveVideoBufferingWarningDialog();
                    // Runs even while suppressed, so the priority selector follows the checkbox
                    // during loading too; only the event itself is held back.
                    LiveVideoBufferingEnabled = !value;
                    FireSettingsChanged();
                }
            }
        }

        public bool LiveVideoBufferingEnabled
        {
            get { return _liveVideoBufferingEnabled; }
            set { SetProperty(ref _liveVideoBufferingEnabled, value); }
        }

        public Visibility LiveVideoBufferingVisibility
        {
            get { return _liveVideoBufferingVisibility; }
            set { SetProperty(ref _liveVideoBufferingVisibility, value); }
        }

        public TaggedItem[] LiveVideoBufferingOptions { get; }

        public TaggedItem SelectedLiveVideoBufferingPriority
        {
            get { return _selectedLiveVideoBufferingPriority; }
            set
            {
                if (SetProperty(ref _selectedLiveVideoBufferingPriority, value))
                    FireSettingsChanged();
            }
        }

        public DelegateCommand ConnectionSettingsCommand { get; }

        /// <summary>
        /// Copies the view item's stored settings into the bound properties, without reporting them
        /// back as edits.
        /// </summary>
        internal void UpdateMatrixControls()
        {
            _suppressSettingsChangedEvent = true;
            try
            {
                View view = _viewItem.Parent as View;
                // An item whose Parent is not a View counts as the only matrix item.
                int matrixItems = view == null ? 1 : view.ViewItems.OfType<MatrixViewItem>().Count();
                // Offers one window per matrix item in the view, widened to include the item's
                // current window and never empty. Example: 3 matrix items and MatrixWindow 5 give
                // options 1 to 5; no matrix items and MatrixWindow 0 give just [1].
                MatrixWindowOptions = Enumerable.Range(1, Math.Max(Math.Max(matrixItems, _viewItem.MatrixWindow), 1)).ToList();
                // Turns the 1-based window into a list index, clamping zero or negative windows to
                // the first entry: window 5 gives index 4, window 0 gives 0.
                SelectedMatrixWindowIndex = Math.Max(_viewItem.MatrixWindow - 1, 0);
                MatrixPort = _viewItem.MatrixPort;
                MatrixPassword = _viewItem.MatrixPassword;
                MaintainImageAspectRatio = _viewItem.MainTainImageAspectRatio;
                UseDefaultDisplaySettings = _viewItem.UseDefaultDisplaySettings;
                ShowTitleBar = _viewItem.ShowTitlebar;
                // Needed because the UseDefaultDisplaySettings setter updates this flag only when
                // its value changes; if the stored value equals the current one, that setter skips
                // it.
                ShowTitleBarEnabled = !_useDefaultDisplaySettings;
                // Must come before the priority choice below, which reads
                // _useDefaultVideoBuffering. The value is inverted, so buffering enabled on the
                // item shows as the default-buffering box unchecked.
                UseDefaultVideoBuffering = !VideoQualityManager.GetLiveVideoBufferingEnabled(_viewItem);
                // With the default buffer in use, the shown priority is the default option.
                SelectedLiveVideoBufferingPriority = _useDefaultVideoBuffering
                    ? LiveVideoBufferingOptions[VideoBufferValues.FindBufferingPriority(FindBufferPriorityUsage.PropertyPane)]
                    : VideoQualityManager.GetLiveVideoBufferingPriorityOption(_viewItem);
                // Set directly for the same reason as ShowTitleBarEnabled: the
                // UseDefaultVideoBuffering setter skips it when the value is unchanged.
                LiveVideoBufferingEnabled = !_useDefaultVideoBuffering;
                // Hides the whole buffering section when buffering setup is off, whatever the
                // item's own values are.
                LiveVideoBufferingVisibility = VideoQualityManager.LiveVideoBufferingSetupEnabled ? Visibility.Visible : Visibility.Collapsed;
            }
            finally
            {
                // Reset in finally, so an exception while loading does not leave every later edit
                // silenced.
                _suppressSettingsChangedEvent = false;
            }
        }

        private void FireSettingsChanged()
        {
            // The null-conditional call skips raising the event when nobody has subscribed.
            if (!_suppressSettingsChangedEvent)
                SettingsChangedEvent?.Invoke(this, EventArgs.Empty);
        }

        private void EditConnectionSettings()
        {
            // The dialog starts from the current values and edits its own view model, so
            // cancelling leaves these properties untouched.
            var connectionSettings = new ConnectionSettingsViewModel { Port = _matrixPort, Password = _matrixPassword };
            var view = new ConnectionSettingsView { DataContext = connectionSettings };
            // ShowDialog returns a nullable bool; only an explicit true applies the values, while
            // false or null discards them.
            if (view.ShowDialog() == true)
            {
                // Suppressed so that setting port and password raises one event below instead of
                // up to two; that event fires even when neither value changed.
                _suppressSettingsChangedEvent = true;
                MatrixPort = connectionSettings.Port;
                MatrixPassword = connectionSettings.Password;
                _suppressSettingsChangedEvent = false;
                FireSettingsChanged();
            }
        }
    }
}
