/*
 * Shared base for the device-selector drop targets. It holds the map model and the items overlay
 * that a drop writes into, and it reads the dragged HashSet<DeviceDataObject> out of a WPF data
 * object. Subclasses call IsDeviceType from CanDrop and GetDeviceIds from their drop handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.Gis.DTOS;
using VideoOS.Utilities.Logging;
using VideoOS.Utilities.Validation;


namespace VideoOS.RemoteClient.Plugin.GisMap.DragDrop.DeviceSelector
{
    internal abstract class DeviceDropTargetBase
    {
        [NotNull] 
        protected IGisMapModel Model { get; }

        [NotNull]
        protected IItemsMapLayerOverlay Overlay { get; }

        protected DeviceDropTargetBase([NotNull] IGisMapModel model, [NotNull] IItemsMapLayerOverlay overlay)
        {
            Model = model.NullCheck(nameof(model));
            Overlay = overlay.NullCheck(nameof(overlay));
        }

        protected IEnumerable<Guid> GetDeviceIds([NotNull] IDataObject dataObject)
        {
            dataObject.NullCheck(nameof(dataObject));
            // Select is deferred, so the ids are read only when the caller enumerates them; the
            // drop targets call ToList right away.
            return GetDeviceDataObjects(dataObject).Select(d => d.DeviceId);
        }

        protected bool IsDeviceType([NotNull] IDataObject dataObject, Type type)
        {
            dataObject.NullCheck(nameof(dataObject));
            // Without this format there is nothing to inspect, so the drag is refused before
            // GetData is tried.
            if (!dataObject.GetDataPresent(typeof(HashSet<DeviceDataObject>)))
                return false;

            var deviceDataObjects = GetDeviceDataObjects(dataObject);
            // An empty set returns false here, because All on its own would be true for it.
            return deviceDataObjects.Any() &&
                   deviceDataObjects.All(d => d.DeviceType == type);
        }

        private HashSet<DeviceDataObject> GetDeviceDataObjects([NotNull] IDataObject dataObject)
        {
            dataObject.NullCheck(nameof(dataObject));
            // A null payload becomes an empty set, so callers see no ids instead of null.
            return (HashSet<DeviceDataObject>)dataObject.GetData(typeof(HashSet<DeviceDataObject>)) ?? new HashSet<DeviceDataObject>();
        }
    }
}
