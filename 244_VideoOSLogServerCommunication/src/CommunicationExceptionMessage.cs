/*
 * Names the kinds of failure that communication with the log server can end in, from transport,
 * fault and timeout errors to registration, validation and response problems.
 */
using VideoOS.Log;

namespace VideoOS.LogServer.Communication
{
    public enum CommunicationExceptionMessage
    {
        CommunicationError,
        FaultError,
        TimeoutError,
        InvalidLogServerAddress,
        LogServerNotRegistered,
        FailedToObtainRegisteredServices,
        UserValidationError,
        MethodNotSupported,
        InvalidResponse,
        UnknownSessionError,
        QueryTimeoutError,
        UnknownError
    }
}
