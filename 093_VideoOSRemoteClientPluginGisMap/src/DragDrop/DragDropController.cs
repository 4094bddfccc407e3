/*
 * Supplies the drop targets the GIS map offers for drag and drop: one for toolbar interaction
 * states, five device-selector targets, and one for camera id lists from the ScPane namespace.
 * Every device target writes into the MapItemsOverlay returned by the overlays manager.
 */
using System.Collections.Generic;

using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.DragDrop.AccessUnitSelector;
using VideoOS.RemoteClient.Plugin.GisMap.DragDrop.DeviceSelector;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Overlays;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Logging;
using VideoOS.Utilities.Validation;


namespace VideoOS.RemoteClient.Plugin.GisMap.DragDrop
{
    internal class DragDropController
    {
        [NotNull]
        private IGisMapModel Model { get; }

        [NotNull]
        private IThinkGeoOverlaysManager OverlaysManager { get; }

        [NotNull]
        public IEnumerable<IDragDropItemTarget> DropTargets
        {
            // This is an iterator, so every enumeration builds new target objects and calls
            // GetOverlay again. The order of the yields is the order a consumer sees the targets.
            get
            {
                yield return new ToolbarActionDropTarget(Model);
                yield return new CameraDropTarget(Model, OverlaysManager.GetOverlay<MapItemsOverlay>());
                yield return new InputDropTarget(Model, OverlaysManager.GetOverlay<MapItemsOverlay>());
                yield return new OutputDropTarget(Model, OverlaysManager.GetOverlay<MapItemsOverlay>());
                yield return new MicrophoneDropTarget(Model, OverlaysManager.GetOverlay<MapItemsOverlay>());
                yield return new AccessUnitDropTarget(Model, OverlaysManager.GetOverlay<MapItemsOverlay>());
                // This class shares its name with the device-selector camera target but reads a
                // different payload, a DraggedDeviceIdList.
                yield return new ScPane.CameraDropTarget(Model, OverlaysManager.GetOverlay<MapItemsOverlay>());
            }
        }

        internal DragDropController([NotNull] IGisMapModel model, [NotNull] IThinkGeoOverlaysManager overlaysManager)
        {
            Model = model.NullCheck(nameof(model));
            OverlaysManager = overlaysManager.NullCheck(nameof(overlaysManager));
        }
    }
}
