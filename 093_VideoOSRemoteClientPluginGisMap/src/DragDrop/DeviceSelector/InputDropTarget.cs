/*
 * Drop target for inputs dragged from the device selector. It accepts a payload only when every
 * dragged DeviceDataObject is an Input. On drop it places the dragged ids at the drop point and
 * map level through AddDevicesHelper<Input> with the SetBuildingEntry action.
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
    internal sealed class InputDropTarget : DeviceDropTargetBase, IDragDropItemTarget
    {
        public bool SupportsDropOnBuilding { get; } = true;

        public InputDropTarget([NotNull] IGisMapModel model, [NotNull] IItemsMapLayerOverlay overlay)
            : base(model, overlay)
        {
        }

        public bool CanDrop(IDataObject obj)
        {
            // Each entry must match the type exactly, so a mixed selection of inputs and cameras
            // is refused.
            return IsDeviceType(obj, typeof(Input));
        }

        public async Task HandleDropAsync(DragEventArgs args, MapPoint mapPoint, MapLevel mapLevel)
        {
            await AddDevicesHelper<Input>.AddDevicesAsync(Model, Overlay, GetDeviceIds(args.Data).ToList(), mapPoint, mapLevel, MapItemConstructorActions.SetBuildingEntry);
        }

        public void SetCursor(IDataObject data)
        {
        }
    }
}
