using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.Application.Enums;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.GisMapData.MapItems.Alarms;
using VideoOS.RemoteClient.GisMapData.Utilities;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.RemoteClient.UI.Common.WPF.ResourceDictionaries;
using VideoOS.UI.Common.WPF.Utils.ExtensionMethods;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Item;
using VideoOS.RemoteClient.GisMapData.resources.ContextMenu;

namespace VideoOS.RemoteClient.GisMapData.MapLayers
{
    /// <summary>
    /// The part of the MapLayer base class responsible for the contextmenu.
    /// </summary>
    public abstract partial class MapLayer
    {
        /// <summary>IAlarmInteraction instance used for device acknowledging alarms</summary>
        protected static IAlarmInteraction AlarmInteraction { get; } = new AlarmInteraction();

        /// <summary>
        /// Shared by all layer instances through a static field and keyed by concrete layer type,
        /// so every instance of a type uses the same merged dictionaries.
        /// </summary>
        private class ResourceDictionaryCache
        {
            public void AddResourceDictionary(Type type, string relativePath)
            {
                // One lock covers all types, because layers of different types may register
                // dictionaries from different threads.
                lock (_resourcesLock)
                {
                    if (!_resources.TryGetValue(type, out TypeSpecificResourceDictionaryCache typeSpecificResourceDictionaryCache))
                    {
                        typeSpecificResourceDictionaryCache = new TypeSpecificResourceDictionaryCache();
                        _resources.Add(type, typeSpecificResourceDictionaryCache);
                    }

                    typeSpecificResourceDictionaryCache.AddResourceDictionary(type, relativePath);
                }
            }

            public ResourceDictionary GetResourceDictionaryForType(Type type)
            {
                lock (_resourcesLock)
                {
                    return _resources.TryGetValue(type, out var typeCache) ? typeCache.Resources : null;
                }
            }

            private readonly Dictionary<Type, TypeSpecificResourceDictionaryCache> _resources = new Dictionary<Type, TypeSpecificResourceDictionaryCache>();
            private readonly object _resourcesLock = new object();

            private class TypeSpecificResourceDictionaryCache
            {
                public void AddResourceDictionary(Type type, string relativePath)
                {
                    // Each path is merged only once per type, so calling it from every constructor
                    // is harmless.
                    if (_alreadyAddedResources.Contains(relativePath))
                    {
                        return;
                    }

                    try
                    {
                        var resource = new ResourceDictionary
                        {
                            Source = new Uri($"/{type.Assembly.GetName().Name};component/{relativePath}", UriKind.RelativeOrAbsolute)
                        };

                        Resources.MergedDictionaries.Add(resource);
                        // Recorded only after a successful merge, so a path that failed is tried
                        // again on the next call.
                        _alreadyAddedResources.Add(relativePath);
                    }
                    catch (System.IO.IOException)
                    {
                        // The assembly does not exist (yet)
                    }
                    catch (NotSupportedException)
                    {
                        // The file is not valid XAML
                    }
                }

                public ResourceDictionary Resources { get; } = new ResourceDictionary();

                private readonly HashSet<string> _alreadyAddedResources = new HashSet<string>();
            }
        }

        /// <summary>Gets contextMenuData for specified clickedItem</summary>
        /// <param name="clickedItem">Clicked mapItem</param>
        /// <param name="selectedItems">Selected mapItems</param>
        /// <param name="resourceLookup">Delegate for looking up resource strings</param>
        public virtual ContextMenuData GetContextMenuData(ISelectableMapItem clickedItem, List<ISelectableMapItem> selectedItems, Func<string, object> resourceLookup)
        {
            var cachedResources = _resourceDictionaryCache.GetResourceDictionaryForType(GetType());

            // A type with no registered dictionary, or no entry under MapItemContextMenuKey, gets
            // an empty menu rather than an error.
            var menuItemsTemplate = cachedResources?[MapItemContextMenuKey] as DataTemplate;
            // LoadContent creates new MenuItem objects on every call, so one menu's items are
            // never shared with another open menu.
            var menuItems = (menuItemsTemplate?.LoadContent() as ItemsControl)?.ExtractItems<MenuItem>()?.ToList() ?? new List<MenuItem>();

            // ContextMenuOrigin is set only while the menu is open, so commands can use the
            // clicked item when nothing is selected.
            return new ContextMenuData(menuItems, contextMenu => ContextMenuOrigin = clickedItem, contextMenu => ContextMenuOrigin = null);
        }

