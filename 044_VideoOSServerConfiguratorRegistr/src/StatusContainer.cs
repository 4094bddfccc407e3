/*
 * Holds a single status code in a serializable object. The private constructor means instances
 * come only from the two factories, and ErrorStatus accepts any code, Success included.
 */
using VideoOS.ServerConfigurator.CertificateRegistration;

namespace VideoOS.ServerConfigurator.RegistrationContainer
{
    [System.Serializable]
    public class StatusContainer
    {
        public StatusCode StatusCode { get; }

        private StatusContainer(StatusCode statusCode)
        {
            StatusCode = statusCode;
        }

        public static StatusContainer SuccessStatus()
        {
            return new StatusContainer(StatusCode.Success);
        }

        public static StatusContainer ErrorStatus(StatusCode statusCode)
        {
            return new StatusContainer(statusCode);
        }
    }
}
