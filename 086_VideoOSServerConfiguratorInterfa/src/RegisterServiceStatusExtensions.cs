/*
 * Grades a RegisterServiceStatus for RegistrationResult. Aliases share the value they name, so
 * ForbiddenOrAccessDenied grades like InsufficientCredentials.
 */
namespace VideoOS.ServerConfigurator.Interfaces
{
    public static class RegisterServiceStatusExtensions
    {
        public static RegistrationResultType ResultType(this RegisterServiceStatus registerServiceStatus)
        {
            switch (registerServiceStatus)
            {
                case RegisterServiceStatus.Success:
                    return RegistrationResultType.Success;
                // This is the single status of this enum graded as a warning.
                case RegisterServiceStatus.ServiceRegistrationNotFound:
                    return RegistrationResultType.Warning;
                // Covers every other named value and any unnamed integer cast to this enum.
                default:
                    return RegistrationResultType.Error;
            }
        }
    }
}
