using VideoOS.Platform.SDK.Config;
using VideoOS.Platform.SDK.Platform;

namespace VideoOS.Platform.SDK.Export
{
    internal partial class SDKInternalCommandService
    {
        /// <summary>
        /// The configured device of an FQID, from the system info of its server; null when the server
        /// or the device is not in the configuration.
        /// </summary>
        internal static IStreamDevice GetStreamDevice(FQID fqid)
        {
            SDKConfiguration configuration = fqid.ServerId.UserContext?.Configuration as SDKConfiguration;
            ISystemInfo systemInfo = configuration?.FindSystemInfo(fqid.ServerId, true);
            return systemInfo?.GetDevice(fqid) as IStreamDevice;
        }

        /// <summary>
        /// The sequence types that the device reports; null when it reports none, so the caller falls
        /// back to the fixed types.
        /// </summary>
        private static VideoOS.Platform.SDK.Proxy.RecorderServices.Net.SequenceType[] GetSequenceTypesFromDevice(FQID deviceFQID)
        {
            return GetStreamDevice(deviceFQID)?.GetSequenceTypes();
        }

        /// <summary>
        /// The folder of an exported device's database: its own path where the device gives one, else
        /// the server's host name, which names the export's folder.
        /// </summary>
        private static string GetDatabasePath(FQID fqid)
        {
            IDeviceInFile deviceInFile = GetStreamDevice(fqid) as IDeviceInFile;
            if (deviceInFile != null && !string.IsNullOrEmpty(deviceInFile.DatabasePath))
                return deviceInFile.DatabasePath;
            return fqid.ServerId.ServerHostname;
        }

        /// <summary>
        /// The panoramic lens data that an exported camera's database keeps; empty for a camera
        /// without it.
        /// </summary>
        private static string GetPanoramicInfoForXpcoDb(FQID cameraFQID)
        {
            ICamera camera = GetStreamDevice(cameraFQID) as ICamera;
            return camera?.GetPanoramicLensDataForXpco() ?? string.Empty;
        }
    }
}
