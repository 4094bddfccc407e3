/*
 * Outcome codes for applying a certificate. The seven distinct values fit in one decimal digit of
 * RegistrationResult's numeric form, and only Success grades as success.
 */
namespace VideoOS.ServerConfigurator.Interfaces
{
    public enum ApplyStatus
    {
        Success,
        UnspecifiedError,
        CouldNotStopServer,
        CouldNotStartServer,
        NoAccess,
        CertificateMissingKey,
        MultipleCertificates,
        // Other names of the values above.
        CertificateApplied = Success,
        UnexpectedError = UnspecifiedError,
        CouldNotStopService = CouldNotStopServer,
        CouldNotStartService = CouldNotStartServer
    }
}
