/*
 * Row view model for one building level in MapItemEditViewModel, holding the level and whether the
 * edited item is shown on it. Its command only reports back to the host, which reads IsVisible and
 * updates the level's Items, so IsVisible must already hold the new value when the command runs.
 */
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.CameraMarker
{
    public class MapItemLevelVisibility : ViewModelBase
    {
        private MapItemEditViewModel _host;
        private readonly MapLevel _level;
        private bool _isVisible;

        public MapItemLevelVisibility(MapItemEditViewModel host, MapLevel level, bool isVisible)
        {
            _level = level;
            _isVisible = isVisible;
            _host = host;
            LevelVisibilityChangedCommand = new DelegateCommand(LevelVisibilityChanged);
        }

        public DelegateCommand LevelVisibilityChangedCommand { get; private set; }

        private void LevelVisibilityChanged(object obj)
        {
            _host.OnLevelVisibilityChanged(this);
        }

        public MapLevel Level => _level;

        public string Name => _level.Name;

        public bool IsVisible
        {
            get => _isVisible;
            set => SetProperty(ref _isVisible, value);
        }
    }
}
