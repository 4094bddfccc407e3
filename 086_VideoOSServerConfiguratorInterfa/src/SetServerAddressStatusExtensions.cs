/*
 * Grades a SetServerAddressStatus for RegistrationResult. Success, and its alias OK, map to
 * Success, and every other value maps to Error.
 */
namespace VideoOS.ServerConfigurator.Interfaces
{
    public static class SetServerAddressStatusExtensions
    {
        public static RegistrationResultType ResultType(this SetServerAddressStatus setServerAddressStatus)
        {
            return setServerAddressStatus == SetServerAddressStatus.Success
                ? RegistrationResultType.Success
                : RegistrationResultType.Error;
        }
    }
}
