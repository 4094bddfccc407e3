namespace VideoOS.Common.Interfaces.Licensing
{
    /// <summary>
    /// These are public const strings, so their values are copied into every calling assembly at
    /// compile time; changing a value means rebuilding those callers too.
    /// </summary>
    public static class ErrorCodes
    {
        /// <summary>
        /// Field names and values are spelled differently in places; comparisons only ever see the
        /// value.
        /// </summary>
        public const string UserNameAlreadyUsed = "UsernameAllreadyUsed";
        public const string UserNameAndPasswordNotFound = "UsernameAndPasswordNotFound";
        public const string SlcNotFound = "SlcNotFound";
        public const string SlcRegisteredOnOtherLogOn = "SlcRegisteredOnOtherLogin";
        public const string MismatchOnComputerSid = "MismatchOnComputerSID";
        public const string TooManyCamerasRequested = "TooManyCamerasRequested";
        /// <summary>
        /// Both spellings stay as separate constants; exact string comparison never treats one as
        /// the other.
        /// </summary>
        public const string ToManyCamerasRequested = "ToManyCamerasRequested"; //misspelled. But need to keep for now wfor backwards compatibility.
        public const string TooManyHardwareDevicesRequested = "TooManyHardwareDevicesRequested";
        public const string ToManyHardwareDevicesRequested = "ToManyHardwareDevicesRequested"; //misspelled. But need to keep for now wfor backwards compatibility.
        public const string TooManyInterconnectedCamerasRequested = "TooManyInterconnectedCamerasRequested";
        public const string ToManyInterconnectedCamerasRequested = "ToManyInterconnectedCamerasRequested"; //misspelled. But need to keep for now wfor backwards compatibility.
        public const string TooManyRecordersRequested = "TooManyRecordersRequested";
        public const string ToManyRecordersRequested = "ToManyRecordersRequested";//  not spelled corided. But need to keep for now wfor backwards compatibility.
        public const string FeatureNotRegistered = "FeatureNotRegistered";
        public const string FeatureAlreadyInUse = "FeatureAlreadyInUse";
        public const string DlkRemovalExceeded = "DlkRemovalExceeded";
        /// <summary>
        /// Is returned if there are more licenses in the system than change-without-activation can handle (LSM 2020 R1 or later)
        /// </summary>
        public const string ActivationLimitExceeded = "ActivationLimitExceeded";

        /// <summary>
        /// Is returned when user tries to upgrade RC license but they are not yet CDS validated (last try)
        /// </summary>
        public const string CustomerIsNotCdsValidated = "CustomerIsNotCdsValidated";
    }
}
