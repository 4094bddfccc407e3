/*
 * Contract for reading license data through a request context. It looks up feature parameter
 * values by feature and parameter name, and checks whether a feature is licensed. It also answers
 * license-wide questions such as trial state, recorder license count, product name, SKU and code,
 * and expiry.
 */
using System;
using System.Collections.Generic;

using VideoOS.Common.Interfaces.Licensing;

namespace VideoOS.Management.Server
{
    internal interface IFeatureCacheManager
    {
        string GetFeatureParameterValue(IGeminiRequestContext requestContext, string featureName, string parameterName);
        /// <summary>
        /// Try form of GetFeatureParameterValue: the value comes back through the out parameter and
        /// the bool tells whether one was found.
        /// </summary>
        bool TryGetFeatureParameterValue(IGeminiRequestContext requestContext, string featureName, string parameterName, out string value);

        /// <summary>
        /// Returns nothing, unlike IsFeatureLicensed, which answers the same question with a bool.
        /// </summary>
        void CheckFeatureLicense(IGeminiRequestContext requestContext, string featureName);
        bool IsFeatureLicensed(IGeminiRequestContext requestContext, string featureName);

        bool IsTrialLicense(IGeminiRequestContext requestContext);
        int GetRecorderLicenseCount(IGeminiRequestContext requestContext);
        bool HasLicense(IGeminiRequestContext requestContext);
        string GetLicenseProductName(IGeminiRequestContext requestContext); //product name, e.g. Salable_Base_Device_License
        string GetSLC(IGeminiRequestContext systemRequestContext);
        string GetSLCEnvironment(IGeminiRequestContext systemRequestContext); // Returns R for Release and B for Beta
        string GetProductSku(IGeminiRequestContext requestContext);         // NewSLC
        int GetProductCode(IGeminiRequestContext requestContext);          // NewSLC
        DateTime GetLicenseExpiryDate(IGeminiRequestContext systemRequestContext);
        bool LicenseExpires(IGeminiRequestContext systemRequestContext);

        IEnumerable<string> QueryAllFeatureNames(IGeminiRequestContext systemRequestContext);

        int FeatureParameterCount(IGeminiRequestContext requestContext, string featureName);

        void Update(IGeminiRequestContext requestContext);
        bool IsZeroLicensed(IGeminiRequestContext requestContext, string driverName);
        /// <summary>
        /// Unlike QueryAllFeatureNames, which yields only names, this yields the full license
        /// property objects.
        /// </summary>
        IEnumerable<ILicenseProperty> QueryAllLicenseProperties(IGeminiRequestContext requestContext);
    }
}
