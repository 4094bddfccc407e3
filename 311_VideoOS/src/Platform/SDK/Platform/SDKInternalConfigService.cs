/*
 * Answers device configuration queries for SDK clients by finding the device's site in the
 * SDKConfiguration held by the FQID's user context. Camera entries supply their stream types, and
 * metadata device entries have their metadata types mapped into Data.DataType objects.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.SDK.Platform
{
    internal class SDKInternalConfigService : InternalConfigService
    {
        /// <summary>
        /// Always reports true, so callers never wait for this service to initialize.
        /// </summary>
        public override bool Initialized
        {
            get { return true; }
        }

        public override StreamType[] GetStreamTypes(FQID deviceFQID)
        {
            // The cast throws InvalidCastException if the user context holds a configuration that
            // is not an SDKConfiguration.
            var sysInfo = ((SDKConfiguration) deviceFQID.ServerId.UserContext.Configuration).FindSystemInfo(
                deviceFQID.ServerId, true);
            if (sysInfo != null)
            {
                var camera = sysInfo.Cameras[deviceFQID.ObjectId];
                if (camera != null)
                    return camera.GetStreamTypes();
            }
            // An unknown site or camera gives an empty array, not null.
            return new StreamType[0];
        }

        public override List<Data.DataType> GetMetadataTypes(FQID deviceFqid)
        {
            var sysInfo = ((SDKConfiguration)deviceFqid.ServerId.UserContext.Configuration).FindSystemInfo(
                deviceFqid.ServerId, true);
            if (sysInfo != null)
            {
                var metadataDevice = sysInfo.MetadataDevices[deviceFqid.ObjectId];
                if (metadataDevice != null)
                    return metadataDevice.MetadataTypes.Values.Select(MapToDataType).ToList();
            }
            // An unknown site or metadata device falls back to the base class result.
            return base.GetMetadataTypes(deviceFqid);
        }

        private static Data.DataType MapToDataType(Config.MetadataType type)
        {
            // ValidTime is formatted with the invariant culture, so the stored text does not
            // depend on the machine's locale.
            return new Data.DataType()
            {
                Id = type.Id,
                Name = type.Name,
                Properties =
                {
                    {"DisplayId", type.DisplayId.ToString()},
                    {"DisplayName", type.DisplayName},
                    {"ValidTime", type.ValidTime.ToString(CultureInfo.InvariantCulture) }
                }
            };
        }
    }
}
