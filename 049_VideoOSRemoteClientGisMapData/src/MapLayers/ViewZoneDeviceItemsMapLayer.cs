/*
 * Fills the view-zone layer with one automatically created ViewZoneDeviceMapItem per camera that
 * has a position. Each item is loaded with its camera and device id, then bound as a dependent
 * item. ItemsFactory can also build items from existing map items. Loading the layer requires a
 * non-null ViewZoneItemsLayerData datagram.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems;

namespace VideoOS.RemoteClient.GisMapData.MapLayers
{
    [Datagram(typeof(ViewZoneItemsLayerData))]
    public class ViewZoneDeviceItemsMapLayer : ViewZoneItemsMapLayer
    {
        public ViewZoneDeviceItemsMapLayer(IGisMapModel model)
            : base(model)
        { }

        /// <summary>
        /// Load gis map according to the underlying datagram.
        /// </summary>
        /// <param name="datagram">The underlying datagram.</param>
        /// <param name="context">current UI context.</param>
        /// <returns>true if the datagram was loaded successfully</returns>
        public override async Task<bool> LoadAsync(object datagram, UIContext context)
        {
            if (datagram == null)
            {
                throw new ArgumentNullException(nameof(datagram));
            }

            // A hard cast, so a datagram of another type throws InvalidCastException instead of
            // reaching the base as null.
            var data = (ViewZoneItemsLayerData)datagram;

            return await base.LoadAsync(data, context);
        }

        protected override Task<bool> LoadItemsAsync(UIContext context)
        {
            IEnumerable<VideoOS.Shared.ServerAPI.Camera> camItems = Model.ModelController.GetCamerasWithPosition();

            Items.AddRange(camItems.Select(camItem =>
            {
                // Marked CreatedAutomatically because these items come from the camera list rather
                // than from a user action.
                var viewZoneDeviceMapItem = new ViewZoneDeviceMapItem(this, MapItemConstructorActions.CreatedAutomatically);
                var viewZoneDeviceMapItemData = new ViewZoneDeviceMapItemData
                {
                    Device = camItem,
                    DeviceId = camItem.DeviceId
                };

                viewZoneDeviceMapItem.Load(viewZoneDeviceMapItemData, context);
                if (viewZoneDeviceMapItem != null)
                {
                    // Each item is bound as AddRange enumerates the projection, so binding happens
                    // once per camera.
                    BindDependentItem(viewZoneDeviceMapItem);
                }

                return viewZoneDeviceMapItem;
            }));

            return Task.FromResult(true);
        }

        public override IEnumerable<MapItem> ItemsFactory(IEnumerable<MapItem> dependableItems)
        {
            // Creates one view-zone item from each dependable item; an empty input yields no
            // items.
            return dependableItems.Select(di => new ViewZoneDeviceMapItem(this, di));
        }
    }
}