        /// <summary>
        /// Add resource file from the relative path. The resource is loaded with the layer class assembly as base.
        /// Any context menu items will be added to the context menu
        /// </summary>
        /// <remarks>
        /// You should call it from a static field initializer of a static method, so the operation only happens once per type.
        /// The relative path is the path relative to the current project.
        /// For example if the resource "C:\Projects\MyProject\Resources\MySubfolder\MyResource.xaml" is added from the project
        /// "C:\Projects\MyProject\MyProject.cs" then the relativePath would be "Resources\MySubfolder\MyResource.xaml"
        /// </remarks>
        /// <param name="relativePath"></param>
        protected void AddResourceDictionary(string relativePath)
        {
            // Registered under the concrete runtime type, so dictionaries added by one subclass do
            // not appear on sibling layer types.
            _resourceDictionaryCache.AddResourceDictionary(GetType(), relativePath);
        }

        private void RaiseZoomToRequestedEvent()
        {
            MapRectangle mapRectangle = SelectedItems.OfType<IMapPosition>().GetMapRectangle();

            // No event is raised when no selected item has a position.
            if (mapRectangle != MapRectangle.Empty)
            {
                ZoomToMapRectangleRequested?.Invoke(this, new ZoomToMapRectangleRequestedEventArgs(mapRectangle));
            }
        }

        private void RaiseNavigateToLocationEvent()
        {
            // Right-clicking an item without selecting it still allows navigation, by using the
            // menu's origin item.
            if (SelectedItems.Count == 0 && ContextMenuOrigin is IMapPosition mapPosition)
            {
                RaiseNavigateToLocationEvent(mapPosition);
            }

            // Only one of the two branches can run, because the first needs zero selected items
            // and this one needs exactly one.
            if (SingleSelection && SelectedItems.Single() is IMapPosition position)
            {
                RaiseNavigateToLocationEvent(position);
            }
        }

        /// <summary>Raise the NavigateToPosition event passed in argument</summary>
        /// <param name="position">Event data</param>
        protected void RaiseNavigateToLocationEvent([NotNull] IMapPosition position)
        {
            position.NullCheck(nameof(position));
            NavigateToPosition?.Invoke(this, new NavigateToPositionEventArgs(position.Position, position.ZoomScale));
        }

        /// <summary>
        /// Add building layers context menus with Levels header
        /// </summary>
        /// <param name="header">Menu title header</param>
        /// <param name="clickedItem">Clicked mapItem</param>
        /// <param name="currentMenuData">current menudata</param>
        protected ContextMenuData AddBuildingLevelContextMenuItems(string header, ISelectableMapItem clickedItem, ContextMenuData currentMenuData)
        {
            // The level menu is only offered in setup mode with exactly one selected item;
            // otherwise the menu passed in is returned unchanged.
            if (SingleSelection && Model.ModelController.IsApplicationInSetupMode)
            {
                if (clickedItem is MapItem mapItem)
                {
                    // A copy of the list, so the menu passed in is not changed when the level item
                    // is added.
                    var levelsMenuItems = new List<MenuItem>(currentMenuData.MenuItems);

                    ILevelsContextMenu levelsMenu = LevelsContextMenuFactory.Create(header, mapItem, Model);
                    if (levelsMenu.TryOpenMenu(out MenuItem rootMenuItem))
                    {
                        levelsMenuItems.Add(rootMenuItem);

                        levelsMenu.OnClosing += (sender, args) =>
                        {
                            // An item that is no longer shown on the current level is deselected,
                            // so the selection does not hold an item that cannot be seen.
                            if (!args.MapItemEditViewModel.IsVisibleOnCurrentLevel)
                            {
                                Model.ModelController.DeselectMapItem(clickedItem);
                                Model.RaiseModelChanged();
                            }

                            if (args.LevelsChanged)
                            {
                                // Level changes are saved at once when the menu closes, instead of
                                // waiting for an explicit map save.
                                Model.SaveMap(Model.UiContext);
                            }
                        };

                        return new ContextMenuData(
                            levelsMenuItems,
                            currentMenuData.ContextMenuOpenedAction,
                            menu => 
                            {
                                // The original close action still runs before the level menu is
                                // closed, so ContextMenuOrigin is still reset.
                                currentMenuData.ContextMenuClosedAction?.Invoke(menu);
                                levelsMenu.CloseMenu();
                            });
                    }
                }
            }

            return currentMenuData;
        }

    }
}
