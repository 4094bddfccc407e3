/*
 * Builds a submenu of checkable per-level entries for one point map item while a building is
 * active, and dims the item's marker while the item is hidden on the current level. TryOpenMenu
 * creates a fresh MapItemEditViewModel, fills the submenu from its level visibilities and
 * subscribes to its property changes. CloseMenu raises OnClosing with that view model and a flag
 * saying whether the level selection changed, then unsubscribes and restores full opacity.
 * OnClosing fires only if a successful TryOpenMenu came first.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.Plugin.GisMap.Annotations;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.Buildings;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.ContextMenuUtils
{
    internal sealed class LevelsContextMenu : ILevelsContextMenu
    {
        /// <summary>
        /// Opacity applied to the marker while the item is not visible on the level being shown.
        /// </summary>
        private const double OpacityNotCurrentLevel = 0.6;

        [NotNull]
        private readonly string _header;

        [NotNull]
        private readonly PointMapItem _item;

        [NotNull]
        private readonly IChangeableOpacity _control;

        [NotNull]
        private readonly IGisMapViewModel _mapViewModel;

        private MapItemEditViewModel _contextMenuLevelsViewModel;
        private bool _levelsChanged;

        public LevelsContextMenu([NotNull] string header,
                                 [NotNull] PointMapItem item,
                                 [NotNull] IChangeableOpacity control,
                                 [NotNull] IGisMapViewModel mapViewModel)
        {
            header.NullCheck();
            item.NullCheck();
            control.NullCheck();
            mapViewModel.NullCheck();

            _header = header;
            _item = item;
            _control = control;
            _mapViewModel = mapViewModel;
        }

        /// <summary>
        /// Starts with an empty handler so the Invoke in CloseMenu does not throw when nobody has
        /// subscribed.
        /// </summary>
        public event EventHandler<LevelContextMenuClosingEventArgs> OnClosing =
            new EventHandler<LevelContextMenuClosingEventArgs>((a, b) => { });

        public bool TryOpenMenu(out MenuItem menuItem)
        {
            menuItem = null;
            // No active building means there are no levels to list, so no menu is offered and
            // menuItem stays null.
            if (_mapViewModel.GisMapModel.BuildingsController.ActiveBuilding == null)
            {
                return false;
            }
            // Rebuilt from the item on each opening; CloseMenu later hands this same instance to
            // OnClosing listeners.
            _contextMenuLevelsViewModel = new MapItemEditViewModel(_item);
            if (!_contextMenuLevelsViewModel.BuildingLevelsVisibilities.Any())
            {
                return false;
            }

            var includeFloorsMenu = new MenuItem { Header = _header };
            foreach (var levelVisibility in _contextMenuLevelsViewModel.BuildingLevelsVisibilities)
            {
                includeFloorsMenu.Items.Add(CreateMenuItem(levelVisibility));
            }

            // Subscribes only after a successful build, so the early returns leave nothing to
            // unsubscribe.
            _contextMenuLevelsViewModel.PropertyChanged += HandlePropertyChanged;
            menuItem = includeFloorsMenu;
            // Each opening starts as unchanged; only a later VisibleOnLevelsTextInfo change sets
            // the flag.
            _levelsChanged = false;
            return true;
        }

        public void CloseMenu()
        {
            if (_contextMenuLevelsViewModel != null)
            {
                // Raised before unsubscribing and clearing the field, so listeners still receive
                // the view model used during this opening.
                OnClosing
                    .Invoke(this, new LevelContextMenuClosingEventArgs(_contextMenuLevelsViewModel, _levelsChanged));
                _contextMenuLevelsViewModel.PropertyChanged -= HandlePropertyChanged;
                _contextMenuLevelsViewModel = null;
            }

            // Runs even when no menu was open, undoing any dimming done by HandlePropertyChanged.
            _control.SetOpacity(1.0);
        }

        private MenuItem CreateMenuItem(MapItemLevelVisibility levelVisibility)
        {
            // StaysOpenOnClick lets several levels be toggled in one opening; the command receives
            // the entry itself as its parameter.
            var subFloorItem = new MenuItem
            {
                StaysOpenOnClick = true,
                IsCheckable = true,
                Command = levelVisibility.LevelVisibilityChangedCommand,
                CommandParameter = levelVisibility
            };
            // Check state and header are bound rather than copied, so they follow later changes to
            // IsVisible and Name.
            subFloorItem.SetBinding(MenuItem.IsCheckedProperty, CreateBinding(levelVisibility, nameof(levelVisibility.IsVisible)));
            subFloorItem.SetBinding(MenuItem.HeaderProperty, CreateBinding(levelVisibility, nameof(levelVisibility.Name)));
            return subFloorItem;
        }

        private System.Windows.Data.BindingBase CreateBinding(MapItemLevelVisibility source, string path)
        {
            // An explicit Source makes the binding independent of the menu item's DataContext.
            return new System.Windows.Data.Binding
            {
                Path = new System.Windows.PropertyPath(path),
                Source = source,
            };
        }

        private void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // A change to the text summarising visible levels is taken as the sign that the
                // level selection changed.
                case nameof(_contextMenuLevelsViewModel.VisibleOnLevelsTextInfo):
                    _levelsChanged = true;
                    break;
                case nameof(_contextMenuLevelsViewModel.IsVisibleOnCurrentLevel):
                    {
                        var levelViewModel = ((MapItemEditViewModel)sender);
                        // For example, unchecking the current level makes IsVisibleOnCurrentLevel
                        // false and the marker drops to 0.6; checking it again returns it to 1.0.
                        _control.SetOpacity(levelViewModel.IsVisibleOnCurrentLevel ? 1.0 : OpacityNotCurrentLevel);
                        break;
                    }
            }
        }
    }
}
