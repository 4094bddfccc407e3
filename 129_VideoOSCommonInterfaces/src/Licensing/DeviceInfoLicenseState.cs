namespace VideoOS.Common.Interfaces.Licensing
{
    public enum DeviceInfoLicenseState
    {
        /// <summary>
        /// Zero is also the value of an unassigned field. The members after it are numbered 1 to 8
        /// in order, so inserting one shifts every later value.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// The hardware device is in the grace period and not yet been installed (it will be installed before the grace period ends (3))
        /// </summary>
        ChangeWithoutActivation,
        /// <summary>
        /// The device and hardware is licensed without limitations
        /// </summary>
        Permanent,
        /// <summary>
        /// The hardware device is in the grace period after the activation.
        /// </summary>
        Grace,
        /// <summary>
        /// The grace period has ended and it will now shut down after 10 minutes
        /// </summary>
        Expired,
        Unlicensed,
        NoLicenseRequired,
        LicensedOnOtherRecordingServer,
        /// <summary>
        /// Both a driver and a device object have been detected, to avoid duplicate used licenses, only 1 can have a valid licenses
        /// </summary>
        UnlicensedDuplicate,
        // Values the licence and connection code of the common integration (064) uses; appended so
        // that the numbers above stay.
        None,
        Activated,
        ActivatedFailover,
        Extracted,
        FailoverGrace,
        HardReferenced,
        HardReferencedNotExtracted,
        LandlordActivated,
        LandlordFailoverGrace,
        LandlordGrace,
        Manual,
        Referenced,
        Trial,
        // The names the management server's licence engine (059) sets and reads; appended so
        // that the numbers above stay.
        AlreadyLicensedOnAnotherRecordingServer,
        CameraLicensedButAssociatedToAnotherServer,
        CameraLicensedOnAnotherSite,
        Changed,
        DoesNotRequireLicence,
        GraceExpired,
        GraceUnlicensed,
        LicenseExpired,
        Licensed,
        Missing,
        NotLicensed,
        NotLicensedUntracked,
        Replaced,
        TemporaryGrace,
        TemporaryValid,
        Used,
        Valid,
    }
}
