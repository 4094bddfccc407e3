/*
 * Backs an editor that sets which levels of the active building a single point map item appears
 * on. The constructor builds one MapItemLevelVisibility row per level. Each row calls
 * OnLevelVisibilityChanged when its command fires. That method adds the item to, or removes it
 * from, the level's Items, then refreshes the summary text and the current-level flag. The
 * callback reads the row's IsVisible, so the row must already hold its new value when the command
 * runs.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using VideoOS.RemoteClient.Plugin.GisMap.Annotations;
using VideoOS.RemoteClient.Plugin.GisMap.resources;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

using VideoOS.Utilities.Validation;

using PointMapItem = VideoOS.RemoteClient.GisMapData.MapItems.PointMapItem;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels.Buildings
{
    internal sealed class MapItemEditViewModel : ViewModelBase
    {
        #region private

        /// <summary>
        /// Checked with NullCheck in the constructor before it is stored; every level change adds
        /// or removes this same instance.
        /// </summary>
        [NotNull]
        private readonly PointMapItem _mapItem;

        private string _visibleOnLevelsTextInfo;
        /// <summary>
        /// Starts true and is only recomputed after a level change, so a freshly opened editor
        /// reports the item as visible on the current level.
        /// </summary>
        private bool _isVisibleOnCurrentLevel = true;

        #endregion

        #region public

        /// <summary>
        /// Rows appear in the reverse of the building's Levels order. The list stays empty when
        /// there is no active building or when more than one item is selected.
        /// </summary>
        public ObservableCollection<MapItemLevelVisibility> BuildingLevelsVisibilities { get; } = new ObservableCollection<MapItemLevelVisibility>();

        public MapItemEditViewModel([NotNull] PointMapItem mapItem)
        {
            mapItem.NullCheck();

            _mapItem = mapItem;
            // The rows must exist before UpdateText, because the text is derived from them.
            InitLevelsVisibilities();
            UpdateText();
        }

        internal void OnLevelVisibilityChanged(MapItemLevelVisibility mapItemLevelVisibility)
        {
            // A null row is ignored, and the text and flag are left unchanged.
            if (mapItemLevelVisibility == null)
                return;

            var level = mapItemLevelVisibility.Level;
            // The Contains guard keeps the item from being added twice when the row turns visible
            // while the item is already on that level.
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
            // With no active building or no selected level, there is nothing to compare against,
            // so the item counts as visible.
            var selectedBuilding = MapItem.Layer.Model.BuildingsController.ActiveBuilding;
            if (selectedBuilding == null || selectedBuilding.SelectedLevel == null)
            {
                IsVisibleOnCurrentLevel = true;
                return;
            }

            var visibleLevels = BuildingLevelsVisibilities.Where(levelVisibility => levelVisibility.IsVisible);
            // Example: with rows for levels 1 and 3 visible and level 2 selected, the result is
            // false; with level 3 selected, it is true.
            bool isVisibleItemOnCurrentLevel =
                    !visibleLevels.Any() || // if no level is specified, it's valid
                     visibleLevels.Any(levelVisibility => levelVisibility.Level == selectedBuilding.SelectedLevel);
            IsVisibleOnCurrentLevel = isVisibleItemOnCurrentLevel;
        }

        #endregion

        #region properties

        public PointMapItem MapItem
        {
            get { return _mapItem; }
        }

        public string VisibleOnLevelsTextInfo
        {
            get { return _visibleOnLevelsTextInfo; }
            set { SetProperty(ref _visibleOnLevelsTextInfo, value); }
        }

        public bool IsVisibleOnCurrentLevel
        {
            get { return _isVisibleOnCurrentLevel; }
            set { SetProperty(ref _isVisibleOnCurrentLevel, value); }
        }

        #endregion

        #region private methods

        private void InitLevelsVisibilities()
        {
            var activeBuilding = MapItem.Model.BuildingsController.ActiveBuilding;
            // Rows are built only for a single selection. With two or more selected items the list
            // stays empty, so the text shows the all-levels string.
            if (activeBuilding == null || MapItem.Model.ModelController.SelectedItems.Count() > 1)
                return;

            foreach (var level in activeBuilding.Levels.Reverse())
            {
                BuildingLevelsVisibilities.Add(
                    new MapItemLevelVisibility(this, level, level.Items.Contains(MapItem)));
            }
        }

        private void UpdateText()
        {
            string visibleOnLevelsTextInfo = string.Empty;
            // Example: visible rows named Ground and Roof give "Ground, Roof". With no visible
            // row, including when the list is empty, the text is Strings.BuildingAllLevels.
            if (BuildingLevelsVisibilities.Any(level => level.IsVisible))
            {
                IEnumerable<string> levesNames =
                    BuildingLevelsVisibilities.Where(level => level.IsVisible).Select((level) => level.Name);

                visibleOnLevelsTextInfo = string.Join(", ", levesNames);
            }
            else
                visibleOnLevelsTextInfo = Strings.BuildingAllLevels;

            VisibleOnLevelsTextInfo = visibleOnLevelsTextInfo;
        }

        #endregion
    }
}
