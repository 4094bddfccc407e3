/*
 * Carries a service-channel message text together with its ErrorType, both fixed at construction.
 */
namespace VideoOS.RemoteClient.Data.ServiceChannelData
{
    public class ServiceChannelErrorRecievedMessage
    {
        private string _errorMessage;
        public string Message
        {
            get { return _errorMessage; }
        }

        private ErrorType _errorType;
        public ErrorType Type
        {
            get { return _errorType; }
        }

        /// <summary>
        /// Nested in the class, so callers write
        /// ServiceChannelErrorRecievedMessage.ErrorType.Running and so on.
        /// </summary>
        public enum  ErrorType 
        { 
            Running, 
            RunningError,
            Stopped,
        }

        public ServiceChannelErrorRecievedMessage(string message, ErrorType type)
        {
            _errorMessage = message;
            _errorType = type;
        }
    }
 }
