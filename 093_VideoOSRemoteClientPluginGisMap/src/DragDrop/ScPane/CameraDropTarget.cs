/*
 * Accepts cameras dragged as a DraggedDeviceIdList and places them on the map. Each dragged id is
 * looked up in the server configuration held by the application controller; ids that resolve to a
 * camera are kept and the others are dropped. CanDrop and HandleDropAsync both run that lookup, so
 * the configuration is consulted on each drag check and again on drop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.DragDrop;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Logging;
using VideoOS.Utilities.Validation;


namespace VideoOS.RemoteClient.Plugin.GisMap.DragDrop.ScPane
{
    internal class CameraDropTarget : IDragDropItemTarget
    {
        [NotNull]
        private IGisMapModel Model { get; }

        [NotNull]
        private IItemsMapLayerOverlay Overlay { get; }

        internal CameraDropTarget([NotNull] IGisMapModel model, [NotNull] IItemsMapLayerOverlay overlay)
        {
            Model = model.NullCheck(nameof(model));
            Overlay = overlay.NullCheck(nameof(overlay));
        }

        public bool CanDrop(IDataObject obj)
        {
            // At least one id must be a camera; unlike the device-selector target, non-camera ids
            // in the list do not block the drop.
            return ExtractCameras(obj).Any();
        }

        public bool SupportsDropOnBuilding => true;

        public async Task HandleDropAsync(DragEventArgs args, MapPoint mapPoint, MapLevel mapLevel)
        {
            await AddDevicesHelper<Camera>.AddDevicesAsync(Model, Overlay, ExtractCameras(args.Data).ToList(), mapPoint, mapLevel, MapItemConstructorActions.SetBuildingEntry);
        }

        public void SetCursor(IDataObject data)
        {
        }

        private static IEnumerable<Guid> ExtractCameras(IDataObject obj)
        {
            // A set is used, so an id dragged twice yields one map item: for ids [A, B, A] where
            // only A is a camera, the result is {A}.
            var allCameraResult = new HashSet<Guid>();

            if (obj.GetDataPresent(typeof(DraggedDeviceIdList)))
            {
                var draggedDeviceIds = (DraggedDeviceIdList)obj.GetData(typeof(DraggedDeviceIdList));
                // A null list falls through to the empty result, which makes CanDrop return false.
                if (draggedDeviceIds != null)
                foreach (var item in draggedDeviceIds)
                {
                    var camera = Application.Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(item);
                    if (camera != null)
                    {
                        allCameraResult.Add(camera.DeviceId);
                            
                    }

                }
            }

            return allCameraResult;
        }
    }
}
