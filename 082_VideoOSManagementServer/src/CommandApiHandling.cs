// ###################################################################
// #                                                                 #
// #  Warning: Automatically generated file.                         #
// #           Changes will be destroyed with next CodeGeneration    #
// #                                                                 #
// ###################################################################
//
using System;
using System.ServiceModel;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.WebService.Common.ServerCommandService;
using VideoOS.Common.Interfaces;
using VideoOS.Common.Integration;
using VideoOS.Management.Common;
using static VideoOS.Common.Integration.Data;
using System.Configuration;
using VideoOS.IdentityServer.Common;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.Platform.Telemetry;
using VideoOS.Telemetry;
using VideoOS.Management.Server.ServiceHosting;
using VideoOS.Platform;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Builds read-only descriptions of the running product and its license, and decides whether a
    /// request may trigger a user-defined event. The two info methods each open a system context
    /// and read license facts from the shared feature cache manager while it is open. They fill the
    /// remaining fields from build and vendor data. The trigger check first looks the event up
    /// through a component created from the caller's request context and disposes that component.
    /// Only then does it run permission checks against the security manager.
    /// </summary>
    static internal class CommandApiHandling
    {
        internal static ProductInfo GetProductInfo()
        {
            DateTime outValue;
            var values = new ProductInfo();
            // License facts are read only while the system context is open; everything after this
            // block comes from static build and vendor data.
            using (var context = GeminiApplicationCore.RuntimeServiceHost.CreateSystemContext())
            {
                values.ProductName = GeminiApplicationCore.FeatureCacheManager.GetLicenseProductName(context);
                values.ProductCode = GeminiApplicationCore.FeatureCacheManager.GetProductCode(context);
                values.SLC = GeminiApplicationCore.FeatureCacheManager.GetSLC(context);
            }
            // A fixed product-line identifier, the same on every call.
            values.ProductLine = new Guid("83A8680E-30B1-46d7-8FD2-CB3D0BF7DB9E");
            values.VendorId = OemResources.Instance.App.VendorId;
            // A null or empty sub-product id gives Guid.Empty; any other value is parsed, and a
            // string that is not a valid Guid makes the Guid constructor throw.
            values.SubProduct = ((string.IsNullOrEmpty(OemResources.Vendor.SubProductId) ? Guid.Empty : new Guid(OemResources.Vendor.SubProductId)));
            values.MajorVersion = BuildInfo.Major;
            values.MinorVersion = BuildInfo.Minor;
            values.ServiceVersion = BuildInfo.GetRevisionLetter();
            values.BuildConfiguration = BuildInfo.Configuration;
            values.BuildNumber = BuildInfo.Build;

            // MajorVersion is a string, so this appends a character rather than adding: a major
            // version of "23" becomes "231".
            if (CheckDevelopmentRegistry.FakeHigherServerVersion)
            {
                values.MajorVersion = BuildInfo.Major + "1";
            }

            // If the build date text does not parse, BuildDate keeps its default value instead of
            // failing the call.
            if (DateTime.TryParse(BuildInfo.BuildDate, out outValue))
            {
                values.BuildDate = outValue;
            }
            return values;
        }

        internal static SystemLicenseInfo GetSystemLicenseInfo()
        {
            var values = new SystemLicenseInfo();
            using (var context = GeminiApplicationCore.RuntimeServiceHost.CreateSystemContext())
            {
                values.HasLicense = GeminiApplicationCore.FeatureCacheManager.HasLicense(context);
                // Without a license the remaining fields are never read and stay at their
                // defaults.
                if (values.HasLicense)
                {
                    values.SLC = GeminiApplicationCore.FeatureCacheManager.GetSLC(context);
                    values.SLCEnvironment = GeminiApplicationCore.FeatureCacheManager.GetSLCEnvironment(context);
                    values.ProductSku = GeminiApplicationCore.FeatureCacheManager.GetProductSku(context);
                    values.IsTrialLicense = GeminiApplicationCore.FeatureCacheManager.IsTrialLicense(context);
                    values.Expires = GeminiApplicationCore.FeatureCacheManager.LicenseExpires(context);
                    // A license that does not expire reports DateTime.MaxValue, so a comparison
                    // against the current date never finds it expired.
                    values.ExpiryDate = values.Expires ? GeminiApplicationCore.FeatureCacheManager.GetLicenseExpiryDate(context) : DateTime.MaxValue;
                    values.Features = GeminiApplicationCore.FeatureCacheManager.QueryAllFeatureNames(context).ToArray();
                }
            }
            return values;
        }

        internal static bool CheckSecurityEventTriggerWithMetadata(IGeminiRequestContext requestContext, Guid eventId)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException("requestContext");
            }
            UserDefinedEvent userDefinedEvent = null;
            using (var userDefinedEventComponent = requestContext.CreateUserDefinedEventComponent())
            {
                userDefinedEvent = userDefinedEventComponent.QueryUserDefinedEvent(eventId.ToString());
            }
            // An event that cannot be found skips all permission checks, and the method returns
            // false.
            var hasMetadata = userDefinedEvent != null;
            try
            {
                if (hasMetadata)
                {
                    // Runs only for an existing event; the general TRIGGER permission is checked
                    // before any time-based rule.
                    requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.UserDefinedEvent, "TRIGGER", eventId.ToString());
                    // The time-based check applies only when the TimeControlledAccessRights
                    // feature is licensed; otherwise the general permission alone decides.
                    if (GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "TimeControlledAccessRights"))
                    {
                        try
                        {
                            requestContext.GetSecurityManagerService().CheckTimeBasedPermission(requestContext, SecurityNamespaceIdentifier.UserDefinedEvent, "TRIGGER", eventId.ToString());
                        }
                        catch (UnauthorizedAccessException)
                        {
                            // Turns a time-window denial into its own exception type, so it can be
                            // told apart from a plain permission denial.
                            throw new TimeBasedUnauthorizedAccessException();
                        }
                    }
                }
            }
            catch (SecurityObjectDoesNotExistException)
            {
                // If the security object for the event is missing, the event is treated as not
                // triggerable rather than raising an error.
                return false;
            }
            return hasMetadata;
        }
    }
}
