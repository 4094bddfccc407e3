/*
 * Converts between the plugin-side Status and the serializable StatusContainer by copying only the
 * status code, and maps a null input to StatusCode.OtherError.
 */
using VideoOS.ServerConfigurator.CertificateRegistration;

namespace VideoOS.ServerConfigurator.RegistrationContainer
{
    public static class StatusCodeExtensions
    {
        public static Status FromContainerStatus(this StatusContainer status)
        {
            return Status.ErrorStatus(status?.StatusCode ?? StatusCode.OtherError);
        }

        public static StatusContainer ToContainerStatus(this Status status)
        {
            // StatusContainer.ErrorStatus stores any code as given, so a Success code stays
            // Success.
            return StatusContainer.ErrorStatus(status?.StatusCode ?? StatusCode.OtherError);
        }
    }
}
