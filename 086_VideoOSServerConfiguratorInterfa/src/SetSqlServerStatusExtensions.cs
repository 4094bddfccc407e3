/*
 * Grades a SetSqlServerStatus for RegistrationResult. Success maps to Success, and every other
 * value, including unnamed integers, maps to Error.
 */
namespace VideoOS.ServerConfigurator.Interfaces
{
    public static class SetSqlServerStatusExtensions
    {
        public static RegistrationResultType ResultType(this SetSqlServerStatus setSqlServerStatus)
        {
            return setSqlServerStatus == SetSqlServerStatus.Success
                ? RegistrationResultType.Success
                : RegistrationResultType.Error;
        }
    }
}
