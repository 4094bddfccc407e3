/*
 * Shows rename, set-as-default and delete actions for one level in a popup anchored below a given
 * element. Show builds fresh menu items bound to commands of a new LevelItemMenuViewModel, then
 * hosts the control in a Popup and opens it. The popup closes either when the user clicks outside
 * it or when any view model command reports it was triggered. Either way, the popup's Closed
 * handler detaches itself and raises this control's Closed event.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using VideoOS.RemoteClient.GisMapData.MapBuildings;

namespace VideoOS.RemoteClient.Plugin.GisMap.View.Buildings
{
    /// <summary>
    /// A simple context menu with actions for the level settings;
    /// 
    /// for renaming, deleting and changing wether it should be default level
    /// </summary>
    public partial class LevelItemMenu
    {
        /// <summary>
        /// Raised after the host popup has closed, whether by an outside click or by Close.
        /// </summary>
        public event EventHandler Closed;

        private void FireClosed()
        {
            Closed?.Invoke(this, EventArgs.Empty);
        }

        public LevelItemMenu()
        {
            InitializeComponent();
        }

        private ViewModels.Buildings.LevelItemMenuViewModel _viewModel;

        private readonly Popup _hostPopup = new Popup();

        public void Show(FrameworkElement positionParent, MapLevel level)
        {
            CreateMenuItems(level);

            // The handler removes itself in _hostPopup_Closed, so a Show followed by a close
            // leaves no subscription behind.
            _hostPopup.Closed += _hostPopup_Closed;
            _hostPopup.Child = this;
            _hostPopup.PlacementTarget = positionParent;
            _hostPopup.Placement =PlacementMode.Bottom;
            // StaysOpen false lets a click outside the menu close the popup, which also raises
            // Closed.
            _hostPopup.StaysOpen = false;
            _hostPopup.IsOpen = true;
        }

        private void _hostPopup_Closed(object sender, EventArgs e)
        {
            _hostPopup.Closed -= _hostPopup_Closed;
            FireClosed();
        }

        /// <summary>
        /// Creates the menu items with appropriate items and actions
        /// </summary>
        private void CreateMenuItems(MapLevel level)
        {
            _viewModel = new ViewModels.Buildings.LevelItemMenuViewModel(level);

            // Clearing first means a repeated call replaces the three items instead of appending
            // to them.
            MenuItemList.Items.Clear();

            var renameItem = new MenuItem()
            {
                Header = resources.Strings.BuildingLevelRename,
                Command = _viewModel.EditNameCommand,
                StaysOpenOnClick = false,
            };

            // A fixed automation id gives UI automation a handle that does not depend on the
            // localized header.
            renameItem.SetValue(AutomationProperties.AutomationIdProperty, "LevelMenuItem_Rename");

            MenuItemList.Items.Add(renameItem);

            var defaultItem = new MenuItem()
            {
                Header = resources.Strings.BuildingLevelSetAsDefault,
                Command = _viewModel.ToggleDefaultCommand,
                IsCheckable = true,
                IsChecked = level.IsDefaultLevel,
                StaysOpenOnClick = false
            };

            defaultItem.SetValue(AutomationProperties.AutomationIdProperty, "LevelMenuItem_SetAsDefault");

            MenuItemList.Items.Add(defaultItem);

            var deleteItem = new MenuItem()
            {
                Header = resources.Strings.BuildingLevelDelete,
                Command = _viewModel.DeleteCommand
            };

            deleteItem.SetValue(AutomationProperties.AutomationIdProperty, "LevelMenuItem_Delete");

            MenuItemList.Items.Add(deleteItem);

            _viewModel.CommandTriggered += _viewModel_CommandTriggered;

        }



        private void _viewModel_CommandTriggered(object sender, EventArgs e)
        {
            // Detaching and dropping the view model makes the menu react to only the first
            // command. Close then fires the popup's Closed path.
            _viewModel.CommandTriggered-= _viewModel_CommandTriggered;
            _viewModel = null;

            Close();
        }

        public void Close()
        {
            _hostPopup.IsOpen = false;
        }
    }
}
