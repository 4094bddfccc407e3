using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.UI.Common.WPF;
using VideoOS.UI.Common.WPF.CustomControls;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.GisMapData.resources.ContextMenu
{
    /// <summary>
    /// Presents a context menu that displays the list of levels a map item is visible on,
    /// and which allows the levels to be manipulated.
    /// </summary>
    internal sealed class LevelsContextMenu : ILevelsContextMenu
    {
        /// <summary>
        /// The Resx string that tells the context menu what text to use as the main menu item
        /// </summary>
        [NotNull]
        private readonly string _header;

        /// <summary>
        /// The item we're working on
        /// </summary>
        [NotNull]
        private readonly MapItems.PointMapItem _item;

        /// <summary>
        /// A reference to the model the map item belongs.
        /// Used to access information about the building the model is in and levels
        /// </summary>
        [NotNull]
        private readonly IGisMapModel _model;

        /// <summary>
        /// The view model we have currently prepared for the context menu.
        /// This is non-null while the context menu is open.
        /// </summary>
        private MapItemEditViewModel _contextMenuLevelsViewModel;

        /// <summary>
        /// Set when the levels summary text changes while the menu is open. TryOpenMenu resets it,
        /// so each opening reports its own changes.
        /// </summary>
        private bool _levelsChanged;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="header">Label to put on the main menu item.  Use for instance strings from MenuItems.</param>
        /// <param name="item">The map item</param>
        /// <param name="model">GIS Map model - gets info about the building the item is on and the levels it has.</param>
        public LevelsContextMenu([NotNull] string header, [NotNull] MapItems.PointMapItem item, [NotNull] IGisMapModel model)
        {
            header.NullCheck();
            item.NullCheck();
            model.NullCheck();

            _header = header;
            _item = item;
            _model = model;
        }

        /// <summary>
        /// Gets sent prior to the levels menu being closed.
        /// </summary>
        public event EventHandler<LevelContextMenuClosingEventArgs> OnClosing = (sender, e) => { };

        /// <summary>
        /// Builds a menu item to be added to another menu.
        /// If the method returns true the MenuItem is filled in for dynamic menu.
        /// </summary>
        /// <param name="menuItem">The MenuItem</param>
        /// <returns>True if MenuItem found (i.e. context menu opened successfully.</returns>
        public bool TryOpenMenu(out MenuItem menuItem)
        {
            // init the output variable to null just in case we don't open the context menu
            menuItem = null;

            // Without an active building there are no levels to list, so no menu is built and
            // menuItem stays null.
            var activeBuilding = _model.BuildingsController.ActiveBuilding;
            if (activeBuilding == null)
            {
                return false;
            }

            // A fresh view model is built on every opening, so the check states reflect the item's
            // current level membership. It stays held until CloseMenu runs.
            _contextMenuLevelsViewModel = new MapItemEditViewModel(_item);
            var levelsViewModel = _contextMenuLevelsViewModel;
            // The list is empty when the item's own view model skips filling it, with no active
            // building or when more than one item is selected, or when the building has no levels.
            if (!levelsViewModel.BuildingLevelsVisibilities.Any())
            {
                // no levels
                return false;
            }

            // make the menu for the levels
            MenuItem newMenuItem = new MenuItem();
            newMenuItem.Header = _header;

            // add tooltip with selection info text
            var textVisibilityBinding = CreateBinding(levelsViewModel, nameof(MapItemEditViewModel.VisibleOnLevelsTextInfo));
            // The first entry is a read-only summary of the visible levels. It is bound, so it
            // refreshes as levels are toggled.
            newMenuItem.Items.Add(CreateUnselectableMenuItem(textVisibilityBinding));

            // for each level, attach	
            foreach (var mapLevelVisibility in levelsViewModel.BuildingLevelsVisibilities)
            {
                newMenuItem.Items.Add(CreateMenuItem(mapLevelVisibility));
            }

            // Subscribed only after the menu is fully built. CloseMenu removes the handler, and
            // without that the view model would keep this menu alive and keep changing dimming.
            levelsViewModel.PropertyChanged += HandlePropertyChanged;

            menuItem = newMenuItem;
            // The reset comes after subscribing, and changes only happen through user clicks, so
            // opening the menu never counts as a change.
            _levelsChanged = false;
            return true;
        }

        /// <inheritdoc />
        public void CloseMenu()
        {
            if (_contextMenuLevelsViewModel != null)
            {
                // OnClosing is raised before the handler is removed and the reference cleared, so
                // listeners still get the live view model and the change flag.
                OnClosing(this, new LevelContextMenuClosingEventArgs(_contextMenuLevelsViewModel, _levelsChanged));
                _contextMenuLevelsViewModel.PropertyChanged -= HandlePropertyChanged;
                _contextMenuLevelsViewModel = null;
            }

            // Undimming runs even when no menu was open, so the item never stays dimmed after the
            // menu closes.
            _item.IsDimmed = false;
        }

        private static ToolTipDecorator CreateToolTipDecorator(BindingBase textBinding, FontStyle? fontStyle = null)
        {
            TextBlock textBlock = new TextBlock
            {
                TextTrimming = TextTrimming.CharacterEllipsis,
                FontStyle = fontStyle ?? FontStyles.Normal
            };
            textBlock.SetBinding(TextBlock.TextProperty, textBinding);

            ToolTipDecorator toolTip = new ToolTipDecorator { Child = textBlock };
            return toolTip;
        }

        private static MenuItem CreateUnselectableMenuItem(BindingBase textBinding)
        {
            ToolTipDecorator toolTip = CreateToolTipDecorator(textBinding, FontStyles.Italic);
            toolTip.MaxWidth = 420;
            toolTip.Margin = new Thickness(5, 0, 0, 0);

            var unselectableMenuItem = new UnselectableMenuItem
            {
                Content = toolTip
            };
            return unselectableMenuItem;
        }

        private static MenuItem CreateMenuItem(MapItemLevelVisibility levelVisibility)
        {
            // create a tooltip for levelVisibility.Name
            var nameBinding = CreateBinding(levelVisibility, nameof(MapItemLevelVisibility.Name));
            ToolTipDecorator toolTip = CreateToolTipDecorator(nameBinding);
            toolTip.MaxWidth = 400;
            // The negative right margin lets the level name extend 48 units into the space on the
            // item's right.
            toolTip.Margin = new Thickness(0, 0, -48, 0);

            MenuItem menuItem = new MenuItem
            {
                StaysOpenOnClick = true,
                IsCheckable = true,
                Command = levelVisibility.LevelVisibilityChangedCommand,
                CommandParameter = levelVisibility,
                Header = toolTip
            };
            // IsChecked is bound two-way to IsVisible by default, so the check toggles IsVisible
            // before the command runs. OnLevelVisibilityChanged then reads the new value.
            menuItem.SetBinding(MenuItem.IsCheckedProperty, CreateBinding(levelVisibility, nameof(MapItemLevelVisibility.IsVisible)));

            return menuItem;
        }

        private static BindingBase CreateBinding(object source, string path)
        {
            return new Binding
            {
                Path = new PropertyPath(path),
                Source = source
            };
        }

        private void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every toggle ends in UpdateText, but SetProperty on the base view model is expected
            // to notify only on a real change. A toggle that leaves the summary text unchanged may
            // therefore not set the flag.
            if (e.PropertyName == nameof(MapItemEditViewModel.VisibleOnLevelsTextInfo))
            {
                _levelsChanged = true;
            }

            if (e.PropertyName == nameof(MapItemEditViewModel.IsVisibleOnCurrentLevel))
            {
                var levelsViewModel = (MapItemEditViewModel)sender;
                // The item dims while the current level is not among its selected levels, and it
                // shows again as soon as it is.
                _item.IsDimmed = !levelsViewModel.IsVisibleOnCurrentLevel;
            }
        }
    }
}
