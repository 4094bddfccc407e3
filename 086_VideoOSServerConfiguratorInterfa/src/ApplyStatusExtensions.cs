/*
 * Grades an ApplyStatus for RegistrationResult. Success, and its alias CertificateApplied, map to
 * Success, and every other value maps to Error.
 */
namespace VideoOS.ServerConfigurator.Interfaces
{
    public static class ApplyStatusExtensions
    {
        public static RegistrationResultType ResultType(this ApplyStatus applyStatus)
        {
            return applyStatus == ApplyStatus.Success ? RegistrationResultType.Success : RegistrationResultType.Error;
        }
    }
}
