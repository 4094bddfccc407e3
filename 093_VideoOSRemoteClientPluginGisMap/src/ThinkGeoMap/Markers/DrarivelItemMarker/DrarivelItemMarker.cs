/*
 * Shows a Drarivel map item as a map marker whose look comes from a content tile and whose context
 * menu is built each time it opens. The menu starts with action entries retrieved through a
 * communicator for this item, overlay and UI culture. In setup mode a levels entry and a remove
 * entry follow. An empty result falls back to the base implementation. A clicked action is sent
 * back through the same communicator, and closing the levels menu saves the map only when levels
 * changed. Closing the context menu closes both submenus, and disposal unhooks both handlers
 * before base disposal.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using VideoOS.RemoteClient.GisMapData.resources.ContextMenu;
using VideoOS.RemoteClient.Plugin.GisMap.DRARIVEL;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.ContextMenuUtils;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;
using VideoOS.UI.Common.WPF.Behaviors.Input;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.Plugin.GisMap.resources;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings;
using VideoOS.Utilities;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.DrarivelItemMarker
{
    using ContextMenu = System.Windows.Controls.ContextMenu;
    using ILevelsContextMenu = VideoOS.RemoteClient.GisMapData.resources.ContextMenu.ILevelsContextMenu;
    using LevelContextMenuClosingEventArgs = VideoOS.RemoteClient.GisMapData.resources.ContextMenu.LevelContextMenuClosingEventArgs;
    using LevelsContextMenuFactory = VideoOS.RemoteClient.GisMapData.resources.ContextMenu.LevelsContextMenuFactory;
    internal class DrarivelItemMarker : MapItemMarkerBase<DrarivelMapItem>, IDrarivelItemMarker
    {
        private readonly ILevelsContextMenu _levelsMenu;
        private readonly IDrarivelItemActionsCommunicator _actionsMenuCommunicator;
        private readonly IDrarivelItemActionsContextMenu _actionsMenu;
        private readonly IDrarivelItemContextMenuElement _removeItemMenu;

        public DrarivelItemMarker([NotNull] IDrarivelItemOverlay host,
            [NotNull] DrarivelMapItem drarivelMapItem,
            [NotNull] IThinkGeoMapExtentManager mapExtentManager,
            [NotNull] ViewModels.IGisMapViewModel viewModel, 
            [NotNull] IContextMenuIcons contextMenuIcons, 
            [NotNull] IDrarivelItemContextMenuElement removeMenu)
            : base(host, drarivelMapItem, drarivelMapItem.Position.FromLatLongToBing(), mapExtentManager, viewModel)
        {
            // The marker is drawn by the content control set below rather than by an image.
            ImageSource = null;

            DrarivelItemMarkerContent content = new DrarivelItemMarkerContent(drarivelMapItem);
            // Padding is added on both sides of the tile, so a 30 by 40 icon gives a diameter of
            // 50 + 2 * 5 = 60.
            content.TilePadding = 5;
            SetupActiveInteractionStateBinding(content, Model);
            Content = content;

            // The levels menu reports on closing whether levels changed, which decides below
            // whether the map is saved.
            _levelsMenu = LevelsContextMenuFactory.Create(Strings.BuildingItemVisibleOnLevels, MapItem, viewModel.GisMapModel);
            _levelsMenu.OnClosing += HandleLevelsMenuClosing;

            _removeItemMenu = removeMenu;

            // One communicator serves both directions: retrieving the actions to list and
            // performing the one the user clicks.
            _actionsMenuCommunicator = new DrarivelItemActionsCommunicator(MapItem.Model.DrarivelClient, MapItem.Model.Logger);
            _actionsMenu = new DrarivelItemActionsContextMenu(contextMenuIcons);
            _actionsMenu.OnItemClicked += HandleActionItemClicked;
        }

        #region Implementation of IDrarivelItemMarker

        public bool PresentInData { get; set; }

        #endregion

        internal override void MoveToTop()
        {
            Host.MoveToTop(Id);
        }

        protected override string ContextMenuResourceKey => "ContextMenuDrarivelMapItem";

        protected override string ContextMenuSetupResourceKey => string.Empty;

        protected override ContextMenu GetContextMenuInstance()
        {
            // Items are rebuilt on every opening, so actions are retrieved anew each time.
            List<Control> items = GetContextMenuItems().ToList();

            // With no actions and outside setup mode the list is empty, and the base class
            // supplies the menu instead.
            if (!items.Any())
            {
                return base.GetContextMenuInstance();
            }

            ContextMenu instance = new ContextMenu();

            foreach (Control item in items)
            {
                instance.Items.Add(item);
            }

            return instance;
        }
        
        protected override void Marker_OnAfterContextMenuClosed(object sender, InputEventArgs e)
        {
            base.Marker_OnAfterContextMenuClosed(sender, e);

            // Both submenus are closed together with the context menu that hosted their entries.
            _levelsMenu.CloseMenu();
            _actionsMenu.CloseMenu();
        }

        protected override void Dispose(bool disposing)
        {
            // Runs once and only on explicit disposal, not from a finalizer.
            if (_disposed || !disposing)
            {
                return;
            }

            // Unhooking stops the menus from holding references to this marker and calling it
            // after disposal.
            _actionsMenu.OnItemClicked -= HandleActionItemClicked;
            _levelsMenu.OnClosing -= HandleLevelsMenuClosing;

            base.Dispose(true);
        }

        private void HandleActionItemClicked(object sender, DrarivelItemActionsContextMenuClickedEventArgs data)
        {
            // The clicked entry's id is sent with the item and overlay ids so the action targets
            // this marker's item.
            _actionsMenuCommunicator.PerformAction(MapItem.Id, Host.OverlayId, data.MenuItemId);
        }

        private void HandleLevelsMenuClosing(object sender, LevelContextMenuClosingEventArgs e)
        {
            // Unchanged levels leave the map unsaved.
            if (e.LevelsChanged)
            {
                Model.SaveMap(Model.UiContext);
            }
        }

        private MenuItem[] GetActionsMenu()
        {
            // The UI culture name goes with the ids into the retrieval request.
            string language = MapItem.Model.UiContext.CurrentUICulture.Name;
            var data = _actionsMenuCommunicator.Retrieve(MapItem.Id, Host.OverlayId, language);

            return _actionsMenu.OpenMenu(data);
        }

        private IEnumerable<Control> GetContextMenuItems()
        {
            List<Control> items = new List<Control>();
            
            var actionItems = GetActionsMenu();
            items.AddRange(actionItems);

            if (IsApplicationInSetupMode)
            {
                // TryOpenMenu may yield no entry, in which case only the remove entry is added.
                if (_levelsMenu.TryOpenMenu(out MenuItem item))
                {
                    items.Add(item);
                }

                items.Add(_removeItemMenu.Create(this, MapItem.ConfigAPIItem));
            }

            return items;
        }

        /// <summary>
        /// Deletes this marker's map item through the base class.
        /// </summary>
        public void RemoveDrarivelMapItem()
        {
            DeleteMapItem(MapItem);
        }
    }
}
