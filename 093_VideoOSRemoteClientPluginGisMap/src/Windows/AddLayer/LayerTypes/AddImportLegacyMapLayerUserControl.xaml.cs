/*
 * Shows the map overview tree inside the add-layer flow so the user can pick an existing map to
 * import, and records that map in the shared AddImportLegacyMapLayerData. The tree mirrors the
 * ItemsSource of the MapOverview singleton's own tree. That source is copied once at construction
 * and again whenever it changes, through a listener added on Loaded and removed on Unloaded.
 * Selection, expand and collapse events are first forwarded to the singleton, so its own handling
 * runs before this control copies the selection into the data object.
 */
using System;
using System.Windows;
using VideoOS.RemoteClient.Plugin.GisMap.View.TransformLayer.AddLegacyMapFlow;
using VideoOS.EventServer.Communication.Map.Client;
using VideoOS.RemoteClient.Plugin.Map.Windows;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using Application = System.Windows.Application;
using Window = System.Windows.Window;

namespace VideoOS.RemoteClient.Plugin.GisMap.Windows.AddLayer.LayerTypes
{
    public partial class AddImportLegacyMapLayerUserControl
    {
        private readonly AddImportLegacyMapLayerData _addImportLegacyMapLayerData;
        private MapOverview _mapOverviewSubscribedTo;

        public AddImportLegacyMapLayerUserControl(AddImportLegacyMapLayerData data)
        {
            InitializeComponent();
            MigrateLegacyMapSettings.Init();
            _addImportLegacyMapLayerData = data;
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;

            UpdateItemsSource();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once for the same control, and the null check keeps the
            // listener from being added twice.
            if (_mapOverviewSubscribedTo == null)
            {
                _mapOverviewSubscribedTo = (MapOverview.Instance);
                System.ComponentModel.DependencyPropertyDescriptor.FromProperty(System.Windows.Controls.ItemsControl.ItemsSourceProperty, typeof(LoadAndGrowTreeView)).AddValueChanged(_mapOverviewSubscribedTo._mapOverview, MapOverView_ItemsSourceChanged);
            }
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (_mapOverviewSubscribedTo != null)
            {
                // AddValueChanged keeps a reference to the handler, so removing it here lets this
                // control be released once unloaded; clearing the field lets a later Loaded
                // subscribe again.
                System.ComponentModel.DependencyPropertyDescriptor.FromProperty(System.Windows.Controls.ItemsControl.ItemsSourceProperty, typeof(LoadAndGrowTreeView)).RemoveValueChanged(_mapOverviewSubscribedTo._mapOverview, MapOverView_ItemsSourceChanged);
                _mapOverviewSubscribedTo = null;
            }
        }

        private void MapOverView_ItemsSourceChanged(object sender, EventArgs e)
        {
            UpdateItemsSource();
        }

        private void UpdateItemsSource()
        {
            // If the singleton has no tree yet, this tree gets a null source and shows nothing.
            _treeView.ItemsSource = MapOverview.Instance._mapOverview?.ItemsSource;
        }

        private void MapOverview_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            MapOverview.Instance.MapOverview_SelectedItemChanged(sender, e);

            // Only entries whose identifier wraps a TypeForTree map fill the data; selecting
            // anything else leaves the previously recorded values unchanged.
            if ((sender as LoadAndGrowTreeView)?.SelectedItem is TreeViewItemData selectedItemData &&
                selectedItemData.Identifier is MapOverview.MapOverviewID overviewId &&
                overviewId.Map is TypeForTree typeForTree)
            {
                // A null header leaves FileName as it was, while the server and map ids are still
                // updated.
                if (selectedItemData.Header != null)
                {
                    _addImportLegacyMapLayerData.FileName = selectedItemData.Header.ToString();
                }

                _addImportLegacyMapLayerData.ServerId = overviewId.ServerID;
                _addImportLegacyMapLayerData.MapId = typeForTree.ID.ID;
            }
        }

        private void MapOverview_ItemHasBeenExpandedASynchronousEvent(object sender, ItemHasBeenExpandedASynchronousArgs args)
        {
            MapOverview.Instance.MapOverview_ItemHasBeenExpandedASynchronousEvent(sender, args);
        }

        private void MapOverview_PreviewItemCollapseEvent(object sender, PreviewItemCollapseArgs args)
        {
            MapOverview.Instance.MapOverview_PreviewItemCollapseEvent(sender, args);
        }

    }
}
