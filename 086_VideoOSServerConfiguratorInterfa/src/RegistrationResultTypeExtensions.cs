/*
 * SuccessOrWarning returns true for Success (and its alias OK) and for Warning. It returns false
 * for Error and for any other integer cast to the enum.
 */
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.ServerConfigurator.Interfaces
{
    public static class RegistrationResultTypeExtensions
    {
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "SuccessOr", Justification = "Bug in CA")]
        public static bool SuccessOrWarning(this RegistrationResultType registrationResultType)
        {
            switch (registrationResultType)
            {
                case RegistrationResultType.Success:
                    return true;
                case RegistrationResultType.Warning:
                    return true;
                default:
                    return false;
            }
        }
    }
}
