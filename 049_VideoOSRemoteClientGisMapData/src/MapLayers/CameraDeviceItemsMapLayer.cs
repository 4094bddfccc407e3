/*
 * Specializes the camera layer so its items come from the model's positioned cameras. Each camera
 * becomes a CameraDeviceMapItem loaded from its camera data, and items for device ids are built at
 * a given point. Loading ends by marking items ready and handing off to the base layer's post-load
 * step.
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
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.GisMapData.MapLayers
{
    [Datagram(typeof(CameraItemsLayerData))]
    public class CameraDeviceItemsMapLayer : CameraItemsMapLayer
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="model"></param>
        public CameraDeviceItemsMapLayer(IGisMapModel model)
            : base(model)
        { }

        protected override Task<bool> LoadItemsAsync(UIContext context)
        {
            IEnumerable<Camera> cameras = Model.ModelController.GetCamerasWithPosition();
            Items.AddRange(cameras.Select(cam =>
            {
                var mapPointItem = new CameraDeviceMapItem(this, MapItemConstructorActions.Loaded);

                mapPointItem.Load(new CameraDeviceMapItemData
                {
                    Camera = cam
                }, context);
                return mapPointItem;
            }));

            // Must be set before OnDoneLoadingItems, because the base layer only builds the
            // cluster index when the items report DataReady.
            ItemsLoadState = LoadStates.DataReady;
            // Finished loading the items
            OnDoneLoadingItems();
            return Task.FromResult(true);
        }

        public override IEnumerable<MapItem> ItemsFactory(IEnumerable<Guid> cameraDeviceIds, MapPoint gisPoint)
        {
            // Every id gets its own item at the same gisPoint, so three ids yield three items on
            // one point, all with the default icon.
            return cameraDeviceIds.Select(
        cameraDeviceId => new CameraDeviceMapItem(this, gisPoint, DefaultIconId, cameraDeviceId));
        }
    }

    public class DrarivelMapItemAddedArgs : EventArgs
    {
        public DrarivelMapItem DrarivelMapItem { get; set; }
    }

}
