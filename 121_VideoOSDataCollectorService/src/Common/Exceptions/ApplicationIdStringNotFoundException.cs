/*
 * Exception for a missing application identification string. The parameterless form supplies a
 * registry-specific default message; the other forms pass the message and inner exception to
 * InvalidOperationException.
 */
namespace VideoOS.DataCollector.Service.Common.Exceptions
{
    public class ApplicationIdStringNotFoundException : InvalidOperationException
    {
        public ApplicationIdStringNotFoundException()
            : base("Application identification string was not found in registry.")
        {

        }
        public ApplicationIdStringNotFoundException(string message)
            : base(message)
        {

        }
        public ApplicationIdStringNotFoundException(string message, Exception exception)
            : base(message, exception)
        {

        }
    }
}
