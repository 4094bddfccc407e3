/*
 * Probes one device endpoint by opening a session through a pooled driver proxy and reading its
 * product information, and reports a match only when that succeeds. The target URI is first
 * switched to HTTPS when the discovery input gives an HTTPS port. The session and the pool entry
 * are always released in the finally block, even when the probe throws. The result carries the
 * caller's credentials, the MAC address and the formatted product id.
 */
namespace VideoOS.IO.Drivers
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using VideoOS.Common.Integration.DeviceDiscovery;
    using VideoOS.Utilities.Validation;
    using VideoOS.IO.Drivers.DriverFrameworkShared;

    public sealed class DRARIVELDriverFrameworkAutoDetect : DriverAutoDetectBase
    {
        protected override bool SupportsSecureAutoDetect => true;

        protected override AutoDetectResult DetectInternal(Uri uri, string userName, string password, string tag, DiscoveryInputParameters inputParameters)
        {
            uri.NullCheck();
            tag.NullCheck();

            var secureUri = ConstructSecureUriIfNeeded(uri, inputParameters);

            // These defaults are what a failed probe returns: NoMatchFound, an all-zero MAC, "N/A"
            // as the product id and port -1.
            var detectionResult = DetectionResult.NoMatchFound;
            string macAddress = "000000000000";
            string ProductId = "N/A";
            int devicePort = -1;

            var proxy = default(DriverFrameworkProxy);
            var sessionId = -1;
            try
            {
                // Create a pool queue for given endpoint.
                // If one already exists, it is just returned.
                proxy = DriverPoolManager.GetOrCreate(tag, secureUri);
                sessionId = proxy.ConnectToHardware(secureUri, userName, password, new List<HardwareSetting>());
                // Only a positive session id counts as a connection; any other value leaves the
                // no-match defaults in place.
                if (sessionId > 0)
                {
                    ProductInformation info = proxy.GetProductInformation(sessionId);
                    if (info != null)
                    {
                        detectionResult = DetectionResult.MatchFound;
                        macAddress = info.MacAddress;
                        // The invariant culture and the "D" specifier keep the product id text the
                        // same on every locale.
                        ProductId = info.ProductId.ToString("D", CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Autodetect. DRARIVELDriverFramework: " + ex.Message);
                // The exception is rethrown unchanged after being traced, and the finally block
                // still cleans up.
                throw;
            }
            finally
            {
                // A session is disconnected only if one was opened; the proxy is removed from the
                // pool even when connecting failed.
                if (proxy != null)
                {
                    // Disconnect from camera.
                    if (sessionId > 0)
                    {
                        proxy.DisconnectFromHardware(sessionId);
                    }
                    // Close the pool and its connection...
                    DriverPoolManager.TryDeleteProxy(proxy);
                }
            }

            return new AutoDetectResult(
                detectionResult,
                userName,
                password,
                DiscoveryOutputParameters.Empty,
                devicePort /*arbitrary port number*/,
                macAddress,
                ProductId);
        }

        private static Uri ConstructSecureUriIfNeeded(Uri baseUri, DiscoveryInputParameters inputParameters)
        {
            if (inputParameters.HttpsPort.HasValue)
            {
                UriBuilder uriBuilder = new UriBuilder(
                    Uri.UriSchemeHttps,
                    baseUri.Host,
                    (int)inputParameters.HttpsPort.Value,
                    baseUri.AbsolutePath);

                return uriBuilder.Uri;
            }

            return baseUri;
        }
    }
}
