/*
 * Shows a tree of plugins that loads one level at a time and lets the user pick an item to put on
 * the map. Each expansion first checks a shared cache keyed by folder path, then asks the server's
 * item folder on a miss. Only enabled items whose kind can be plotted, or leads down to a kind
 * that can, are kept. The constructor stores the plugin data, kinds, plottable layer ids, cache
 * and view model. LoadPlugins fills the root level, and expansion events go through
 * LoadNextLevelItems. After the dialog closes, the caller passes its result to
 * GetDrarivelTreeViewItemData, which returns the choice and turns on the matching layer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Extensions.Logging;
using VideoOS.Platform;
using VideoOS.Platform.ConfigurationItems;

using VideoOS.GisMapSharedData.DataContracts.Drarivel;

using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.Geocoding;
using VideoOS.RemoteClient.UI.Common.WPF.CursorView;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Mouse;
using CultureInfo = System.Globalization.CultureInfo;

namespace VideoOS.RemoteClient.Plugin.GisMap.View.Drarivel
{
    /// <summary>
    /// Interaction logic for SelectDrarivelPluginDialog.xaml
    /// </summary>
    public partial class SelectDrarivelPluginDialog : Window
    {
        /// <summary>
        /// Plugin descriptors used to build the root nodes and looked up by PluginId on every
        /// expansion; when null, LoadPlugins shows an empty tree.
        /// </summary>
        private DrarivelPluginData[] _plugins;

        /// <summary>
        /// Kinds searched by HasChildrenOnPlottableLayer for the child of a given kind.
        /// </summary>
        private ICollection<DRARIVELKind> _drarivelKinds;
        /// <summary>
        /// Ids of kinds whose layers can be plotted; an item is listed only if its kind is here or
        /// a chain of child kinds reaches one.
        /// </summary>
        private List<Guid> _plottableDrarivelItemsMapLayers;
        private ServerId _serverId;
        /// <summary>
        /// Shared cache keyed by the path from GetDrarivelItemFolderPath; lists stored here are
        /// handed back on later expansions instead of asking the server again.
        /// </summary>
        private DrarivelTreeViewItemDataCache _drarivelTreeViewItemDataCache;
        /// <summary>
        /// Gives access to the map layers, server id, logger, task scheduler and UI context used
        /// throughout the dialog.
        /// </summary>
        private IGisMapViewModel _viewModel;

        public SelectDrarivelPluginDialog(DrarivelPluginData[] plugins, ICollection<DRARIVELKind> drarivelKinds, List<Guid> plottableDrarivelItemsMapLayers, DrarivelTreeViewItemDataCache drarivelTreeViewItemDataCache, AddDrarivelItemRequestEventArgs args, IGisMapViewModel viewModel)
        {
            InitializeComponent();

            FlowDirection = LanguageControl.SelectedFlowDirection;
            Owner = System.Windows.Application.Current.MainWindow;

            // The window opens with its top-left corner at the mouse pointer.
            System.Windows.Point pos = MouseUtilities.GetMouseScreenPosition();
            Left = pos.X;
            Top = pos.Y;

            _plugins = plugins;
            _drarivelKinds = drarivelKinds;
            _plottableDrarivelItemsMapLayers = plottableDrarivelItemsMapLayers;
            _drarivelTreeViewItemDataCache = drarivelTreeViewItemDataCache;
            _viewModel = viewModel;
            // Read once here and used for every item folder request to the server.
            _serverId = viewModel.GisMapModel.ServerId;
        }

        /// <summary>
        /// Returns null unless the dialog result is true; both false and null count as not
        /// confirmed.
        /// </summary>
        [CanBeNull]
        public DrarivelTreeViewItemData GetDrarivelTreeViewItemData(bool? selectDrarivelPluginDialogResult)
        {
            if (selectDrarivelPluginDialogResult.HasValue && selectDrarivelPluginDialogResult.Value)
            {
                // Goes through SelectedItem, so the same rule as the OK button applies: a node
                // without a Parent or not allowed on the map yields EmptyData instead.
                var selectedDrarivel = SelectedItem as DrarivelTreeViewItemData;
                try
                {
                    // An item's map layer is the DrarivelItemsMapLayer whose Id equals the item's kind.
                    var associatedMapLayer = _viewModel.GisMapModel.Layers.OfType<DrarivelItemsMapLayer>()
                        .FirstOrDefault(layer => layer.Id == selectedDrarivel.Kind);

                    // Only a hidden layer is changed and saved; an already visible layer, or no
                    // matching layer, leaves the map as it is.
                    if (associatedMapLayer != null && !associatedMapLayer.IsVisible)
                    {
                        associatedMapLayer.IsVisible = true;

                        // Visibility is set at once on the calling thread, then Save runs on the
                        // model's task scheduler; the item is returned without waiting for the
                        // save to finish.
                        Task.Factory.StartNew(() => associatedMapLayer.Save(_viewModel.GisMapModel.UiContext),
                                CancellationToken.None, TaskCreationOptions.None, _viewModel.GisMapModel.TaskScheduler)
                            .ContinueWith(
                                task =>
                                {
                                    // The continuation runs on the synchronization context that
                                    // was current when it was set up, so a failed save is reported
                                    // there.
                                    if (task.IsFaulted)
                                    {
                                        // Unwraps the AggregateException and reports only its
                                        // first inner exception.
                                        _viewModel.GisMapModel.ReportDataError(task.Exception.InnerException);
                                    }
                                }, CancellationToken.None, TaskContinuationOptions.None,
                                TaskScheduler.FromCurrentSynchronizationContext());
                    }
                }
                catch (DRARIVELException exception)
                {
                    // Only DRARIVELException is handled here, and the selected item is still returned.
                    VideoOS.Platform.EnvironmentManager.Instance.ExceptionHandler("SelectDrarivelPluginDialog", "GetDrarivelTreeViewItemData", exception);
                }

                // The item is returned whether or not a layer was found or saved.
                return selectedDrarivel;
            }
            return null;
        }

        /// <summary>
        /// Anything else, including no selection or a node without a Parent, gives EmptyData, which
        /// UpdateOkButtonState tests.
        /// </summary>
        public object SelectedItem => _drarivelPluginTreeView.SelectedItem is DrarivelTreeViewItemData drarivelTreeViewItemData && drarivelTreeViewItemData.Parent != null &&
                                                                                                          drarivelTreeViewItemData.AllowedToAddOnMap
            ? (object)drarivelTreeViewItemData
            : DrarivelTreeViewItemData.EmptyData;

        /// <summary>
        /// Passes a node built like the roots in LoadPlugins (empty name, no icon, not addable) and
        /// returns what expanding it would load, cache included.
        /// </summary>
        public List<DrarivelTreeViewItemData> GetItemsByPluginId(Guid pluginId)
        {
            return LoadNextLevelItems(new DrarivelTreeViewItemData("", pluginId, null, false));
        }

        private void LoadPlugins(object sender, RoutedEventArgs e)
        {
            // One root node per plugin, in array order.
            var tviDatas = new List<DrarivelTreeViewItemData>();

            if (_plugins != null)
            {
                foreach (var plugin in _plugins)
                {
                    // A plugin with null or empty Kinds is still listed but marked as not addable
                    // on the map.
                    bool allowAddOnMap = plugin.Kinds != null && plugin.Kinds.Length > 0;
                    var tviData = new DrarivelTreeViewItemData(plugin.Name, plugin.Id, plugin.Icon, allowAddOnMap);

                    tviDatas.Add(tviData);
                }
            }

            _drarivelPluginTreeView.ItemsSource = tviDatas;

            // Sets the OK button once for the fresh tree, before any selection event has fired.
            UpdateOkButtonState();
        }

        private void _onDrarivelPluginTreeViewItemExpanded(object sender, ItemHasBeenExpandedSynchronousArgs args)
        {
            var treeItemDataToExpand = args.Data as DrarivelTreeViewItemData;
            if (treeItemDataToExpand == null)
            {
                // Raised both when the node is null and when it is of another type.
                throw new ArgumentNullException(
                    "Selected Drarivel tree item is not of type " + typeof(DrarivelTreeViewItemData));
            }

            var childItems = LoadNextLevelItems(treeItemDataToExpand);

            // When nothing loads, ChildItemDatas stays as the tree control set it.
            if (childItems.Any())
            {
                args.ChildItemDatas = new List<TreeViewItemData>(childItems);
            }
        }

        private List<DrarivelTreeViewItemData> LoadNextLevelItems(DrarivelTreeViewItemData treeItemDataToExpand)
        {
            // An unknown plugin gives an empty list, and nothing is cached for it.
            var selectedPlugin = _plugins.FirstOrDefault(data => data.Id == treeItemDataToExpand.PluginId);

            if (selectedPlugin == null)
            {
                return new List<DrarivelTreeViewItemData>();
            }

            // Kinds are indexed by Id for GetItemKind; ToDictionary throws if two kinds share an
            // Id.
            var kinds = selectedPlugin.Kinds.ToDictionary(k => k.Id, k => k);

            // A node whose Id equals its PluginId is the plugin root. Its children are the item
            // folders of every top-level kind (ParentKind empty), joined in kind order. Any other
            // node is an item, whose own item folder holds its children.
            if (treeItemDataToExpand.Id == treeItemDataToExpand.PluginId)
            {
                IEnumerable<DrarivelKindData> rootKinds = selectedPlugin.Kinds.Where(kind => kind.ParentKind == Guid.Empty);

                var drarivelItemDatas = new List<DrarivelTreeViewItemData>();

                foreach (var kind in rootKinds)
                {
                    drarivelItemDatas.AddRange(LoadNextLevelItems(treeItemDataToExpand, kinds, kind.Id, "DRARIVELKind"));
                }

                return drarivelItemDatas;
            }
            else
            {
                return LoadNextLevelItems(treeItemDataToExpand, kinds, treeItemDataToExpand.Id, "DRARIVELItem");
            }
        }

        private List<DrarivelTreeViewItemData> LoadNextLevelItems(DrarivelTreeViewItemData treeItemDataToExpand, IDictionary<Guid, DrarivelKindData> kinds, Guid id, string itemSpecification)
        {
            // "DRARIVELKind" and "DRARIVELItem" give different paths for the same id, so kind
            // folders and item folders are cached apart.
            string folderPath = GetDrarivelItemFolderPath(itemSpecification, id);

            // A cache hit wins; on a miss (null), the server path loads the list and also caches
            // it.
            return LoadNextLevelItemsFromCache(folderPath) ??
                   LoadNextLevelItemsFromServer(folderPath, treeItemDataToExpand, kinds);
        }

        private static string GetDrarivelItemFolderPath(string itemSpecification, Guid id)
        {
            // Gives, e.g., "DRARIVELKind[3f2504e0-4f89-11d3-9a0c-0305e82c3301]/DRARIVELItemFolder". A null
            // format means the hyphenated "D" form.
            return $"{itemSpecification}[{id.ToString(null, CultureInfo.InvariantCulture)}]/DRARIVELItemFolder";
        }

        private List<DrarivelTreeViewItemData> LoadNextLevelItemsFromCache(string folderPath)
        {
            // Only a stored List<DrarivelTreeViewItemData> counts as a hit; anything else is
            // treated as a miss.
            if ((_drarivelTreeViewItemDataCache.TryGetCachedDrarivelTreeViewItemData(folderPath) is List<DrarivelTreeViewItemData>
                    cachedDrarivelTreeViewItemData))
            {
                // Cached nodes keep their expansion state from an earlier showing. Collapsing them
                // and all their descendants makes a reused list look folded, as a fresh load
                // would.
                CollapseChildItems(cachedDrarivelTreeViewItemData);
                return cachedDrarivelTreeViewItemData;
            }
            else
            {
                return null;
            }
        }

        private void CollapseChildItems(IEnumerable<TreeViewItemData> childItems)
        {
            foreach (var childItem in childItems)
            {
                // Recurses depth-first through SubItems.
                childItem.IsExpanded = false;
                List<TreeViewItemData> subItems = childItem.SubItems;
                if (subItems != null)
                {
                    CollapseChildItems(subItems);
                }
            }
        }

        private List<DrarivelTreeViewItemData> LoadNextLevelItemsFromServer(string drarivelItemFolderPath, DrarivelTreeViewItemData treeItemDataToExpand, IDictionary<Guid, DrarivelKindData> kinds)
        {
            var kindFolderTreeViewItemDatas = new List<DrarivelTreeViewItemData>();

            try
            {
                // Reading DRARIVELItems from this folder is where the server is queried.
                var itemFolder = new DRARIVELItemFolder(_serverId, drarivelItemFolderPath);
                // Disabled items are never listed.
                var items = itemFolder.DRARIVELItems.Where(item => item.Enabled);

                foreach (var item in items)
                {
                    // Under a root node (no Parent), the fallback kind must be top-level
                    // (Guid.Empty). Deeper down, it must be a child of the expanded node's kind.
                    DrarivelKindData itemKind = GetItemKind(item, kinds, treeItemDataToExpand.Parent == null ? Guid.Empty : treeItemDataToExpand.Kind);
                    if (itemKind == null)
                    {
                        // Items whose kind cannot be resolved are dropped.
                        continue;
                    }

                    bool isPlottable = _plottableDrarivelItemsMapLayers.Contains(itemKind.Id);

                    bool hasPlottableChildren = HasChildrenOnPlottableLayer(itemKind.Id);

                    // Example: the item's kind is not plottable but its child kind is. The item is
                    // then listed as a branch node, with isPlottable false and
                    // hasPlottableChildren true.
                    bool isPlottableOrHasPlottableChildren = isPlottable || hasPlottableChildren;

                    if (isPlottableOrHasPlottableChildren)
                    {
                        // The expanded node becomes the new node's Parent, so SelectedItem accepts
                        // it if it is plottable; the item's string Id is turned into a Guid.
                        var tviData = new DrarivelTreeViewItemData(item.Name, StringExtensions.ToGuid(item.Id), itemKind.Icon, itemKind.Id, hasPlottableChildren, treeItemDataToExpand, isPlottable, item.GisPoint);

                        kindFolderTreeViewItemDatas.Add(tviData);
                    }
                }

                // The list is cached even when empty. After a DRARIVELException nothing is cached, so
                // the next expansion asks the server again. Whatever was gathered before the
                // exception is still returned.
                _drarivelTreeViewItemDataCache.TryCacheDrarivelTreeViewItemData(drarivelItemFolderPath, kindFolderTreeViewItemDatas);
            }
            catch (DRARIVELException ex)
            {
                VideoOS.Platform.EnvironmentManager.Instance.ExceptionHandler("LoadNextLevelItems", ex);
            }

            return kindFolderTreeViewItemDatas;
        }

        private DrarivelKindData GetItemKind(DRARIVELItem item, IDictionary<Guid, DrarivelKindData> kinds, Guid parentKindId)
        {
            // The kind id is stored as Guid text under "FQID.Kind"; a missing or empty value goes
            // to the fallback below.
            string kindId = item.Properties.GetValue("FQID.Kind");
            if (string.IsNullOrEmpty(kindId) || !kinds.TryGetValue(new Guid(kindId), out DrarivelKindData itemKind))
            {
                // The fallback logs the problem, then takes the first kind with the given parent
                // in dictionary order. It yields null if no kind has that parent.
                _viewModel.GisMapModel.Logger.LogError("Cannot find a kind with id {KindId} for item {ItemId} : {ItemName}. Falling back to the first kind with the given parent.", kindId ?? "", item.Id, item.Name);
                itemKind = kinds.Values.FirstOrDefault(k => k.ParentKind == parentKindId);
            }
            return itemKind;
        }

        /// <summary>
        /// Returns true at the first plottable descendant. Example: with A → B → C where only C is
        /// plottable, the check for A tests B (not plottable), then recurses and finds C.
        /// </summary>
        private bool HasChildrenOnPlottableLayer(Guid kind)
        {
            // Follows a single chain: at each level, only the first child kind found in _drarivelKinds
            // is checked. The kind hierarchy must be acyclic, or this recursion never ends.
            if ((_drarivelKinds.FirstOrDefault(k => k.ParentKindId == kind) is DRARIVELKind childKind))
            {
                var childGuid = childKind.Guid;
                if (_plottableDrarivelItemsMapLayers.Contains(childGuid))
                {
                    return true;
                }
                else
                {
                    return HasChildrenOnPlottableLayer(childGuid);
                }
            }
            else
            {
                return false;
            }
        }

        private void _okButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult to true is what the caller later passes to
            // GetDrarivelTreeViewItemData.
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Any selection change re-checks whether OK may be pressed.
        /// </summary>
        private void _drarivelPluginTreeViewItemSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            UpdateOkButtonState();
        }

        private void UpdateOkButtonState()
        {
            // DrarivelTreeViewItemData can never be a string, so any real selection enables OK.
            _okButton.IsEnabled = !(SelectedItem is string);
        }
    }
}
