using System.Windows.Input;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Plugin.Map.WPFObjects;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Plugin.Map
{
    /// <summary>
    /// The map view item's properties panel (<see cref="MapPropertiesControlView"/>): the settings that the older
    /// <see cref="MapPropertiesControlForm"/> shows, read from and written to the view item, and the home map,
    /// background and rename actions of its map.
    /// </summary>
    internal class MapPropretiesControlViewModel : ViewModelBase
    {
        /// <summary>The icon sizes, listed from smallest to largest while the view item counts the other way.</summary>
        private const int IconSizeCount = 6;

        private readonly MapViewItem _mapViewItem;
        private readonly IWorkroom _workroom;
        private MapUserControl _mapUserControl;
        private string _homeMapName;

        public MapPropretiesControlViewModel(MapViewItem mapViewItem, IWorkroom workroom)
        {
            _mapViewItem = mapViewItem;
            _workroom = workroom;
            _mapUserControl = mapViewItem.MapUserControl;
            _homeMapName = mapViewItem.NavigationHomeName;
            SelectHomeMapCommand = new DelegateCommand(_ => SelectHomeMap());
            ChangeBackgroundCommand = new DelegateCommand(_ => MapUserControl?.MapSelection(MapChange.BackgroundImage));
            RenameMapCommand = new DelegateCommand(_ => MapUserControl?.MapSelection(MapChange.Rename));
        }

        /// <summary>
        /// The map that the panel edits; element defaults and the current map's actions need one that allows editing.
        /// </summary>
        public MapUserControl MapUserControl
        {
            get { return _mapUserControl; }
            set
            {
                if (SetProperty(ref _mapUserControl, value))
                {
                    OnPropertyChanged(nameof(IsEditAllowed));
                }
            }
        }

        public bool IsEditAllowed => _mapUserControl != null && _mapUserControl.EditAllowed;

        public string HomeMapName
        {
            get { return _homeMapName; }
            private set { SetProperty(ref _homeMapName, value); }
        }

        public ICommand SelectHomeMapCommand { get; }

        public ICommand ChangeBackgroundCommand { get; }

        public ICommand RenameMapCommand { get; }

        public bool ShowName
        {
            get { return _mapViewItem.ShowName; }
            set { SetProperty(() => _mapViewItem.ShowName, v => _mapViewItem.ShowName = v, value); }
        }

        /// <summary>The index in the size list (smallest first) of the view item's icon size.</summary>
        public int IconSizeIndex
        {
            get { return IconSizeCount - 1 - _mapViewItem.SetIconSize; }
            set { SetProperty(() => IconSizeCount - 1 - _mapViewItem.SetIconSize, v => _mapViewItem.SetIconSize = IconSizeCount - 1 - v, value); }
        }

        public bool IsZoomPanAllowed
        {
            get { return _mapViewItem.IsZoomPanAllowed; }
            set { SetProperty(() => _mapViewItem.IsZoomPanAllowed, v => _mapViewItem.IsZoomPanAllowed = v, value); }
        }

        /// <summary>The timeout only matters while the map maximizes itself.</summary>
        public bool AutoMaximizeMap
        {
            get { return _mapViewItem.AutoMaximizeMap; }
            set { SetProperty(() => _mapViewItem.AutoMaximizeMap, v => _mapViewItem.AutoMaximizeMap = v, value); }
        }

        public int TimeoutSeconds
        {
            get { return _mapViewItem.TimeoutSeconds; }
            set { SetProperty(() => _mapViewItem.TimeoutSeconds, v => _mapViewItem.TimeoutSeconds = v, value); }
        }

        public bool ShowPreview
        {
            get { return _mapViewItem.ShowPreview; }
            set { SetProperty(() => _mapViewItem.ShowPreview, v => _mapViewItem.ShowPreview = v, value); }
        }

        /// <summary>Default display settings override both the title bar and the live indicator choices.</summary>
        public bool UseDefaultDisplaySettingsOnLivePreview
        {
            get { return _mapViewItem.UseDefaultDisplaySettingsOnLivePreview; }
            set
            {
                if (SetProperty(() => _mapViewItem.UseDefaultDisplaySettingsOnLivePreview, v => _mapViewItem.UseDefaultDisplaySettingsOnLivePreview = v, value))
                {
                    OnPropertyChanged(nameof(IsTitlebarEditable));
                    OnPropertyChanged(nameof(IsLiveIndicatorEditable));
                }
            }
        }

        public bool IsTitlebarEditable => !UseDefaultDisplaySettingsOnLivePreview;

        /// <summary>The live indicator needs custom display settings and a visible title bar.</summary>
        public bool ShowTitlebarOnLivePreview
        {
            get { return _mapViewItem.ShowTitlebarOnLivePreview; }
            set
            {
                if (SetProperty(() => _mapViewItem.ShowTitlebarOnLivePreview, v => _mapViewItem.ShowTitlebarOnLivePreview = v, value))
                {
                    OnPropertyChanged(nameof(IsLiveIndicatorEditable));
                }
            }
        }

        public bool IsLiveIndicatorEditable => !UseDefaultDisplaySettingsOnLivePreview && ShowTitlebarOnLivePreview;

        public bool ShowLiveIndicatorOnLivePreview
        {
            get { return _mapViewItem.ShowLiveIndicatorOnLivePreview; }
            set { SetProperty(() => _mapViewItem.ShowLiveIndicatorOnLivePreview, v => _mapViewItem.ShowLiveIndicatorOnLivePreview = v, value); }
        }

        public bool ShowStatus
        {
            get { return _mapViewItem.ShowStatus; }
            set { SetProperty(() => _mapViewItem.ShowStatus, v => _mapViewItem.ShowStatus = v, value); }
        }

        public bool ShowStatusDetails
        {
            get { return _mapViewItem.ShowStatusDetails; }
            set { SetProperty(() => _mapViewItem.ShowStatusDetails, v => _mapViewItem.ShowStatusDetails = v, value); }
        }

        public bool AlarmAutoChange
        {
            get { return _mapViewItem.AlarmAutoChange; }
            set { SetProperty(() => _mapViewItem.AlarmAutoChange, v => _mapViewItem.AlarmAutoChange = v, value); }
        }

        public bool ShowViewZonesAndPresetsOnHover
        {
            get { return _mapViewItem.ShowViewZonesAndPresetsOnHover; }
            set { SetProperty(() => _mapViewItem.ShowViewZonesAndPresetsOnHover, v => _mapViewItem.ShowViewZonesAndPresetsOnHover = v, value); }
        }

        /// <summary>Only shown; the home map is picked through <see cref="SelectHomeMapCommand"/>.</summary>
        internal void SetHomeMapName(string homeMapName)
        {
            HomeMapName = homeMapName;
        }

        /// <summary>
        /// Opens the map selection for the home map through the panel's map, else through the view item's own map.
        /// </summary>
        private void SelectHomeMap()
        {
            if (MapUserControl != null)
            {
                MapUserControl.MapChanging = true;
                MapUserControl.MapSelection(MapChange.HomeMap);
            }
            else
            {
                _mapViewItem.MapUserControl?.MapSelection(MapChange.HomeMap);
            }
        }
    }
}
