/*
 * Holds fixed English messages for licence activation failures as public const strings. Consts are
 * copied into calling assemblies when they are compiled, so a changed text reaches callers only
 * after they are rebuilt.
 */
namespace VideoOS.Common.Interfaces.Licensing
{
    /// <summary>
    /// Several names match constants in ErrorCodes, but nothing in this class links a code to its
    /// message; callers must do that pairing themselves.
    /// </summary>
    public static class ErrorDescriptions
    {
        public const string AccessDenied = "Access denied.";
        public const string MismatchOnSid = "The license has been activated on multiple systems.";
        public const string SlcRegisteredOnOtherLogOn = "The specified user is not allowed to activate this system.";
        public const string SlcNotFound = "The SLC was not registered.";
        public const string UserNameAndPasswordNotFound = "The specified user name or password was not correct.";
        public const string LicenseNotAllowed = "The requested license could not be granted.";
        public const string LimitExceeded = "Too much hardware has been replaced.";
        public const string FeatureAlreadyInUse = "The SLC for an installed product was already registered on another system.";
        public const string FeatureNotRegistered = "The SLC for an installed product was not registered.";
        public const string TooManyRecordersRequested = "Too many recording server licenses requested.";
        /// <summary>
        /// The {0} is a composite-format placeholder, so this text needs string.Format with one
        /// argument; used unformatted, the braces show up literally in the message.
        /// </summary>
        public const string TooManyInterconnectedCameras = "Too many licenses for {0} camera feeds requested.";
        public const string TooManyHardwareDevices = "Too many licenses for hardware requested.";
        public const string TooManyCamerasRequested = "Too many licenses for camera feeds requested.";
        public const string InternalServerError = "Internal server error.";
        public const string RequestFormatInvalid = "The format of the activation request was invalid.";
        public const string GenericError = "Could not obtain a new license.";
        /// <summary>
        /// Is returned when user tries to upgrade RC license but they are not yet CDS validated (last try)
        /// </summary>
        public const string CustomerIsNotCdsValidated = "Cannot activate your licenses. You need to register your SLC first.";
    }
}
