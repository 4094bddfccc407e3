using System.Collections.Generic;
using VideoOS.Common.Interfaces.Licensing;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.Common.Integration.LicenseInfo
{
    /// <summary>
    /// Used to add custom hardware licensing requirements, when using a feed based licensing scheme e.g. to assign zero licenses to cameras of a certain driver.
    /// </summary>
    /// <seealso cref="VideoOS.Common.Interfaces.Licensing.ICustomLicenseType" />
    public class CustomLicenseType : VideoOS.Common.Interfaces.Licensing.ICustomLicenseType
    {
        private const string VPS_DRIVER_NAME = "VPS Driver";
        private const string FEATURE_NAME = "CustomLicenseType";
        private const string ZERO_LICENSE_TYPE_NAME = "ZeroLicenseType";
        private readonly bool _useFeatureFlag;
        private readonly ILicenseDocument _licenseDocument;
        private static ILog licenseLogger;
        private readonly Dictionary<string, string> _cachedLicenseTypes;
        private readonly object _cacheLock = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomLicenseType"/> class.
        /// </summary>
        /// <param name="licenseDocument">The license document.</param>
        public CustomLicenseType(ILicenseDocument licenseDocument)
        {
            _licenseDocument = licenseDocument;
            if (licenseDocument != null)
            {
                _useFeatureFlag = licenseDocument.FeatureExists(FEATURE_NAME);
                // The logger is static and only assigned when a document is given, so it may be
                // null and is used with ?. below; a later instance overwrites it for all.
                licenseLogger = LogManager.GetLogger("Licensing");
            }

            _cachedLicenseTypes = new Dictionary<string, string>();
        }

        private static CustomLicensingType ProcessZeroLicenseType(IHardwareInfo hardwareInfo)
        {
            // Zero license applies only when no camera is enabled; hardware with any enabled
            // camera falls back to Unknown.
            if (hardwareInfo.EnabledCameraIndexes == null || hardwareInfo.EnabledCameraIndexes.Length == 0)
            {
                //No Hardware Device Enabled 
                hardwareInfo.ChannelLicenseCount = 0;
                hardwareInfo.LicenseState = HardwareLicenseState.ZeroLicenseType;
                licenseLogger?.LogDebug("CustomLicenseType  - {0} as Zero License", hardwareInfo.Name);
                return CustomLicensingType.ZeroLicenseType;
            }

            licenseLogger?.LogDebug("CustomLicenseType  - {0} as Unknown License", hardwareInfo.Name);
            return CustomLicensingType.UnknownLicenseType;
        }

        /// <summary>
        /// Determines which custom license type, if any, the license document assigns to the driver of the hardware
        /// </summary>
        /// <param name="hardwareInfo">The hardware information.</param>
        public CustomLicensingType CustomLicenseIsUsed(IHardwareInfo hardwareInfo)
        {
            // Without the feature in the document every hardware gets Unknown, and
            // _licenseDocument is only dereferenced past this check.
            if (!_useFeatureFlag || hardwareInfo == null || !hardwareInfo.Enabled)
            {
                return CustomLicensingType.UnknownLicenseType;
            }

            string licenseTypeStr = null;
            // The lock guards the shared cache; a null lookup result is cached too, so a missing
            // parameter is not queried again for the same driver.
            lock (_cacheLock)
            {
                if (!_cachedLicenseTypes.ContainsKey(hardwareInfo.DriverName))
                {
                    _licenseDocument.TryGetFeatureParameterValue(FEATURE_NAME, hardwareInfo.DriverName, out licenseTypeStr);
                    _cachedLicenseTypes[hardwareInfo.DriverName] = licenseTypeStr;
                }

                licenseTypeStr = _cachedLicenseTypes[hardwareInfo.DriverName];
            }

            if (string.IsNullOrEmpty(licenseTypeStr))
            {
                return CustomLicensingType.UnknownLicenseType;
            }

            // Matching is case-sensitive ordinal; any other parameter value gives Unknown.
            if (licenseTypeStr == ZERO_LICENSE_TYPE_NAME)
            {
                return ProcessZeroLicenseType(hardwareInfo);
            }

            return CustomLicensingType.UnknownLicenseType;
        }
    }
}
