/*
 * Groups the license activation error codes as string constants so that every caller compares a
 * reported code against one shared spelling.
 */
namespace VideoOS.Server.Licensing
{
    /// <summary>
    /// Error codes returned by license activation.
    /// </summary>
    internal static class ErrorCodes
    {
        public const string UserNameAlreadyUsed = "UsernameAllreadyUsed";
        public const string UserNameAndPasswordNotFound = "UsernameAndPasswordNotFound";
        public const string SlcNotFound = "SlcNotFound";
        public const string SlcRegisteredOnOtherLogOn = "SlcRegisteredOnOtherLogin";
        public const string MismatchOnComputerSid = "MismatchOnComputerSID";
        /// <summary>
        /// Several values are spelled differently from their constant names, for example "ToMany"
        /// in place of "TooMany". Matching is done on the string value, so renaming a constant
        /// changes nothing, but editing a value changes which codes match.
        /// </summary>
        public const string TooManyCamerasRequested = "ToManyCamerasRequested";
        public const string TooManyHardwareDevicesRequested = "ToManyHardwareDevicesRequested";
        public const string TooManyInterconnectedCamerasRequested = "ToManyInterconnectedCamerasRequested";
        public const string TooManyRecordersRequested = "ToManyRecordersRequested";
        public const string FeatureNotRegistered = "FeatureNotRegistered";
        public const string FeatureAlreadyInUse = "FeatureAlreadyInUse";
        public const string DlkRemovalExceeded = "DlkRemovalExceeded";
        public const string ActivationLimitExceeded = "ActivationLimitExceeded";
    }
}
