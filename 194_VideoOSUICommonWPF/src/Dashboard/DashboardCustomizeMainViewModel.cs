using System.Collections.ObjectModel;
using VideoOS.UI.Common.WPF.Dashboard.Customize;
using VideoOS.UI.Common.WPF.Dashboard.Types;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.WPF.Utils.Validation;
using VideoOS.Utilities.Validation;

namespace VideoOS.UI.Common.WPF.Dashboard
{
    /// <summary>
    /// View model of the dashboard customize window's main viewmodel
    /// </summary>
    public class DashboardCustomizeMainViewModel : ViewModelBase, IDashboardCustomizeMainViewModel
    {
        /// <summary>
        /// All three providers and the functor collection must be non-null; requestHelp is stored
        /// unchecked and may be null.
        /// </summary>
        public DashboardCustomizeMainViewModel(IDashboardDataProviderExtended dashboardDataProvider, IDashboardTilesProviderExtended dashboardTilesProvider, IFunctorCollectionExtended functorCollectionExtended, FunctionObject<string> requestHelp)
        {
            dashboardDataProvider.NullCheck(); 
            dashboardTilesProvider.NullCheck();
            functorCollectionExtended.NullCheck(); 

            _windowTitle = resources.Strings.CustomizeDashboardWindowTitle;
            _dashboardDataProvider = dashboardDataProvider;
            // Settings are copied into a new object so edits stay local until Close writes them
            // back; closing the window any other way discards them.
            _dashboardSettings = new DashboardSettings(dashboardDataProvider.DashboardSettings.HistoryEnabled, dashboardDataProvider.DashboardSettings.SampleIntervalSec);
            _dashboardTilesProvider = dashboardTilesProvider;
            _functorCollectionExtended = functorCollectionExtended;

            // Server tiles take both server types and server groupings, while camera tiles take
            // only camera groupings.
            _serverListModel = new DashboardTilesNewEditDeleteViewModel(resources.Strings.CustomizeWindowServerTilesListBoxHeading, 
                _functorCollectionExtended, dashboardDataProvider, dashboardTilesProvider, ConfigurableEntityCategory.ServerType | ConfigurableEntityCategory.ServerGrouping);
            _cameraListModel = new DashboardTilesNewEditDeleteViewModel(resources.Strings.CustomizeWindowCameraTilesListBoxHeading,
                _functorCollectionExtended, dashboardDataProvider, dashboardTilesProvider, ConfigurableEntityCategory.CameraGrouping);

            // The command parameter must be the Window to close; anything else makes the cast
            // throw.
            _closeControlViewModel = new CustomControls.CloseControlViewModel(new DelegateCommand((o =>
            {
                Close((System.Windows.Window)o);
            })), true);
            RequestHelp = requestHelp;
        }


        public FunctionObject<string> RequestHelp { get; set; }

      
        /// <summary>
        /// View-model for the server tiles on this window
        /// </summary>
        public DashboardTilesNewEditDeleteViewModel ServerListModel
        {
            get { return _serverListModel; }
        }

        /// <summary>
        /// View-model for the camera tiles on this window
        /// </summary>
        public DashboardTilesNewEditDeleteViewModel CameraListModel
        {
            get { return _cameraListModel; }
        }

        /// <summary>
        /// View-model for the Close button control
        /// </summary>
        public CustomControls.CloseControlViewModel CloseControlViewModel
        {
            get { return _closeControlViewModel; }
        }

        /// <summary>
        /// Window title
        /// </summary>
        public string WindowTitle
        {
            get { return _windowTitle; }
        }

        /// <summary>
        /// Getter that surpasses the interface requirements to provide other elements (across the three viewmodels) with this guy
        /// </summary>
        public IDashboardDataProviderExtended DashboardDataProvider
        {
            get { return _dashboardDataProvider; }
        }

        /// <summary>
        /// Getter that surpasses the interface requirements to provide other elements (across the three viewmodels) with this guy
        /// </summary>
        public IDashboardTilesProviderCommon DashboardTilesProvider
        {
            get { return _dashboardTilesProvider; }
        }

        /// <summary>
        /// Data model for previously configured settings about history mode
        /// </summary>
        public bool HistoryEnabled
        {
            get { return _dashboardSettings.HistoryEnabled; }
            set { _dashboardSettings.HistoryEnabled = value; OnPropertyChanged("HistoryEnabled"); }
        }

        /// <summary>
        /// View model for the interval of sample for history data
        /// </summary>
        public SamplingInterval SelectedEntity
        {
            // Returns null when the stored interval is not one of the five offered values, so the
            // select box then shows no selection.
            get { return GetSampleInterval(_dashboardSettings.SampleIntervalSec); }
            // A null value throws here, so bindings must never clear the selection.
            set { _dashboardSettings.SampleIntervalSec = value.IntervalSeconds; OnPropertyChanged("SelectedEntity"); }
        }

        /// <summary>
        /// Linear search over the five fixed intervals; for example 600 seconds finds the third
        /// entry and 450 finds none.
        /// </summary>
        private SamplingInterval GetSampleInterval(int sampleIntervalSeconds)
        {
            foreach (var sample in _samplingIntervals)
            {
                if (sample.IntervalSeconds == sampleIntervalSeconds)
                {
                    return sample;
                }
            }
            return null;
        }

        /// <summary>
        /// Possibles selecteions for sampling intervals
        /// </summary>
        public ObservableCollection<SamplingInterval> SelectBoxItems
        {
            get { return _samplingIntervals; }
        }

        /// <summary>
        /// Performs necessary prepartations on close of main window
        /// </summary>
        /// <param name="customizeWindow"></param>
        private void Close(System.Windows.Window customizeWindow)
        {
            // Publishes the edited settings to the provider before the window closes, so the
            // provider sees the change as soon as Close runs.
            _dashboardDataProvider.DashboardSettings = _dashboardSettings;
            customizeWindow.Close();
        }

        #region Private members

        private readonly DashboardTilesNewEditDeleteViewModel _cameraListModel;
        private readonly IDashboardDataProviderExtended _dashboardDataProvider;
        private readonly IDashboardTilesProviderCommon _dashboardTilesProvider;
        private readonly IFunctorCollectionExtended _functorCollectionExtended;
        private readonly CustomControls.CloseControlViewModel _closeControlViewModel;
        private readonly DashboardTilesNewEditDeleteViewModel _serverListModel;
        /// <summary>
        /// Allowed sampling intervals in seconds: 2, 5, 10, 15 and 30 minutes.
        /// </summary>
        private readonly ObservableCollection<SamplingInterval> _samplingIntervals = new ObservableCollection<SamplingInterval>() { new SamplingInterval(120), new SamplingInterval(300), new SamplingInterval(600), new SamplingInterval(900), new SamplingInterval(1800) };
        private readonly string _windowTitle;
        private DashboardSettings _dashboardSettings;
        #endregion
    }
}
