/*
 * Checks whether the server at a URI can be handled by the ICP Syvenex driver. It builds
 * credentials from the URI and login, reads the server's system info, and validates the reported
 * server type and product version with ICPSyvenexServerType. The outcome and the server id are
 * returned in an AutoDetectResult.
 */
using System;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.DeviceDiscovery;
using VideoOS.ICPSyvenexDriver.Configuration;

namespace VideoOS.IO.Drivers
{
    public sealed class ICPSyvenexAutoDetect : DriverAutoDetectBase
    {
        /// <summary>
        /// Returns Supported only when system info is read and the reported type and version pass
        /// ICPSyvenexServerType.Init with version checking off.
        /// </summary>
        protected override AutoDetectResult DetectInternal(Uri uri, string userName, string password, string tag, DiscoveryInputParameters inputParameters)
        {
            DetectionResult result = DetectionResult.NotSupported;
            // This default id is returned with every NotSupported result and is replaced only when
            // detection succeeds.
            string serverId = "000000000000";
            try
            {
                System.Net.ICredentials credentials = ICPUtility.CreateCredentials(uri, userName, password);
                SystemInfoResult systemInfo = SystemInfoUtil.GetSystemInfoResult(uri, credentials);
                if (systemInfo != null)
                {
                    string serverType = systemInfo.ServerType;
                    string productVersion = systemInfo.ProductVersion;

                    string message;
                    int errorCode;
                    var syvenexServerType = new ICPSyvenexServerType();
                    // An empty type or version stops here before Init runs. Because checkVersion
                    // is false, "12" with "3.1" passes, while "100" or "3" without a dot fails.
                    if (!string.IsNullOrEmpty(serverType) && !string.IsNullOrEmpty(productVersion) && syvenexServerType.Init(serverType, productVersion, false, out message, out errorCode))
                    {
                        serverId = systemInfo.ServerId.ToString().ToUpperInvariant();
                        result = DetectionResult.Supported;
                    }
                }
            }
            catch (Exception)
            {
                // The bare rethrow keeps the stack trace, so failures from building credentials or
                // reading system info reach the caller rather than becoming NotSupported.
                throw;
            }
            return new AutoDetectResult(result, userName, password, DiscoveryOutputParameters.Empty, 30001,
                serverId, "ICPDriverSyvenex");
        }
    }
}
