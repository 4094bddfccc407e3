/*
 * Drop target for microphones dragged from the device selector. It accepts the payload only when
 * every dragged DeviceDataObject is a Microphone, then adds those ids at the drop point and map
 * level through AddDevicesHelper<Microphone> with the SetBuildingEntry action.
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
    internal sealed class MicrophoneDropTarget : DeviceDropTargetBase, IDragDropItemTarget
    {
        public bool SupportsDropOnBuilding { get; } = true;

        public MicrophoneDropTarget([NotNull] IGisMapModel model, [NotNull] IItemsMapLayerOverlay overlay)
            : base(model, overlay)
        {
        }

        public bool CanDrop(IDataObject obj)
        {
            // An empty or mixed selection gives false, because IsDeviceType needs at least one
            // entry and all entries of this exact type.
            return IsDeviceType(obj, typeof(Microphone));
        }

        public async Task HandleDropAsync(DragEventArgs args, MapPoint mapPoint, MapLevel mapLevel)
        {
            // The ids are materialized into a list before the await, so the data object is read
            // once.
            await AddDevicesHelper<Microphone>.AddDevicesAsync(Model, Overlay, GetDeviceIds(args.Data).ToList(), mapPoint, mapLevel, MapItemConstructorActions.SetBuildingEntry);
        }

        public void SetCursor(IDataObject data)
        {
        }
    }
}
