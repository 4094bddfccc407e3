using System;
using System.Collections.Generic;
using VideoOS.Common.Interfaces.Licensing;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Licensing contract for server components. Call Initialize once with a license document
    /// before querying; Refresh takes a new document later and throws if it is not valid, so
    /// callers must be ready to keep running on the previously applied license. HasLicense tells
    /// whether loading succeeded; check it before trusting feature answers. The typed parameter
    /// getters accept only struct types convertible from a string, and the Try variants return
    /// false instead of throwing when the parameter is absent. LicenseExpiryDate is
    /// DateTime.MinValue for a license that never expires, so test LicenseExpires first rather than
    /// comparing the date against now, or a non-expiring license will look long expired. Feature
    /// and parameter names are plain strings matched against the license document, so a misspelled
    /// name simply reads as unlicensed or missing.
    /// </summary>
    public interface IFeatureManager
    {
        /// <summary>
        /// Initialize feature manager with license information.
        /// </summary>
        /// <param name="licenseDocument">A representation of a license document.</param>
        void Initialize(ILicenseDocument licenseDocument);

        /// <summary>
        /// Re-evaluates the license and controls changes to features. 
        /// Throws exception if document to be applied is not valid.
        /// </summary>
        /// <param name="licenseDocument">A representation of a license document.</param>
        void Refresh(ILicenseDocument licenseDocument);

        /// <summary>
        /// Determines if a feature is licensed.
        /// </summary>
        /// <param name="featureName">Name of the feature to test.</param>
        bool IsFeatureLicensed(string featureName);

        /// <summary>
        /// Returns feature parameter value as stored in license document.
        /// </summary>
        /// <param name="featureName">Name of the feature.</param>
        /// <param name="parameterName">Name of the feature parameter.</param>
        string GetFeatureParameterValue(string featureName, string parameterName);

        /// <summary>
        /// Returns feature parameter value with type conversion, as stored in license document.
        /// </summary>
        /// <param name="featureName">Name of the feature.</param>
        /// <param name="parameterName">Name of the feature parameter.</param>
        /// <typeparam name="T">Type in which to return value. Only values convertible from string are allowed.</typeparam>
        T GetFeatureParameterValue<T>(string featureName, string parameterName) where T: struct;
        
        /// <summary>
        /// Returns number of parameters present for the specified feature.
        /// </summary>
        /// <param name="featureName">Name of the feature.</param>
        int FeatureParameterCount(string featureName);

        /// <summary>
        /// Tries returning feature parameter value as stored in license document.
        /// </summary>
        /// <param name="featureName">Name of the feature.</param>
        /// <param name="parameterName">Name of the feature parameter.</param>
        /// <param name="value">Value of parameter. In case of failure value is set to null.</param>
        /// <returns>True if parameter was found and value is set.</returns>
        bool TryGetFeatureParameterValue(string featureName, string parameterName, out string value);

        /// <summary>
        /// Tries returning feature parameter value with type conversion, as stored in license document.
        /// </summary>
        /// <param name="featureName">Name of the feature.</param>
        /// <param name="parameterName">Name of the feature parameter.</param>
        /// <param name="value">Value of parameter. In case of failure value is set to null.</param>
        /// <typeparam name="T">Type in which to return value. Only values convertible from string are allowed.</typeparam>
        /// <returns>True if parameter was found and value is set.</returns>
        bool TryGetFeatureParameterValue<T>(string featureName, string parameterName, out T value) where T: struct;
        
        /// <summary>
        /// Tells whether or not a license was loaded successfully.
        /// </summary>
        bool HasLicense { get; }

        /// <summary>
        /// A value of true or false indicating if license is trial license.
        /// </summary>
        bool IsTrialLicense { get; }

        
        /// <summary>
        /// The name of the product the license applies to.
        /// </summary>
        string LicenseProductName { get; }
        
        /// <summary>
        /// The SLC of a license.
        /// </summary>
        string SLC { get; }

        /// <summary>
        /// The product sku.
        /// </summary>
        string ProductSku { get; }

        /// <summary>
        /// Indicates whether or not a license expires.
        /// </summary>
        bool LicenseExpires { get; }

        /// <summary>
        /// Returns date when license expires; returns DateTime.MinValue if license does not expire.
        /// </summary>
        DateTime LicenseExpiryDate { get; }

        /// <summary>
        /// Returns a list of all features in current license.
        /// </summary>
        IEnumerable<string> AllFeatureNames { get; }

        /// <summary>
        /// Attempts to get recorder license count.
        /// </summary>
        /// <param name="count">Count to return in out parameter.</param>
        /// <returns>A value of true if recorder count could be retrieved.</returns>
        bool TryGetRecorderLicenseCount(out int count);
    }
}
