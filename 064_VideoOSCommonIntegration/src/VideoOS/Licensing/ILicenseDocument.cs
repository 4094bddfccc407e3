using System;
using System.Collections.ObjectModel;

namespace VideoOS.Licensing
{
    /// <summary>
    /// The contract for our attempt to represent a &quot;legacy&quot; or &quot;current&quot; SLC.
    /// </summary>
    /// <remarks>
    /// A legacy SLC is one that conforms to a schema slc.xsd or commonslc.xsd.  A current SLC
    /// is one that conforms to slc.11.xsd or later.
    /// </remarks>
    public interface ILicenseDocument
    {
        /// <summary>
        /// Date the license document was issued, which is not the same as ActivatedDate or
        /// ExpiryDate.
        /// </summary>
        DateTime Issued { get; }

        /// <summary>
        /// The original <strong>SoftwareLicenseCode (SLC)</strong> that this document represents.
        /// </summary>
        /// <remarks>
        /// If this SLC is a <strong>current</strong> SLC, this will be the value of the
        /// <strong>slc</strong> attribute in the <strong>SoftwareLicenseCodes</strong> element in the license document.
        /// 
        /// If this SLC is a <strong>legacy</strong> SLC, this will be the value of the
        /// <strong>SoftwareLicenseCode</strong> element in the license document.
        /// </remarks>
        string SoftwareLicenseCode { get; }

        /// <summary>
        /// Gets the name of the customer to whom this license document pertains.
        /// </summary>
        string CustomerName { get; }

        /// <summary>
        /// Gets the encrypted or signed <strong>SoftwareLicenseCode (SLC)</strong> that this
        /// document represents.
        /// </summary>
        /// <remarks>
        /// If this SLC is a <strong>current</strong> SLC, this will be the SLC that was issued
        /// to the customer and that was used to activate the system.
        /// 
        /// If this SLC is a <strong>legacy</strong> SLC, this will be the SHA1 hash of
        /// <see cref="SoftwareLicenseCode"/>.
        /// </remarks>
        string EncryptedSlc { get; }

        /// <summary>
        /// Gets the expiry date of this SLC
        /// </summary>
        DateTime ExpiryDate { get; }

        /// <summary>
        /// Gets the date/time that this SLC was activated.
        /// </summary>
        DateTime ActivatedDate { get; }

        /// <summary>
        /// Gets a value indicating whether this SLC has expired.
        /// </summary>
        bool IsLicenseExpired { get; }

        /// <summary>
        /// Gets the product name associated with this SLC
        /// </summary>
        string ProductName { get; }

        /// <summary>
        /// Gets the SKU of the product.
        /// </summary>
        string ProductSku { get; }

        /// <summary>
        /// Gets the value of the InfoOnlyFeature named FinalExpirationDate
        /// indicating &quot;the final expiration date for the system's
        /// software upgrade plan.  It returns <strong>null</strong> if
        /// this parameter cannot be found.
        /// </summary>
        string SoftwareUpgradePlanExpireDate { get; }

        /// <summary>
        /// Gets the value of the InfoOnlyFeature named DRARIVELPluginLicenseXML.
        /// This is important because besides offline drarivel-plugin activation this is how to get the key(s)
        /// for the VideoOS.Logs.Plugin and VideoOS.Statistics.Plugin if these two are installed on the server
        /// </summary>
        string DrarivelPluginLicenseXml { get; }

        /// <summary>
        /// Gets the number of ReferenceNonExpiringProductActivation features in the SLC.
        /// </summary>
        /// <value>The number of Recorder licenses in this SLC.</value>
        int RecorderLicenseCount { get; }

        /// <summary>
        /// Gets the number of ReferenceHardwareInfo features in the SLC.
        /// </summary>
        /// <value>The number of Hardware licenses in this SLC.</value>
        int HardwareLicenseCount { get; }

        /// <summary>
        /// Gets the hardware grace period in days.
        /// </summary>
        /// <value>The hardware grace period in days.</value>
        int HardwareGracePeriod { get; }

        /// <summary>
        /// Gets the total number of activated hardware licenses.
        /// </summary>
        /// <value>The total activated hardware licenses.</value>
        int TotalActivatedHardwareLicenses { get; }

        /// <summary>
        /// Total of activated camera licenses, counted apart from the ICP licenses below.
        /// </summary>
        int TotalActivatedCameraLicenses { get; }

        /// <summary>
        /// ICP counterpart of TotalActivatedCameraLicenses; the two counts are kept separately.
        /// </summary>
        int TotalActivatedICPCameraLicenses { get; }

        /// <summary>
        /// Gets the list of all features present for this SLC.
        /// </summary>
        /// <value>The list of all features.</value>
        ReadOnlyCollection<string> AllFeatureNames { get; }

