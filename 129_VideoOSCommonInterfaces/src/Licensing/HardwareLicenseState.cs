namespace VideoOS.Common.Interfaces.Licensing
{
    /// <summary>
    /// Special note: Unknown is a valid hardware license state, <br />
    /// it means that the Hardware only shows up in license as something to be changed <para />
    /// Changes are changes in the <see cref="IHardwareInfo.LicenseState"/> value on parent <see cref="IHardwareInfo"/> object <para />
    /// Hardware can only be has an unknown state when a user has indicated that they want to remove the hardware from the list that exported <br />
    /// For instance if they want to rename the hardware from using name scheme "A" to "B".<br />
    /// For activation requests should all state changes relevant
    /// </summary>
    public enum HardwareLicenseState
    {
        /// <summary>
        /// Zero is also what an unassigned field holds, so a state that was never set reads as
        /// Unknown. The members after it are numbered 1 to 8 in order, and inserting one shifts
        /// every later value. The numbers do not line up with DeviceInfoLicenseState: Expired is 3
        /// here but 4 there, and NoLicenseRequired is 8 here but 6 there, so convert between the
        /// two by name, never by casting.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Hardware has not been changed since the license has been <see cref="HardwareLicenseState.Temporary">Changed</see> or <see cref="HardwareLicenseState.Expired">activated</see>
        /// </summary>
        Valid,
        /// <summary>
        /// The hardware has been changed (e.g. added or removed), but has not been activated. <br />
        /// Contributes toward the replacement limit. (30 day grace initially) (3)
        /// </summary>
        Temporary,
        /// <summary>
        /// Either the temporary state has expired, or it exceeded the limit of changes (exceeding the limit ends the temporary state) (see: <see cref="HardwareLicenseState.Temporary"/>) <br />
        /// The hardware grace period has expired, and it will be shut after the period has expired (10 minutes) (5)
        /// </summary>
        Expired,
        /// <summary>
        /// The hardware has been changed (e.g. added or removed), but has not been activated. <br />
        /// Indicator - the in-memory activation status (recorder manager) for the hardware no longer matches the in-memory hardware configuration (Configuration Api)
        /// This does not contribute toward the replacement limit. <br />
        /// Used for system remote connect scenarios, the feature is that remote connect changes does not contribute to the hardware replacement limit (RC systems keep data)
        /// </summary>
        ChangesWithoutActivation,
        /// <summary>
        /// Either an indicator/status, or an error state<br />
        /// As a state - indicates that a replacement hardware, has not yet been found/detected<br />
        /// As a error - the hardware was not found while acquiring, after being found on previous activations
        /// </summary>
        Missing,
        /// <summary>
        /// A one year upgrade, last year is free
        /// </summary>
        Free,
        /// <summary>
        /// Both a driver and a device object have been detected, to avoid duplicate used licenses, only 1 can have a valid licenses
        /// </summary>
        MissingDuplicate,
        /// <summary>
        /// Used to indicate that hardware is completely free
        /// </summary>
        NoLicenseRequired,
        // Values the licence and connection code of the common integration (064) uses; appended so
        // that the numbers above stay.
        None,
        NotChecked,
        ZeroLicenseType,
        // The names the management server's licence engine (059) sets and reads; appended so
        // that the numbers above stay.
        Active,
        ChangeWithoutActivation,
        DoesNotRequireLicense,
        LicenseExpired,
        Licensed,
        NotLicensed,
        NotLicensedOnSite,
        NotLicensedUntracked,
        Replaced,
        TemporaryGrace,
    }
}
