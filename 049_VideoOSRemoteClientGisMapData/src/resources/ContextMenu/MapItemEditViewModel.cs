using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.UI.Common.WPF.Properties;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.GisMapData.resources.ContextMenu
{
    /// <summary>
    ///     The view model for editing the currently selected map item
    /// </summary>
    public sealed class MapItemEditViewModel : ViewModelBase
    {
        [NotNull]
        private readonly PointMapItem _mapItem;

        private string _visibleOnLevelsTextInfo;
        /// <summary>
        /// Starts as true, so the item is not dimmed until a toggle computes otherwise.
        /// </summary>
        private bool _isVisibleOnCurrentLevel = true;

        /// <summary>
        ///     The building levels visibilities of the selected map item.
        /// </summary>
        public ObservableCollection<MapItemLevelVisibility> BuildingLevelsVisibilities { get; } = new ObservableCollection<MapItemLevelVisibility>();

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="mapItem">The map item which should be edited</param>
        public MapItemEditViewModel([NotNull] PointMapItem mapItem)
        {
            mapItem.NullCheck();

            _mapItem = mapItem;

            // The levels must be filled before UpdateText, because the summary is derived from
            // them.
            InitLevelsVisibilities();

            UpdateText();
        }

        internal void OnLevelVisibilityChanged(MapItemLevelVisibility mapItemLevelVisibility)
        {
            if (mapItemLevelVisibility == null)
            {
                return;
            }

            var level = mapItemLevelVisibility.Level;

            // The Contains check keeps the item from being added twice to the same level.
            if (mapItemLevelVisibility.IsVisible && !level.Items.Contains(_mapItem))
            {
                level.Items.Add(_mapItem);
            }
            else if (!mapItemLevelVisibility.IsVisible)
            {
                level.Items.Remove(_mapItem);
            }

            UpdateText();
            UpdateIsVisibleOnCurrentLevel();
        }

        private void UpdateIsVisibleOnCurrentLevel()
        {
            // No active building or no selected level means all levels are shown, so the item
            // counts as visible and is not dimmed.
            var selectedBuilding = MapItem.Layer.Model.BuildingsController.ActiveBuilding;

            // If the selected building is set to all levels, o a single level or all levels have been
            // deselected, then set the current item as visible on current level.
            if (selectedBuilding == null || selectedBuilding.SelectedLevel == null)
            {
                IsVisibleOnCurrentLevel = true;
                return;
            }

            // When the visibility is not all levels, then the adorner could contain multiple visible levels.
            var visibleLevels = BuildingLevelsVisibilities.Where(levelVisibility => levelVisibility.IsVisible);

            // The item should be visible either if the visible levels list is empty or if it is visible on the selected level.
            var visibleOnSelectedLevel = !visibleLevels.Any() || visibleLevels.Any(levelVisibility => levelVisibility.Level == selectedBuilding.SelectedLevel);

            // Update the current item's visibility
            IsVisibleOnCurrentLevel = visibleOnSelectedLevel;
        }

        /// <summary>
        ///     The currently selected map item
        /// </summary>
        public PointMapItem MapItem
        {
            get { return _mapItem; }
        }

        /// <summary>
        ///     The text information about the levels on which the currently selected item is visible
        /// </summary>
        public string VisibleOnLevelsTextInfo
        {
            get { return _visibleOnLevelsTextInfo; }

            set { SetProperty(ref _visibleOnLevelsTextInfo, value); }
        }

        /// <summary>
        /// Gets or sets whether the map item is visible on the current level.
        /// </summary>
        public bool IsVisibleOnCurrentLevel
        {
            get { return _isVisibleOnCurrentLevel; }

            set { SetProperty(ref _isVisibleOnCurrentLevel, value); }
        }

        /// <summary>
        ///     Initializes the BuildingLevelsVisibilities property with view models for all levels
        ///     in the current building and basing bool visibility on them already containing the item.
        /// </summary>
        /// <remarks>If the current building is null or this is a multiselection then this does nothing.</remarks>
        private void InitLevelsVisibilities()
        {
            var building = MapItem.Model.BuildingsController.ActiveBuilding;
            // When several items are selected the list stays empty, so TryOpenMenu shows no levels
            // menu.
            if (building == null || MapItem.Model.ModelController.SelectedItems.Count() > 1)
            {
                return;
            }

            // We populate the collection in reverse because we'll be letting WPF generate
            // such a collection by default, considering it would be its reverse if the levels
            // were actually displayed by WPF, i.e. with the ground floor at the bottom.
            foreach (var level in building.Levels.Reverse())
            {
                // The initial check state is true only when the level already contains the item.
                BuildingLevelsVisibilities.Add(new MapItemLevelVisibility(this, level, level.Items.Contains(MapItem)));
            }
        }

        private void UpdateText()
        {
            string s = string.Empty;

            // If no level is selected, the currently selected adorner is visible on all levels
            if (BuildingLevelsVisibilities.Any(level => level.IsVisible))
            {
                var visibleLevels = BuildingLevelsVisibilities.Where(level => level.IsVisible).Select(level => level.Name);

                s = string.Join(", ", visibleLevels);
            }
            else
            {
                s = Strings.ContextMenu_BuildingAllLevels;
            }

            VisibleOnLevelsTextInfo = s;
        }
    }
}