        /// <summary>
        /// Gets the list of all feed types present for this SLC.  Eg: &quot;Video&quot;, &quot;Audio&quot;, etc.
        /// </summary>
        /// <value>The list of all feed types.</value>
        ReadOnlyCollection<string> FeedTypes { get; }
        /// <summary>
        /// Feed types for ICP feeds, paired with FeedTypes the way GetICPFeedLicenses is paired
        /// with GetFeedLicenses.
        /// </summary>
        ReadOnlyCollection<string> ICPFeedTypes { get; }

        /// <summary>
        /// The limit on replacement of hardware licenses during the duration of the license.
        /// </summary>
        ReplacementLimit ReplacementLimit { get; }

        /// <summary>
        /// Gets a value indicating whether this license is   a trial license (it has 30 feeds).
        /// </summary>
        bool IsTrialLicense { get; }

        /// <summary>
        /// Verifies this SLC to make sure it is syntactically well-formed.
        /// </summary>
        /// <exception cref="LicenseDocumentVerificationException">Thrown if the license document is not wellformed.</exception>
        void Verify();

        /// <summary>
        /// Determines if there is a ReferenceFeature in the SLC with the supplied feature name .
        /// </summary>
        /// <param name="featureName">Name of the feature.</param>
        /// <returns>
        /// 	<c>true</c> if it is found; otherwise, <c>false</c>.
        /// </returns>
        bool FeatureExists(string featureName);

        /// <summary>
        /// Determines if a ReferenceFeature in the SLC is licensed with the supplied feature name.
        /// </summary>
        /// <param name="featureName">Name of the feature.</param>
        bool IsFeatureLicensed(string featureName);

        /// <summary>
        /// Gets the value of a feature parameter.
        /// </summary>
        /// <param name="featureName">Name of the feature.</param>
        /// <param name="featureParameterName">Name of the feature parameter.</param>
        /// <returns>The value of the requested feature parameter.</returns>
        string GetFeatureParameterValue(string featureName, string featureParameterName);

        /// <summary>
        /// Follows the Try pattern: returns false when the feature has no expiry date, and
        /// expiryDate must not be used in that case.
        /// </summary>
        bool TryGetFeatureExpiryDate(string featureName, out DateTime expiryDate);

        /// <summary>
        /// Gets the hardware count.
        /// </summary>
        /// <param name="isInterconnected">True, if it is for an interconnected recorder.</param>
        /// <returns>The number of licensed devices</returns>
        int GetHardwareCount(bool isInterconnected);

        /// <summary>
        /// Gets number of licensed cameras for a device, identified by its MAC address.
        /// </summary>
        /// <param name="macAddress">The device MAC address.</param>
        /// <returns>Number of licensed cameras.</returns>
        int GetHardwareCamerasCount(String macAddress);

        /// <summary>
        /// Returns license key of device, identified by its MAC address.
        /// </summary>
        /// <param name="macAddress">The device MAC address.</param>
        /// <returns>Returns license key of device.</returns>
        string GetDeviceLicenseKey(String macAddress);

        /// <summary>
        /// Determines whether MAC address is licensed.
        /// </summary>
        /// <param name="macAddress">The MAC address to check.</param>
        /// <returns>
        /// 	<c>True</c> if MAC address is licensed; otherwise, <c>false</c>.
        /// </returns>
        bool IsMacAddressLicensed(string macAddress);

        /// <summary>
        /// Gets the number of licensed feeds (cameras) for a specified feed type
        /// </summary>
        /// <param name="feedType">The feed type.</param>
        /// <returns>The number of licensed feeds for a specified feed type</returns>
        int GetICPFeedLicenses(string feedType);

        /// <summary>
        /// Gets the number of licensed feeds (cameras) for a specified feed type
        /// </summary>
        /// <param name="feedType">The feed type.</param>
        /// <returns>The number of licensed feeds for a specified feed type</returns>
        int GetFeedLicenses(string feedType);

        /// <summary>
        /// Gets the number of licensed feeds (cameras) for a specified feed type
        /// </summary>
        /// <param name="feedType">The feed type.</param>
        /// <param name="isICPFeed">Is ICP feed .</param>
        /// <returns>The number of licensed feeds for a specified feed type</returns>
        int GetFeedLicenses(string feedType, bool isICPFeed);

        /// <summary>
        /// Gets the value of a feature parameter.
        /// </summary>
        /// <param name="featureName">Name of the feature.</param>
        /// <param name="parameterName">Name of the feature parameter.</param>
        /// <param name="parameterValue">The value of the requested feature parameter.</param>
        /// <returns>true when value found, otherwise false</returns>
        bool TryGetFeatureParameterValue(string featureName, string parameterName, out string parameterValue);

        /// <summary>
        /// Number of parameters on the named feature, for use together with
        /// GetFeatureParameterValue and TryGetFeatureParameterValue.
        /// </summary>
        int FeatureParameterCount(string featureName);
    }
}
