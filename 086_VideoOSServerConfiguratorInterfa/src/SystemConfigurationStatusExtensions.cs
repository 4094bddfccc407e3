/*
 * Grades a SystemConfigurationStatus for RegistrationResult. Aliases share the value they name, so
 * Forbidden grades as an error like InsufficientCredentials.
 */
namespace VideoOS.ServerConfigurator.Interfaces
{
    public static class SystemConfigurationStatusExtensions
    {
        public static RegistrationResultType ResultType(this SystemConfigurationStatus setServerAddressStatus)
        {
            // Every outcome other than Success and Warning is an error.
            if (setServerAddressStatus == SystemConfigurationStatus.Warning) return RegistrationResultType.Warning;
            return setServerAddressStatus == SystemConfigurationStatus.Success
                ? RegistrationResultType.Success
                : RegistrationResultType.Error;
        }
    }
}
