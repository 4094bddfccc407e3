/*
 * Backs the map's layer flyout with three lists: fixed, custom and geographic. All three are
 * rebuilt each time PopulateLayerFlyoutCommand runs. Fixed rows come from
 * DefaultFixedLayerManagerStrategy. Custom rows come from map model layers that are not
 * fixed-order, geographic or building layers, each with a navigate button. Geographic rows come
 * from enabled geographic layers, followed by a "none" row. Dispose releases the strategy and
 * every row, then drops the map view model.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.MapLayers.ViewZones;
using VideoOS.RemoteClient.Plugin.GisMap.Specifications;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.FixedLayers;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Specifications;
using VideoOS.RemoteClient.Plugin.GisMap.resources;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels
{
    public sealed class LayerVisibilityViewModel : ViewModelBase, IDisposable
    {
        private DelegateCommand _populateLayerFlyoutCommand;
        /// <summary>
        /// One instance is shared by every custom row. Its parameter is the
        /// LayerVisibilityItemCommandData itself, whose Tag holds the layer.
        /// </summary>
        private readonly DelegateCommand _navigateToOverlayCommand;

        private ObservableCollection<LayerVisibilityItemData> _fixedLayers = new ObservableCollection<LayerVisibilityItemData>();
        private readonly IFixedLayerManagerStrategy _fixedLayerManagerStrategy;
        private bool _disposed;

        internal IGisMapViewModel GisMapViewModel { get; private set; }

        public ObservableCollection<LayerVisibilityItemData> FixedLayers
        {
            get { return _fixedLayers; }
            set { SetProperty(ref _fixedLayers, value, nameof(FixedLayers)); }
        }

        public ObservableCollection<LayerVisibilityItemData> CustomLayers { get; } = new ObservableCollection<LayerVisibilityItemData>();

        public ObservableCollection<LayerVisibilityItemData> GeographicLayers { get; } = new ObservableCollection<LayerVisibilityItemData>();

        public DelegateCommand PopulateLayerFlyoutCommand
        {
            get { return _populateLayerFlyoutCommand; }
            set
            {
                _populateLayerFlyoutCommand = value;
            }
        }
        
        [VideoOS.UI.Common.WPF.Annotations.NotNullAttribute]
        internal IFixedLayerManagerStrategy FixedLayerManagerStrategy
        {
            get
            {
                return _fixedLayerManagerStrategy;
            }
        }

        internal LayerVisibilityViewModel([VideoOS.UI.Common.WPF.Annotations.NotNullAttribute]IGisMapViewModel gisMapViewModel)
        {
            gisMapViewModel.NullCheck();

            GisMapViewModel = gisMapViewModel;
            _populateLayerFlyoutCommand = new DelegateCommand(PopulateLayerFlyout);
            _navigateToOverlayCommand = new DelegateCommand(
                (command) =>
                {
                    NavigateToOverlay((LayerVisibilityItemCommandData)command);
                });
            _fixedLayerManagerStrategy = new DefaultFixedLayerManagerStrategy(GisMapViewModel);
        }

        private void PopulateLayerFlyout(object arg)
        {
            PopulateFixedLayers();
            PopulateCustomLayers();
            PopulateGeographicLayers();
        }

        private void PopulateFixedLayers()
        {
            // The whole collection is replaced through the setter, so bindings are notified of a
            // new list rather than item changes.
            FixedLayers = new ObservableCollection<LayerVisibilityItemData>(FixedLayerManagerStrategy.LayerVisibilityItemsData);
        }

        private void PopulateCustomLayers()
        {
            CustomLayers.Clear();

            // Keeps layers that are not fixed-order, not geographic and not building layers. Those
            // kinds appear in the other two lists or not at all.
            foreach (var customLayer in GisMapViewModel.GisMapModel.Layers.Where(item => (item is IFixedZOrderMapLayer) == false && 
                                                                                         item.IsGeographic == false && 
                                                                                         LevelBindingHelper.IsBuildingLayer(item) == false))
            {
                var commands = new ObservableCollection<LayerVisibilityItemCommandData>();
                commands.Add(new LayerVisibilityItemCommandData("ImgGisMapNavigate", Strings.LayourFlyoutCommandNavigateToOverlay, _navigateToOverlayCommand)
                             {
                                 Tag = customLayer
                             });
                // Inserting at the front reverses model order. For example, model layers A, B, C
                // show as C, B, A.
                CustomLayers.Insert(0, new LayerVisibilityItemData(customLayer, commands));
            }
        }

        private void PopulateGeographicLayers()
        {
            GeographicLayers.Clear();
            bool visible = false;
            var geographicLayers = GisMapViewModel.GisMapModel.Layers.Where(l => l.IsGeographic);
            foreach (var geographicLayer in geographicLayers)
            {
                var geographicLayerAsDisableableFeature = geographicLayer as IDisableableFeature;
                // Disabled geographic layers get no row and do not count toward the "none" row's
                // state.
                if (geographicLayerAsDisableableFeature != null && geographicLayerAsDisableableFeature.IsDisabled) continue;

                // This becomes true as soon as any listed geographic layer is visible.
                visible |= geographicLayer.IsVisible;

                LayerVisibilityItemData layerVisibilityItemData;
                var layerAsMapTypeSupport = geographicLayer as IMapTypeSupportedMapLayer;
                if (layerAsMapTypeSupport != null)
                {
                    // Layers offering map types get a row with a map type list.
                    layerVisibilityItemData = new LayerVisibilityAndMapTypeData(layerAsMapTypeSupport);
                }
                else
                {
                    layerVisibilityItemData = new LayerVisibilityItemData(geographicLayer, null);
                }
                GeographicLayers.Insert(0, layerVisibilityItemData);
            }
            // The "none" row is selected only when no listed geographic layer is visible, for
            // example when both map layers are hidden. Adding it after the front insertions keeps
            // it last.
            GeographicLayers.Add(new LayerVisibilityNone{Visible = !visible});
        }

        private void NavigateToOverlay(LayerVisibilityItemCommandData command)
        {
            // PopulateCustomLayers sets Tag to the row's MapLayer, which this cast expects.
            var mapLayer = (MapLayer) command.Tag;
            GisMapViewModel.NavigateTo(mapLayer);
        }

        private void Dispose(bool disposing)
        {
            if (_disposed || !disposing) return;
            
            _disposed = true;

            if (_fixedLayerManagerStrategy != null) _fixedLayerManagerStrategy.Dispose();

            // Disposing each row removes its handler from its layer before the lists are cleared.
            DisposeLayerCollection(FixedLayers);
            DisposeLayerCollection(CustomLayers);
            DisposeLayerCollection(GeographicLayers);
            
            GisMapViewModel = null;
        }

        private void DisposeLayerCollection(ObservableCollection<LayerVisibilityItemData> collection)
        {
            foreach (var item in collection) item.Dispose();

            collection.Clear();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
