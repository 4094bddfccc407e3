/*
 * Builds, once per content holder, the full set of toolbar items and exposes them to the view
 * through ToolbarItems. The list starts with fixed built-in items, then items specific to the
 * content holder, then plugin items whose definitions pass a feature-flag check and whose
 * placement matches the view item's id. Each item is wrapped in a
 * ContentHolderToolBarItemViewModel and receives this model as its IToolbarAppState, which gives
 * it access to Workroom and ContentHolder. Close disposes every item that was built.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.ContentHolderToolbar;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;
using VideoOS.Platform;
using VideoOS.Platform.Client;

namespace VideoOS.RemoteClient.Application.UI.ContentHolderToolbar
{
    public class ContentHolderToolbarViewModel : INotifyPropertyChanged, IToolbarAppState
    {
        #region Private fields

        /// <summary>
        /// Holds every item built for this content holder and is the list disposed by Close;
        /// ToolbarItems only ever receives a copy of it.
        /// </summary>
        private List<ContentHolderToolBarItemViewModel> _allContentToolbarItems;
        private List<ContentHolderToolBarItemViewModel> _toolbarItems;

        #endregion
        #region Public members

        public IWorkroom Workroom { get; }
        public ContentHolderBase ContentHolder { get; }

        public ContentHolderToolbarViewModel(IWorkroom workroom, ContentHolderBase contentHolderBase)
        {
            Workroom = workroom;
            ContentHolder = contentHolderBase;
            // Must run before UpdateToolBarItems, which copies this list.
            BuildAllContentToolbarItems(contentHolderBase);
            UpdateToolBarItems();
        }

        private void BuildAllContentToolbarItems(ContentHolderBase contentHolderBase)
        {
            // The order of additions here is the order in which items appear in ToolbarItems.
            _allContentToolbarItems =  new List<ContentHolderToolBarItemViewModel>
                { new ContentHolderToolBarItemViewModel(new ToolbarItemOpenSmartMap(this)) };
            _allContentToolbarItems.Add(new ContentHolderToolBarItemViewModel(new ToolBarItemSearch(this)));
            _allContentToolbarItems.Add(new ContentHolderToolBarItemViewModel(new ToolbarItemGoSyncBrowse(this)));
            _allContentToolbarItems.Add(new ContentHolderToolBarItemViewModel(new ToolbarItemToggleIndependentPlayback(this)));
            _allContentToolbarItems.Add(new ContentHolderToolBarItemViewModel(new ToolbarItemBookmark(this)));     
            _allContentToolbarItems.Add(new ContentHolderToolBarItemViewModel(new ToolBarItemSnapshot(this)));
            _allContentToolbarItems.Add(new ContentHolderToolBarItemViewModel(new ToolbarItemPrint(this)));
            _allContentToolbarItems.Add(new ContentHolderToolBarItemViewModel(new ToolbarItemCopyImageToClipboard(this)));
            _allContentToolbarItems.Add(new ContentHolderToolBarItemViewModel(new ToolBarItemStartRecordingXPCO(this)));            
            _allContentToolbarItems.Add(new ContentHolderToolBarItemViewModel(new ToolBarItemSelectCamera(this)));
            _allContentToolbarItems.Add(new ContentHolderToolBarItemViewModel(new ToolBarItemSelectLiveStream(this)));
            _allContentToolbarItems.Add(new ContentHolderToolBarItemViewModel(new ToolBarItemSoundNotification(this)));

            _allContentToolbarItems.Add(new ContentHolderToolBarItemViewModel(new ToolBarItemSendCameraToView(this)));
            _allContentToolbarItems.Add(new ContentHolderToolBarItemViewModel(new ToolBarItemSendCameraToSmartWall(this)));
            _allContentToolbarItems.Add(new ContentHolderToolBarItemViewModel(new ToolBarItemMatrix(this)));
            _allContentToolbarItems.Add(new ContentHolderToolBarItemViewModel(new ToolbarItemPtzControl(this)));
            _allContentToolbarItems.Add(new ContentHolderToolBarItemViewModel(new ToolBarItemToggleDigitalZoom(this)));
            
            // Items specific to the content holder type come after all built-in items.
            var toolbarItemBaseCollection = contentHolderBase.BuildContentHolderSpecificToolBarItems(this);
            foreach (var toolbarItemBase in toolbarItemBaseCollection)
            {
                _allContentToolbarItems.Add(new ContentHolderToolBarItemViewModel(toolbarItemBase));
            }

            foreach (var pluginDefinition in EnvironmentManager.Instance.AllPluginDefinitions)
            {
                // A plugin definition contributes only if it declares view item toolbar plugins
                // and passes the feature-flag check.
                if (pluginDefinition.ViewItemToolbarPlugins != null && ((SCEnvironmentManager)EnvironmentManager.Instance).CheckFeatureFlag(pluginDefinition))
                {
                    foreach (var plugin in pluginDefinition.ViewItemToolbarPlugins)
                    {
                        var id = SCViewAndLayoutItem.GetDrarivelViewItemIdFromViewItemBase(contentHolderBase.ViewItem);
                        // An empty id means no plugin items at all are added for this view item.
                        if (id != Guid.Empty)
                        {
                            // An empty ViewItemIds list means the plugin applies to every view
                            // item. Otherwise it must list this view item's id; for example, ids
                            // {A, B} place the plugin on view item A but not on C.
                            if (plugin.ViewItemToolbarPlaceDefinition.ViewItemIds.Count == 0 || plugin.ViewItemToolbarPlaceDefinition.ViewItemIds.Contains(id))
                            {
                                ContentHolderToolbarItemBase item;
                                // Toggle and Hold plugins get their own item classes, and any
                                // other plugin type falls back to the plain plugin item.
                                if (plugin.ToolbarPluginType == ToolbarPluginType.Toggle)
                                {
                                    item = new ToolbarItemToggleDrarivelPlugin(this, plugin);
                                }
                                else if (plugin.ToolbarPluginType == ToolbarPluginType.Hold)
                                {
                                    item = new ToolbarItemHoldDrarivelPlugin(this, plugin);
                                }
                                else
                                {
                                    item = new ToolbarItemDrarivelPlugin(this, plugin);
                                }
                                _allContentToolbarItems.Add(new ContentHolderToolBarItemViewModel(item));
                            }
                        }
                    }
                }
            }
        }

        public List<ContentHolderToolBarItemViewModel> ToolbarItems
        {
            get { return _toolbarItems; }
            set
            {
                _toolbarItems = value;
                // Raising PropertyChanged makes the bound view pick up the new list.
                FirePropChanged("ToolbarItems");
            }
        }

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        private void FirePropChanged(string propName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }

        internal void Close()
        {
            foreach (ContentHolderToolBarItemViewModel item in _allContentToolbarItems)
            {
                // Disposes built-in, holder-specific and plugin items alike, since all are held in
                // the same list.
                item.ToolBarItem.Dispose();
            }
        }

        public void UpdateToolBarItems()
        {
            // Copying into a new list gives ToolbarItems a new reference on every call, so the
            // change notification always carries a fresh list. Every built item is included, with
            // no filtering.
            var allToolbarItems = new List<ContentHolderToolBarItemViewModel>();
            foreach (ContentHolderToolBarItemViewModel item in _allContentToolbarItems)
            {
                allToolbarItems.Add(item);
            }
            ToolbarItems = allToolbarItems;
        }
    }
}
