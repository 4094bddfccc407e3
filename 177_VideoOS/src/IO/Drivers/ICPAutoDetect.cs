using System;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.DeviceDiscovery;
using VideoOS.ICPDriver.Configuration;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Handles automatic detection of new instances of the ICP Driver (Corp edition), based on information
    /// supplied by the user in the driver Setup Wizard. Returns and identity that is used to verify the discovered
    /// driver produced by this class.
    /// </summary>
    public sealed class ICPAutoDetect : DriverAutoDetectBase
    {
        /// <summary>
        /// Checks if hardware exists and if Recorder software version is supported
        /// Returns hardware universal id
        /// </summary>
        protected override AutoDetectResult DetectInternal(Uri uri, string userName, string password, string tag, DiscoveryInputParameters inputParameters)
        {
            DetectionResult detectionResult = DetectionResult.ItemNotFound;
            // Returned unchanged when detection fails, as the identity of an unmatched result.
            string serverId = "000000000000";

            try
            {
                var cred = ICPUtility.CreateCredentials(uri, userName, password);
                var resultInfo = SystemInfoUtil.GetSystemInfoResult(uri, cred);
                if (resultInfo != null)
                {
                    var serverType = resultInfo.ServerType;
                    var productVersion = resultInfo.ProductVersion;

                    if (!string.IsNullOrEmpty(serverType) && !string.IsNullOrEmpty(productVersion))
                    {
                        var serverTypeObj = new ICPServerType();
                        string errorMessage;
                        int errorCode;
                        // Passes checkVersion false, so any known server type with a parseable
                        // version is accepted regardless of its version number.
                        if (serverTypeObj.Init(serverType, productVersion, false, out errorMessage, out errorCode))
                        {
                            //success
                            serverId = resultInfo.ServerId.ToString().ToUpperInvariant();
                            detectionResult = DetectionResult.Ok;
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            // 30000 and "ICPDriver" are passed as fixed values in every result, found or not.
            return new AutoDetectResult(detectionResult, userName, password, DiscoveryOutputParameters.Empty, 30000, serverId, "ICPDriver");
        }
    }
}
