/*
 * Holds a text message with an ErrorType that tags it as Running, RunningError or Stopped.
 */
using VideoOS.SCH.Clients.SmartClient;
namespace VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ServiceChannelWallClient
{
    public class ServiceChannelErrorRecievedMessage
    {
        public enum ErrorType
        {
            /// <summary>
            /// Running is pinned to 0, so a default ErrorType value means Running.
            /// </summary>
            Running = 0,
            RunningError,
            Stopped
        }

        public ServiceChannelErrorRecievedMessage(string message, ErrorType type)
        {
            Message = message;
            TypeOfError = type;
        }
        public string Message { get; }
        public ErrorType TypeOfError { get; }
    }
}
