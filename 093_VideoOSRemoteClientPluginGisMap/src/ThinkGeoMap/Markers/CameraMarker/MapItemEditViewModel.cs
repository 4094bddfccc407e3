/*
 * View model for editing a point map item's placement on the active building's levels. It builds
 * one MapItemLevelVisibility per level, each seeded with whether that level already holds the
 * item. When a row's command fires, OnLevelVisibilityChanged adds the item to or removes it from
 * that level's Items, then refreshes the summary text and IsVisibleOnCurrentLevel. With no active
 * building, or more than one selected item, the list stays empty.
 */
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.CameraMarker
{
    public class MapItemEditViewModel : ViewModelBase
    {
        private PointMapItem _mapItem;
        private string _visibleOnLevelsTextInfo;
        /// <summary>
        /// Starts true and is recomputed only after a level toggle, not in the constructor.
        /// </summary>
        private bool _isVisibleOnCurrentLevel = true;

        public ObservableCollection<MapItemLevelVisibility> BuildingLevelsVisibilities { get; } = new ObservableCollection<MapItemLevelVisibility>();

        public MapItemEditViewModel(PointMapItem mapItem)
        {
            _mapItem = mapItem;
            InitLevelsVisibilities();
            UpdateText();
        }

        internal void OnLevelVisibilityChanged(MapItemLevelVisibility mapItemLevelVisibility)
        {
            if (mapItemLevelVisibility is null)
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
            var activeBuilding = MapItem.Layer.Model.BuildingsController.ActiveBuilding;
            // Without an active building or a selected level there is nothing to compare against,
            // so the item counts as visible.
            if (activeBuilding is null || activeBuilding.SelectedLevel is null)
            {
                IsVisibleOnCurrentLevel = true;
                return;
            }

            var visibleLevels = BuildingLevelsVisibilities.Where(levelVisibility => levelVisibility.IsVisible);

            // No checked level counts as visible on every level. Example: with levels A and B,
            // only B checked and A selected, the result is false; with nothing checked it is true.
            var isCameraVisibleOnCurrentLevel = !visibleLevels.Any() || visibleLevels.Any(levelVisibility => levelVisibility.Level == activeBuilding.SelectedLevel);
            IsVisibleOnCurrentLevel = isCameraVisibleOnCurrentLevel;
        }

        public PointMapItem MapItem => _mapItem;

        public string VisibleOnLevelsTextInfo
        {
            get => _visibleOnLevelsTextInfo;
            set => SetProperty(ref _visibleOnLevelsTextInfo, value);
        }

        public bool IsVisibleOnCurrentLevel
        {
            get => _isVisibleOnCurrentLevel;
            set => SetProperty(ref _isVisibleOnCurrentLevel, value);
        }

        private void InitLevelsVisibilities()
        {
            var building = MapItem.Model.BuildingsController.ActiveBuilding;
            if (building is null || MapItem.Model.ModelController.SelectedItems.Count() > 1)
            {
                return;
            }

            // Levels are listed in the reverse of building.Levels order.
            foreach (MapLevel level in building.Levels.Reverse())
            {
                BuildingLevelsVisibilities.Add(new MapItemLevelVisibility(this, level, level.Items.Contains(MapItem)));
            }
        }

        private void UpdateText()
        {
            string visibleOnLevelsText = string.Empty;
            if (BuildingLevelsVisibilities.Any(level => level.IsVisible))
            {
                var visibleLevels = BuildingLevelsVisibilities.Where(level => level.IsVisible).Select(level => level.Name);
                visibleOnLevelsText = string.Join(", ", visibleLevels);
            }
            else
            {
                // An empty list, from having no building or several selected items, also lands
                // here.
                visibleOnLevelsText = resources.Strings.CameraEditLevelNotSelected;
            }
            VisibleOnLevelsTextInfo = visibleOnLevelsText;
        }
    }
}
