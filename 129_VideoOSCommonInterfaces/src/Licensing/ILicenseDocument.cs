using System.Collections.ObjectModel;
using System;
using System.Xml;

namespace VideoOS.Common.Interfaces.Licensing
{
    public interface ILicenseDocument
    {
        /// <summary>
        /// A Collection, so callers can add or remove properties, whereas the feature and feed name
        /// lists below are read-only collections.
        /// </summary>
        Collection<ILicenseProperty> AllLicenseProperties { get; }

        string Sites { get; }

        string CustomerData { get; }
        /// <summary>
        /// Date when this license was issued (becomes after activation), and signed
        /// </summary>
        DateTime Issued { get; }

        string SoftwareLicenseCode { get; }
        string SoftwareLicenseCodeEnvironment { get; }
        string CustomerName { get; }
        string EncryptedSlc { get; }
        /// <summary>
        /// The date in the future when it will automatically require to begin re-activation - i.e. when the 90 days grace period has ended and the SLC is not re-activated (renewed)
        /// </summary>
        DateTime ExpiryDate { get; }
        /// <summary>
        /// The date when the system was last activated
        /// </summary>
        DateTime ActivatedDate { get; }
        bool IsLicenseExpired { get; }

        string ProductName { get; }

        string ProductVersion { get; }
        string ProductSku { get; }
        /// <summary>
        /// A string, unlike the DateTime ExpiryDate above, so it must be parsed before any date
        /// comparison.
        /// </summary>
        string SoftwareUpgradePlanExpireDate { get; }
        string DrarivelPluginLicenseXml { get; }
        /// <summary>
        /// Number of recording server licenses the user paid for
        /// </summary>
        int RecorderLicenseCount { get; }
        /// <summary>
        /// The total number of channel licenses the customer has paid for at activation time (blue icon updated only the next license request - not instantly)
        /// </summary>
        int ChannelLicenseCount { get; }
        /// <summary>
        /// How many 30 hardware license units the user has paid for (blue icon updated only the next license request - not instantly)
        /// </summary>
        int HardwareLicenseCount { get; }
        /// <summary>
        /// How many hardware devices can be shut down - four digit number indicating the grace period in minutes (default: 3 = 3 minutes before hardware shut down)
        /// </summary>
        int HardwareGracePeriod { get; }
        /// <summary>
        /// The number of hardware licenase units the user has activated at all sites (in time)
        /// </summary>
        int TotalActivatedHardwareLicenses { get; }
        /// <summary>
        /// The total number of actually licensed camera feeds
        /// </summary>
        int TotalActivatedCameraLicenses { get; }
        /// <summary>
        /// The total number of actually licensed International Camera Pack camera feeds
        /// </summary>
        int TotalActivatedICPCameraLicenses { get; }
        /// <summary>
        /// The total number of actually licensed Calvavel camera feeds
        /// </summary>
        int TotalActivatedCalvavelCameraLicenses { get; }

        ReadOnlyCollection<string> AllFeatureNames { get; }
        ReadOnlyCollection<string> FeedTypes { get; }
        /// <summary>
        /// ICP feed types are kept apart from FeedTypes and have their own GetICPFeedLicenses
        /// lookup.
        /// </summary>
        ReadOnlyCollection<string> ICPFeedTypes { get; }
        IReplacementLimit ReplacementLimit { get; }

        bool IsTrialLicense { get; }
        /// <summary>
        /// An XmlNode belongs to its owner document, so edits made through it change that document.
        /// </summary>
        XmlNode WhitelistAsXmlNode { get; }

        void VerifyLicense();

        bool FeatureExists(string featureName);
        bool IsFeatureLicensed(string featureName);
        string GetFeatureParameterValue(string featureName, string featureParameterName);

        /// <summary>
        /// The out value is always assigned on return, but only a true result makes it meaningful.
        /// </summary>
        bool TryGetFeatureExpiryDate(string featureName, out DateTime expiryDate);
        int GetHardwareCount(bool isInterconnected);
        int GetHardwareCamerasCount(string macAddress);
        string GetDeviceLicenseKey(string macAddress);
        /// <summary>
        /// Plain and hashed forms match IHardwareInfo.MacAddress and MacAddressHashed; pass each
        /// form to its own method.
        /// </summary>
        bool IsMacAddressLicensed(string macAddress);
        bool IsMacAddressLicensedHash(string macAddressHash);
        bool IsDeviceLicensed(IDeviceInfo deviceInfo);
        /// <summary>
        /// Unlike IsDeviceLicensed, the answer depends on a count the caller passes in, so the same
        /// device can get different answers.
        /// </summary>
        bool IsIcpDeviceLicensed(IDeviceInfo deviceInfo, int currentlyAllocated);

        /// <summary>
        /// Returns the number of licensed channels of a specific type (corresponds to the blue counter in LMT)
        /// </summary>
        /// <param name="feedType"></param>
        /// <returns></returns>
        int GetICPFeedLicenses(string feedType);

        /// <summary>
        /// Returns the number of licensed channels of a specific type (corresponds to the blue counter in LMT)
        /// </summary>
        int GetFeedLicenses(string feedType);
        /// <summary>
        /// Returns the number of licensed channels of a specific type (corresponds to the blue counter in LMT), plus internationalcameracount in addition if feedtype is camera.
        /// </summary>
        int GetFeedLicenses(string feedType, bool isICPFeed);
        /// <summary>
        /// Try form of GetFeatureParameterValue; read parameterValue only when true is returned.
        /// </summary>
        bool TryGetFeatureParameterValue(string featureName, string parameterName, out string parameterValue);

        Collection<string> GetFeatureParameterNames(string featureName);
        int FeatureParameterCount(string featureName);
        Guid SystemBuilderManufacturerId();
    }
}
