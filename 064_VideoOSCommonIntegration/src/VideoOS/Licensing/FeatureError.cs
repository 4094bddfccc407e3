namespace VideoOS.Licensing
{
    /// <summary>
    /// Unlicensed features errors.
    /// </summary>
    public enum FeatureError
    {
        /// <summary>
        /// No errors.
        /// </summary>
        NoError,

        /// <summary>
        /// Reduced frame rate.
        /// </summary>
        UnlicensedArchiveReducedFramerateFeature = 0xFA0A,

        /// <summary>
        /// Time control access rights.
        /// </summary>
        UnlicensedTimeControlledAccessRightsFeature = 0xFA0B,

        /// <summary>
        /// AXIS one click.
        /// </summary>
        UnlicensedAxisOneClickFeature = 0xFA0C,

        /// <summary>
        /// Federated sites.
        /// </summary>
        UnlicensedFederatedSitesFeature = 0xFA0D,

        /// <summary>
        /// Interconnected products.
        /// </summary>
        UnlicensedInterconnectedProductsFeature = 0xFA0E,

        /// <summary>
        /// Multicast.
        /// </summary>
        UnlicensedMulticastFeature = 0xFA10,

        /// <summary>
        /// Live multistreaming.
        /// </summary>
        UnlicensedLiveMultistreamingFeature = 0xFA0F,

        /// <summary>
        /// Multistage video storage.
        /// </summary>
        UnlicensedMultistageVideoStorageFeature = 0xFA11,

        /// <summary>
        /// Recording server failover.
        /// </summary>
        UnlicensedRecordingServerFailoverFeature = 0xFA12,

        /// <summary>
        /// Recorded storage encryption.
        /// </summary>
        UnlicensedRecordingStorageEncryptionFeature = 0xFA13,

        /// <summary>
        /// Recording storage signing.
        /// </summary>
        UnlicensedRecordingStorageSigningFeature = 0xFA14,

        /// <summary>
        /// Remote connected services.
        /// </summary>
        UnlicensedRemoteConnectedServicesFeature = 0xFA15,

        /// <summary>
        /// Rule-based bookmarking.
        /// </summary>
        UnlicensedRuleBasedBookmarkingFeature = 0xFA16,

        /// <summary>
        /// Smart client profiles.
        /// </summary>
        UnlicensedSmartClientProfilesFeature = 0xFA17,

        /// <summary>
        /// Smart wall.
        /// </summary>
        UnlicensedSmartWallFeature = 0xFA18,

        /// <summary>
        /// SNMP.
        /// </summary>
        UnlicensedSnmpFeature = 0xFA19,

        /// <summary>
        /// Evidence lock.
        /// </summary>
        UnlicensedEvidenceLockFeature = 0xFA1A,

        /// <summary>
        /// Bookmarking.
        /// </summary>
        UnlicensedBookmarkingFeature = 0xFA1B,

        /// <summary>
        /// Differential administrator.
        /// </summary>
        UnlicensedDiffAdminFeature = 0xFA1D,

        /// <summary>
        /// Edge storage.
        /// </summary>
        UnlicensedEdgeStorageFeature = 0xFA1E,

        /// <summary>
        /// Rule-based Edge storage.
        /// </summary>
        UnlicensedRuleBasedEdgeStorageFeature = 0xFA1F,

        /// <summary>
        /// Rule-based PTZ priority.
        /// </summary>
        UnlicensedRuleBasedPtzPriorityFeature = 0xFA20,

        /// <summary>
        /// Security PTZ priority.
        /// </summary>
        UnlicensedSecurityPtzPriorityFeature = 0xFA21,

        /// <summary>
        /// Smart client profiles.
        /// </summary>
        UnlicensedSmartClientProfiles = 0xFA22,

        /// <summary>
        /// Add to federated hierarchy.
        /// </summary>
        UnlicensedAddToFederatedHierarchyFeature = 0xFA23,

        /// <summary>
        /// Recorders.
        /// </summary>
        UnlicensedRecorders = 0xFA24,

        /// <summary>
        /// Extended PTZ anonymous PTZ.
        /// </summary>
        UnlicensedExtendedPtzAnonymousPtz = 0xFA25,

        /// <summary>
        /// Extended PTZ locked preset.
        /// </summary>
        UnlicensedExtendedPtzLockedPreset = 0xFA26,

        /// <summary>
        /// Hardware accelerated motion detection.
        /// </summary>
        UnlicensedHardwareAcceleratedMotionDetection = 0xFA27,

        /// <summary>
        /// Extended privacy masking.
        /// </summary>
        UnlicensedExtendedPrivacyMaskingFeature = 0xFA28,
            
        /// <summary>
        /// AAC unlicensed feature.
        /// </summary>
        UnlicensedAacFeature = 0xFA29,

        /// <summary>
        /// VPS unlicensed feature.
        /// </summary>
        UnlicensedVpsFeature = 0xFA2A,

        /// <summary>
        /// Restricted media unlicensed feature.
        /// </summary>
        UnlicensedRestrictedMediaFeature = 0xFA2B,
        // Values the management server (059) uses; appended so that the numbers above stay.
        UnlicensedMultistreamRecordingFeature = 0xFA2C
    }
}
