/*
 * One row in the level list of MapItemEditViewModel, pairing a building level with whether the
 * edited item is shown on it. Executing its command only hands this row to the host. The host
 * reads IsVisible to decide whether to add or remove the item, so the new value must be set before
 * the command runs.
 */
using VideoOS.RemoteClient.Plugin.GisMap.Annotations;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels.Buildings
{
    internal sealed class MapItemLevelVisibility : ViewModelBase
    {
        [NotNull]
        private readonly MapItemEditViewModel _host;

        [NotNull]
        public DelegateCommand LevelVisibilityChangedCommand { get; private set; }

        [NotNull]
        private readonly MapLevel _level;

        private bool _isVisible;

        public MapItemLevelVisibility([NotNull] MapItemEditViewModel host, [NotNull] MapLevel level, bool isVisible)
        {
            host.NullCheck();
            level.NullCheck();

            _host = host;
            _level = level;
            _isVisible = isVisible;

            // The command parameter is ignored; the row itself is what the host receives.
            LevelVisibilityChangedCommand = new DelegateCommand(LevelVisibilityChanged);
        }

        private void LevelVisibilityChanged(object obj)
        {
            _host.OnLevelVisibilityChanged(this);
        }

        #region properties

        public MapLevel Level
        {
            get { return _level; }
        }

        public string Name
        {
            get { return _level.Name; }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            // Setting IsVisible alone changes no level; only the command propagates the change.
            set { SetProperty(ref _isVisible, value); }
        }

        #endregion
    }
}
