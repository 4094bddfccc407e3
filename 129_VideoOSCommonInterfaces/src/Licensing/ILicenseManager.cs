using System;

namespace VideoOS.Common.Interfaces.Licensing
{
    /// <summary>
    /// ILicenseManager
    /// </summary>
    public interface ILicenseManager : ILicenseFeatureProvider, ILicenseRequestFactory, IDisposable
    {
        /// <summary>
        /// ActivateLicense, QueueAutomaticActivation, QueryAutomaticLicenseActivationEnabled and
        /// LastAutomaticActivationError also exist on IActivationManager, which this interface
        /// exposes through the settable ActivationManager property.
        /// </summary>
        void ActivateLicense(string userName, string password);
        string GetFeatureParameterValue(string featureName, string featureParameterName);
        /// <summary>
        /// Gets information about the name of the system.
        /// </summary>
        /// <value>The name of the system.</value>
        string SystemInformationXml { get; }
        /// <summary>
        /// Returns a license that contains only the specified recorder, and all devices that are connected to that recorder.
        /// </summary>
        /// <param name="recorderId"></param>
        /// <returns></returns>
        byte[] GetRecorderLicense(Guid recorderId);
        /// <summary>
        /// Get the recorder license from the refreshed license snapshot.
        /// </summary>
        /// <param name="recorderId">Recorder id to refresh</param>
        /// <param name="licenseSnapshot">Snapshot of the license</param>
        /// <param name="acquireLicenseForCurrentlyUnlicensedItems">Indicator whether acquire license for grace period hardware should be attempted, or could the call be fullfilled without any changes to the license state</param>
        /// <returns></returns>
        byte[] GetRecorderLicense(Guid recorderId, ILicenseSnapshot licenseSnapshot, bool acquireLicenseForCurrentlyUnlicensedItems);
        /// <summary>
        /// Creates a license request on a server level. WARNING: This license request cannot be used on licenses to request any visible hardware.
        /// </summary>
        /// <returns></returns>
        /// <param name="includeHardwareIds"></param>
        byte[] CreateServerLicenseRequest(bool includeHardwareIds);
        bool IsHardwareInChangesWithoutActivation(string mac);
        bool IsHardwareInCurrentYearChangesWithoutActivation(string mac);
        bool IsHardwareActivated(IHardwareInfo hardwareInfo);
        /// <summary>
        /// DateTime comparison ignores Kind, so utcNow and expiryDate must both be UTC for the
        /// result to hold.
        /// </summary>
        bool NearExpiryAutomaticActivationNeeded(DateTime utcNow, DateTime expiryDate);
        void Initialize();
        bool HasLicense();
        void VerifyLicense();
        void QueueAutomaticActivation();
        /// <summary>
        /// LicenseUpdateOption has two values, Initialize (0) and Update (1); an unassigned option
        /// is Initialize.
        /// </summary>
        void UpdateLicense(ILicenseDocument newLicense, LicenseUpdateOption updateOption);
        bool IsActivationRequired();
        bool QueryAutomaticLicenseActivationEnabled();
        /// <summary>
        /// Same names as counts on ILicenseDocument; RecorderLicenseCount is a property here but a
        /// method on ILicenseSnapshot.
        /// </summary>
        int RecorderLicenseCount { get; }
        int GetICPFeedLicenses(string feedType);
        int HardwareLicenseCount { get; }
        int ChannelLicenseCount { get; }
        string SystemSLC { get; }
        /// <summary>
        /// This is the current number of licenses the customer has paid for (e.g. this number will change when new licenses are bought)
        /// </summary>
        ITotalLicense TotalActivatedLicenses { get; }
        string ProductName { get; }
        string EncryptedSlc { get; }
        IRecordersRequiringLicenseUpdateDictionary RecordersRequiringUpdate { get; }
        /// <summary>
        /// Its ValidateRelatedRecordingServerLicenses takes this manager back as an argument.
        /// </summary>
        ILicenseCountManager CountManager { get; }
        int TotalReplacementLimit { get; }
        bool IsLicenseExpired { get; }
        bool LicenseExpires { get; }
        DateTime LicenseExpiryDate { get; }

        /// <summary>
        /// Both XML strings are settable, unlike SystemInformationXml above.
        /// </summary>
        string LicenseOwnerXml { get; set; }
        string SitesInformationXml { get; set; }
        Exception LastAutomaticActivationError { get; }
        DateTime LicenseActivatedDate { get; }
        int GetFeedLicenses(string feedType);
        IActivationManager ActivationManager { get; set; }

        /// <summary>
        /// Plain EventHandler events; neither carries details beyond EventArgs.
        /// </summary>
        event EventHandler AutomaticActivationFailed;

        event EventHandler RecordersNeedLicenseUpdate;
        /// <summary>
        /// Also what ILicenseManagerComponentsProvider builds from a license document, along with
        /// the calculator below.
        /// </summary>
        IHardwareLicenseCountEvaluator HardwareLicenseCountEvaluator { get; }
        ILicenseCalculator LicenseCalculator { get; }
        /// <summary>
        /// The total number of hardware changes allowed as changes without activation (only mandated for new version licenses, otherwise zero)
        /// </summary>
        int TotalAllowedChangesWithoutActivation { get; }

        /// <summary>
        /// Loads the persisted license state from all recorders.
        /// </summary>
        /// <returns></returns>
        ILicenseSnapshot LoadLicenseSnapshot();
        /// <summary>
        /// Updates the license state on all recorders with the latest license state information.
        /// </summary>
        /// <returns></returns>
        void UpdateLicenseSnapshot(ILicenseSnapshot licenseSnapshot);
    }
}
