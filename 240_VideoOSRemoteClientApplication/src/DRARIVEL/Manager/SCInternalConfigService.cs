/*
 * Answers platform queries about a device's stream types and metadata types by looking the device
 * up by ObjectId in the server configuration held by the application controller, then converting
 * each server-side Stream or MetadataType into a platform StreamType or DataType. The privacy-mask
 * lifting flag is read from the privacy mask manager on every access, not stored.
 */
using System.Collections.Generic;
using System.Linq;

using VideoOS.Platform;
using VideoOS.Platform.Data;

using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

using VideoOS.Shared.ServerAPI;

using Device = VideoOS.Shared.ServerAPI.Device;
using Stream = VideoOS.Shared.ServerAPI.Stream;
using StreamType = VideoOS.Platform.Util.StreamType;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager
{
    internal class SCInternalConfigService : Platform.Util.InternalConfigService
    {
        private readonly IControllerManager _controllerManager;

        public SCInternalConfigService(IControllerManager controllerManager)
        {
            _controllerManager = controllerManager;
        }

        public override StreamType[] GetStreamTypes(FQID deviceFQID)
        {
            Camera camera = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(deviceFQID.ObjectId);
            // An unknown camera yields an empty array rather than null, so callers get zero stream
            // types.
            if (camera != null)
            {
                return camera.Streams.Select(MapToStreamType).ToArray();
            }

            return new StreamType[0];
        }

        public override List<DataType> GetMetadataTypes(FQID deviceFqid)
        {
            MetadataDevice metadataDevice = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetMetadataDevice(deviceFqid.ObjectId);
            if (metadataDevice != null)
            {
                return metadataDevice.MetadataTypes.Select(MapToDataType).ToList();
            }

            // Devices that are not found as metadata devices fall back to the base class result.
            return base.GetMetadataTypes(deviceFqid);
        }

        public override bool IsPrivacyMaskLiftingApproved => _controllerManager.ApplicationController.PrivacyMaskManager.IsRemovableMasksLiftAllowed;

        private StreamType MapToStreamType(Stream stream)
        {
            // The Default flag becomes a text property, for example a default stream gets the pair
            // "Default" = "Yes" and any other stream gets "No".
            return new StreamType
            {
                Id = stream.StreamId,
                Name = stream.Name,
                Properties = new Dictionary<string, string> { { "Default", stream.Default ? "Yes" : "No" } }
            };
        }

        private static DataType MapToDataType(MetadataType type)
        {
            DataType dataType = new DataType();
            dataType.Id = type.Id;
            dataType.Name = type.Name;
            dataType.Properties.Add("DisplayId", type.DisplayId.ToString());
            dataType.Properties.Add("DisplayName", type.DisplayName);
            // Invariant culture keeps the stored text the same whatever the user's regional
            // settings are.
            dataType.Properties.Add("ValidTime", type.ValidTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
            return dataType;
        }
    }
}
