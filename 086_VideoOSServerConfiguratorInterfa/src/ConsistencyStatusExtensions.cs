/*
 * Grades a ConsistencyStatus for RegistrationResult. Only Success maps to Success. The explicit
 * mismatch case and the default give the same Error, so ServerCertificateIsNotTrusted and its
 * alias are errors too.
 */
namespace VideoOS.ServerConfigurator.Interfaces
{
    public static class ConsistencyStatusExtensions
    {
        public static RegistrationResultType ResultType(this ConsistencyStatus registerServiceStatus)
        {
            switch (registerServiceStatus)
            {
                case ConsistencyStatus.Success:
                    return RegistrationResultType.Success;
                case ConsistencyStatus.ClientEndpointSecuritySchemeDoesNotMatchServerEndpoint:
                    return RegistrationResultType.Error;
                default:
                    return RegistrationResultType.Error;
            }
        }
    }
}
