/*
 * Outcomes of registering a service. The twelve distinct values take two digits in
 * RegistrationResult's numeric form. ServiceRegistrationNotFound grades as a warning, and every
 * value except Success and that one grades as an error.
 */
namespace VideoOS.ServerConfigurator.Interfaces
{
    public enum RegisterServiceStatus
    {
        Success,
        ManagementServerNotFound,
        UnspecifiedError,
        CouldNotStopServer,
        CouldNotStartServer,
        InsufficientCredentials,
        ServiceRegistrationNotFound,
        Error,
        SecureConnectionError,
        UnSecureConnectionError,
        BinaryNotFoundConnectionError,
        ServicesUnavaliable,
        // Other names of the values above.
        ForbiddenOrAccessDenied = InsufficientCredentials,
        RegistrationServerNotFound = ManagementServerNotFound,
        UnexpectedError = UnspecifiedError,
        CouldNotStopRegistrationService = CouldNotStopServer,
        CouldNotStartRegistrationService = CouldNotStartServer
    }
}
