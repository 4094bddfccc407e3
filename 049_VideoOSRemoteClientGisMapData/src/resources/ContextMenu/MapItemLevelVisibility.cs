using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.GisMapData.resources.ContextMenu
{
    /// <summary>
    /// View model for the level visibility for a MapItem
    /// </summary>
    public sealed class MapItemLevelVisibility : ViewModelBase
    {
        /// <summary>
        /// Each level entry reports toggles to this host, which applies them to the level's item
        /// list and recomputes the summary and dimming.
        /// </summary>
        [NotNull]
        private MapItemEditViewModel _host;

        [NotNull]
        private MapLevel _level;

        private bool _isVisible;

        /// <summary>
        ///     The command which gets executed when the visibility of a building level has changed.
        /// </summary>
        [NotNull]
        public DelegateCommand LevelVisibilityChangedCommand { get; private set; }

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="host">The parent view model for the levels edit view model</param>
        /// <param name="level">The level associated with this level visibility view model</param>
        /// <param name="isVisible">Determines whether an item should be visible on a certain level.</param>
        public MapItemLevelVisibility([NotNull] MapItemEditViewModel host, [NotNull] MapLevel level, bool isVisible)
        {
            host.NullCheck();
            level.NullCheck();

            _host = host;
            _level = level;
            // The value is set straight into the field, so building the entry raises no
            // PropertyChanged.
            _isVisible = isVisible;

            // The command parameter is ignored, because the entry already knows its own level.
            LevelVisibilityChangedCommand = new DelegateCommand(LevelVisibilityChanged);
        }

        private void LevelVisibilityChanged(object obj)
        {
            _host.OnLevelVisibilityChanged(this);
        }

        /// <summary>
        /// Gets the level.
        /// </summary>
        public MapLevel Level
        {
            get { return _level; }
        }

        /// <summary>
        /// Gets the name of the level.
        /// </summary>
        public string Name
        {
            get { return _level.Name; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the item is visible on this level.
        /// </summary>
        public bool IsVisible
        {
            get { return _isVisible; }

            set { SetProperty(ref _isVisible, value); }
        }
    }
}
