/*
 * Holds server option names as string constants, each equal to its own field name, so callers can
 * look up or compare options with these constants instead of repeating literals.
 */
namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Names of server options
    /// </summary>
    public static class ServerOptionName
    {
        /// <summary>
        /// Because these are const, each value is copied into the calling assemblies at compile
        /// time; a changed value reaches those callers only after they are rebuilt.
        /// </summary>
        public const string AdaptiveStreaming = "AdaptiveStreaming";
        public const string Bookmark = "Bookmark";
        public const string ClientProfile = "ClientProfile";
        public const string EvidenceLock = "EvidenceLock";
        public const string ExtendedPtz = "ExtendedPtz";
        public const string ExtendedPtzInfo = "ExtendedPtzInfo";
        public const string IntegrationRegistrations = "IntegrationRegistrations";
        public const string LicenseInfo = "LicenseInfo";
        public const string LogAuditUserAccessLogging = "LogAuditUserAccessLogging";
        public const string LogAuditPlaybackWindowSizeInSec = "LogAuditPlaybackWindowSizeInSec";
        public const string LogAuditPlaybackFramesBeforeLogging = "LogAuditPlaybackFramesBeforeLogging";
        public const string ManualRecording = "ManualRecording";
        public const string MetadataDevices = "MetadataDevices";
        /// <summary>
        /// Names that share a prefix, such as PrivacyMask and PrivacyMaskUsed, are different keys,
        /// and string equality on one never matches the other.
        /// </summary>
        public const string PrivacyMask = "PrivacyMask";
        public const string PrivacyMaskUsed = "PrivacyMaskUsed";
        public const string RemoveCameraFromSmartMap = "RemoveCameraFromSmartMap";
        public const string RestrictedMedia = "RestrictedMedia";
        public const string SaveSearches = "SaveSearches";
        public const string SearchCategories = "SearchCategories";
        public const string SmartMap = "SmartMap";
        public const string SmartWall = "SmartWall";
        public const string SystemMonitor = "SystemMonitor";
        public const string MultipleSimultaneousSearches = "MultipleSimultaneousSearches";
        /// <summary>
        /// CollectUsageData and CollectTelemetryData are likewise separate names, so a lookup with
        /// one never finds an option stored under the other.
        /// </summary>
        public const string CollectUsageData = "CollectUsageData";
        public const string CollectTelemetryData = "CollectTelemetryData";
    }
}
