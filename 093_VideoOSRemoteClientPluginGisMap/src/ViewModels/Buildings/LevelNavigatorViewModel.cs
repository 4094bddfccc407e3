/*
 * Mirrors the active building's level list in reverse order for display, so the last level in the
 * building's list appears first. Setting ActiveBuilding ends pending name edits on the old
 * building, moves the collection and property subscriptions to the new one and rebuilds the
 * reversed copy. From then on, Add, Remove and Move notifications are translated into reversed
 * indices instead of rebuilding, and a Reset rebuilds the copy. MoveLevel goes the other way,
 * turning a display position into a move on the building's own list, whose notification then
 * updates the mirror. LevelLoadState follows the building's LevelsLoadState.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.RemoteClient.GisMapData.Common;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels.Buildings
{
    public class LevelNavigatorViewModel : ViewModelBase
    {
        private BuildingsFlyoutViewModel _buildingsFlyoutViewModel;
        private ObservableCollection<MapLevel> _levelsInReverseOrder;
        private IMapBuilding _activeBuilding;
        private bool _isSetupMode;
        private LoadStates _levelLoadState;

        public LevelNavigatorViewModel(BuildingsFlyoutViewModel buildingsFlyoutViewModel)
        {
            _buildingsFlyoutViewModel = buildingsFlyoutViewModel;
        }

        public IMapBuilding ActiveBuilding
        {
            get { return _activeBuilding; }
            set
            {
                var oldValue = _activeBuilding;
                // SetProperty returns false when the same building is set again, so nothing is
                // subscribed twice.
                if (SetProperty(ref _activeBuilding, value))
                {
                    if (oldValue != null)
                    {
                        // Name edits still open on the previous building are ended through each
                        // level's EndEditCommand before its handlers are removed.
                        var levelsEditingExclusively = oldValue.Levels.Where(i => i.IsEditingName);
                        levelsEditingExclusively.ForEach(i => { i.EndEditCommand.Execute(i); });

                        oldValue.PropertyChanged -= ActiveBuilding_PropertyChanged;
                        oldValue.Levels.CollectionChanged -= Levels_CollectionChanged;
                    }

                    // Setting null leaves LevelsInReversedOrder and LevelLoadState holding the
                    // previous building's values.
                    if (_activeBuilding != null)
                    {
                        LevelLoadState = _activeBuilding.LevelsLoadState;
                        LevelsInReversedOrder = new ObservableCollection<MapLevel>(ActiveBuilding.Levels.Reverse());
                        _activeBuilding.Levels.CollectionChanged += Levels_CollectionChanged;
                        _activeBuilding.PropertyChanged += ActiveBuilding_PropertyChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Converts a display index to a building index: with 4 levels, newIndex 0 (top of the
        /// reversed list) becomes 3 - 0 = 3, the last position in Levels.
        /// </summary>
        internal void MoveLevel(MapLevel mapLevel, int newIndex)
        {
            var revertedIndex = ActiveBuilding.Levels.Count - 1;
            var newRevertedIndex = revertedIndex - newIndex;

            ActiveBuilding.Levels.Move(ActiveBuilding.Levels.IndexOf(mapLevel), newRevertedIndex);
        }

        /// <summary>
        /// Each case mirrors only the first changed item of the notification.
        /// </summary>
        private void Levels_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        AddItem(e.NewItems.OfType<MapLevel>().First(), e.NewStartingIndex);
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        RemoveItem(e.OldItems.OfType<MapLevel>().First());
                        break;
                    case NotifyCollectionChangedAction.Move:
                        MoveItem(e.NewItems.OfType<MapLevel>().First(), e.NewStartingIndex);
                        break;
                    case NotifyCollectionChangedAction.Reset:
                        LevelsInReversedOrder = new ObservableCollection<MapLevel>(ActiveBuilding.Levels.Reverse());
                        break;
                }
            }
        }

        private void AddItem(MapLevel level, int position)
        {
            // Levels already holds the new item but the mirror does not, so Count is the old
            // count: with 3 levels, an add at position 0 inserts at index 3, the end of the
            // reversed list, and an add at position 3 inserts at index 0.
            var reverseIndex = LevelsInReversedOrder.Count - position;
            LevelsInReversedOrder.Insert(reverseIndex, level);
        }

        private void RemoveItem(MapLevel levelToRemove)
        {
            LevelsInReversedOrder.Remove(levelToRemove);
        }

        private void MoveItem(MapLevel levelThatMoved, int newIndex)
        {
            // Same mapping as MoveLevel; both lists hold the same items here, so with 5 levels a
            // move to newIndex 1 lands at 4 - 1 = 3.
            var revertedIndex = ActiveBuilding.Levels.Count - 1;
            var newRevertedIndex = revertedIndex - newIndex;

            LevelsInReversedOrder.Move(LevelsInReversedOrder.IndexOf(levelThatMoved), newRevertedIndex);
        }

        public LoadStates LevelLoadState
        {
            get { return _levelLoadState; }
            set { SetProperty(ref _levelLoadState, value); }
        }

        public bool IsSetupMode
        {
            get { return _isSetupMode; }
            set { SetProperty(ref _isSetupMode, value); }
        }

        public ObservableCollection<MapLevel> LevelsInReversedOrder
        {
            get { return _levelsInReverseOrder; }
            set { SetProperty(ref _levelsInReverseOrder, value); }
        }

        /// <summary>
        /// Changes to any other building property are ignored.
        /// </summary>
        private void ActiveBuilding_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IMapBuilding.LevelsLoadState))
            {
                LevelLoadState = ActiveBuilding.LevelsLoadState;
            }
        }
    }
}
