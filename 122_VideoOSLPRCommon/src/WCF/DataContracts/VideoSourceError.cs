/*
 * Video source status codes, each numbered explicitly so the serialized values stay fixed; names
 * carry an Error or Warning prefix, and None is 0.
 */
using System.Runtime.Serialization;

namespace VideoOS.LPR.Common.WCF.DataContracts
{
    [DataContract(Namespace = "http://videoos.net/2/LPRCommand")]
    public enum VideoSourceError
    {
        /// <summary>
        /// Not a Flags enum: each value is a single code rather than a bit, so 12 is its own code
        /// and not ErrorCameraNotAvailable combined with ErrorCountryModuleLicenseExpired.
        /// </summary>
        [EnumMember]
        None = 0,
        [EnumMember]
        ErrorUnspecified = 1,
        [EnumMember]
        WarningUnspecified = 2,
        [EnumMember]
        WarningIntradaProcessWarning = 3,
        [EnumMember]
        ErrorCameraNotAvailable = 4,
        [EnumMember]
        ErrorVideoSourceLicenseInvalid = 5,
        [EnumMember]
        ErrorVideoSourceLicenseExpired = 6,
        [EnumMember]
        ErrorCountryModuleLicenseInvalid = 7,
        [EnumMember]
        ErrorCountryModuleLicenseExpired = 8,
        [EnumMember]
        ErrorFailedToStartIntradaProcess = 9,
        [EnumMember]
        ErrorFailedToStartIntradaProcessNoCountry = 10,
        [EnumMember]
        ErrorIntradaProcessError = 11,
        [EnumMember]
        ErrorVideoFeedLost = 12
    }
}
