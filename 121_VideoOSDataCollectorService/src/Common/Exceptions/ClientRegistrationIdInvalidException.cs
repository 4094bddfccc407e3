/*
 * Exception for a client registration id in an invalid format. The parameterless form supplies a
 * default message; the others forward the message and inner exception to
 * InvalidOperationException.
 */
namespace VideoOS.DataCollector.Service.Common.Exceptions
{

    public class ClientRegistrationIdInvalidException : InvalidOperationException
    {
        public ClientRegistrationIdInvalidException()
            : base("Client registration id is not in a valid format")
        {

        }
        public ClientRegistrationIdInvalidException(string message)
            : base(message)
        {

        }
        public ClientRegistrationIdInvalidException(string message, Exception exception)
            : base(message, exception)
        {

        }
    }
}
