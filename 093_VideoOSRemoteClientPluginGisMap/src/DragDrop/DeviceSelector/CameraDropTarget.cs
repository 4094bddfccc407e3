/*
 * Accepts a drag whose payload is a set of DeviceDataObject entries that are all cameras. On drop
 * it passes the dragged ids, the drop point and the map level to AddDevicesHelper<Camera> with the
 * SetBuildingEntry constructor action.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;


namespace VideoOS.RemoteClient.Plugin.GisMap.DragDrop.DeviceSelector
{
    internal sealed class CameraDropTarget : DeviceDropTargetBase, IDragDropItemTarget
    {
        public bool SupportsDropOnBuilding { get; } = true;

        public CameraDropTarget([NotNull] IGisMapModel model, [NotNull] IItemsMapLayerOverlay overlay)
            : base(model, overlay)
        {
        }

        public bool CanDrop(IDataObject obj)
        {
            // This is true only when the set is non-empty and every entry's DeviceType is exactly
            // Camera, so a single input in the set refuses the whole drag.
            return IsDeviceType(obj, typeof(Camera));
        }

        public async Task HandleDropAsync(DragEventArgs args, MapPoint mapPoint, MapLevel mapLevel)
        {
            var deviceIds = GetDeviceIds(args.Data).ToList();
            await AddDevicesHelper<Camera>.AddDevicesAsync(Model, Overlay, deviceIds, mapPoint, mapLevel, MapItemConstructorActions.SetBuildingEntry);
        }

        public void SetCursor(IDataObject data)
        {
        }
    }
}
