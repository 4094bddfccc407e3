/*
 * Checks whether a server is a single-site system of the expected kind by logging in through the
 * platform SDK and reading its one site item. ConstructSecureUriIfNeeded rewrites the address
 * first, so an HTTPS port in the input parameters makes the login use a secure connection. The
 * user context is logged out whether detection completes or throws.
 */
using System;
using VideoOS.Common.Integration.DeviceDiscovery;
using VideoOS.Platform;
using VideoOS.Platform.SDK;

namespace VideoOS.IO.Drivers
{
    public sealed class NorsaTixAutoDetect : DriverAutoDetectBase
    {
        protected override bool SupportsSecureAutoDetect
        {
            get { return true; }
        }

        /// <summary>
        /// Logs in to the given server and reports Found only if it exposes exactly one site, and
        /// that site's ServerType and ProductVersion pass NorsaTixServerType.Init. The detected id
        /// is the site's server id, in upper case.
        /// </summary>
        protected override AutoDetectResult DetectInternal(Uri uri, string userName, string password, string tag, DiscoveryInputParameters inputParameters)
        {
            // This must run before the context is created, because the rewritten scheme decides
            // whether the context is secure.
            uri = ConstructSecureUriIfNeeded(uri, inputParameters);
            var detectionResult = DetectionResult.NotFound;
            string detectedDevice = "000000000000";
            UserContext ctx = null;
            try
            {
                SdkHelper.Initialize();
                ctx = MultiUserEnvironment.CreateSingleServerUserContext(uri.Scheme == Uri.UriSchemeHttps, userName, password,
                                                                     ICPUtility.IsWindowsUser(userName), uri, "XP");
                // A failed login is not an error: the result stays NotFound and the context is
                // still logged out below.
                if (MultiUserEnvironment.LoginUserContext(ctx, false, true))
                {
                    var sites = ctx.Configuration.GetItems(ItemHierarchy.SystemDefined);
                    // Zero sites or more than one site both give NotFound.
                    if (sites.Count == 1)
                    {
                        var site = sites[0];
                        // A missing key becomes null, and the check below rejects it before Init
                        // is called.
                        string serverType = site.Properties.ContainsKey("ServerType") ? site.Properties["ServerType"] : null;
                        string productVersion = site.Properties.ContainsKey("ProductVersion") ? site.Properties["ProductVersion"] : null;
                        string errorString;
                        int errorNumber;
                        if (!String.IsNullOrEmpty(serverType) && !string.IsNullOrEmpty(productVersion) && new NorsaTixServerType().Init(serverType, productVersion, false, out errorString, out errorNumber))
                        {
                            detectedDevice = site.FQID.ServerId.Id.ToString().ToUpperInvariant();
                            detectionResult = DetectionResult.Found;
                        }
                    }
                }
                MultiUserEnvironment.Logout(ctx);
            }
            catch (Exception)
            {
                // ctx is still null if SDK setup or context creation threw, so logout is skipped;
                // the rethrow keeps the original exception.
                if (ctx != null)
                    MultiUserEnvironment.Logout(ctx);
                throw;
            }
            return new AutoDetectResult(detectionResult, userName, password, DiscoveryOutputParameters.Empty, 30002, detectedDevice, "ICPDriverXPCO");
        }

        private static Uri ConstructSecureUriIfNeeded(Uri baseUri, DiscoveryInputParameters inputParameters)
        {
            if (inputParameters.HttpsPort.HasValue)
            {
                var builder = new UriBuilder(Uri.UriSchemeHttps, baseUri.Host, (int) inputParameters.HttpsPort.Value, baseUri.AbsolutePath);
                return builder.Uri;
            }
            // Without an HTTPS port, the address is used unchanged, including its scheme.
            return baseUri;
        }
    }
}
