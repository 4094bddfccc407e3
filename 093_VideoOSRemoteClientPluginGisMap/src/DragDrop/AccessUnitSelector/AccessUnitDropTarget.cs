/*
 * Accepts drags that carry a set of access control unit data objects, and places the first unit of
 * that set on the map at the drop point and level. On a drop, it reuses the model's existing
 * access unit layer or builds a new one. It refuses a unit that is already in that layer and shows
 * an information message instead. Otherwise it adds a new map item for the unit, then registers
 * the layer if the model still has none.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using VideoOS.Common.Definition;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.GisMapData.MapItems.AccessControl;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.MapLayers.AccessControl;
using VideoOS.RemoteClient.GisMapData.Utilities;
using VideoOS.RemoteClient.Plugin.GisMap.resources;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.UI.Common.WPF.Utils.MessageBox;

namespace VideoOS.RemoteClient.Plugin.GisMap.DragDrop.AccessUnitSelector
{
    using Application = System.Windows.Application;
    internal class AccessUnitDropTarget : IDragDropItemTarget
    {
        protected IGisMapModel Model { get; }

        protected IItemsMapLayerOverlay Overlay { get; }

        /// <inheritdoc />
        public bool SupportsDropOnBuilding => true;

        public AccessUnitDropTarget(IGisMapModel model, IItemsMapLayerOverlay overlay)
        {
            Model = model;
            Overlay = overlay;
        }

        public bool CanDrop(IDataObject obj)
        {
            // The drag payload must be stored under this exact HashSet type; data in any other
            // shape makes the target refuse the drop.
            return obj.GetData(typeof(System.Collections.Generic.HashSet<VideoOS.Shared.Gis.DTOS.AccessControlUnitDataObject>)) is 
                System.Collections.Generic.HashSet<VideoOS.Shared.Gis.DTOS.AccessControlUnitDataObject>;
        }

        public async Task HandleDropAsync(DragEventArgs e, MapPoint mapPoint, MapLevel mapLevel)
        {
            IAccessControlConnector acSystem = Model.AccessControlConnector;

            // A layer built here is not yet part of the model, so its item is added first and the
            // layer is registered only at the end.
            AccessUnitMapLayer acUnitItemsMapLayer = Model.Layers.FirstOrDefault(layer => layer is AccessUnitMapLayer) as AccessUnitMapLayer ??
                                           new AccessUnitMapLayer(Model, acSystem, Model.AlarmsObservable);

            // Only the first unit of the dragged set is placed, so a drag of several units adds a
            // single item.
            VideoOS.Shared.Gis.DTOS.AccessControlUnitDataObject acUnit = ((System.Collections.Generic.HashSet<VideoOS.Shared.Gis.DTOS.AccessControlUnitDataObject>)
                        e.Data.GetData(typeof(System.Collections.Generic.HashSet<VideoOS.Shared.Gis.DTOS.AccessControlUnitDataObject>))).First();

            if (IsUnitInLayer(acUnitItemsMapLayer, acUnit.AccessControlUnitId))
            {
                WpfMessageBox.Show(Application.Current.MainWindow, Strings.CannotAddACUnitMessageBoxText,
                    Strings.CannotAddACUnitMessageBoxTitle, WpfMessageBoxButton.OK, WpfMessageBoxImage.Information);
                return;
            }

            // The layer is made visible so the new item shows even if the layer had been hidden.
            acUnitItemsMapLayer.IsVisible = true;

            AccessControlUnitMapItem acUnitMapItem = new AccessControlUnitMapItem(acUnitItemsMapLayer, acSystem, acUnit.AccessControlSystemId, mapPoint, acUnit.AccessControlUnitId);

            UIContext uiContext = Model.LoadTokenFactory(null);

            await Model.AddItems(new[] { acUnitMapItem }, mapLevel, uiContext, MapItemConstructorActions.SkipInitialize);

            // The model is checked again instead of reusing the earlier lookup, so a layer already
            // present is never added a second time.
            if (Model.Layers.Any(layer => layer is AccessUnitMapLayer) == false)
            {
                await Model.AddLayersAsync(new System.Collections.Generic.List<MapLayer> { acUnitItemsMapLayer }, uiContext)
                    .ConfigureAwait(false);
            }
        }

        public void SetCursor(IDataObject data)
        {
        }

        private bool IsUnitInLayer(AccessUnitMapLayer layer, Guid acUnitId)
        {
            // Matching is by unit id only, so a unit can appear once per layer whatever its
            // position or level.
            return layer.Items.Select(i => (i as AccessControlUnitMapItem).AcUnitId).Contains(acUnitId);
        }
    }
}
