/*
 * Receives the results of a command sent with a callback: each response, a timeout, and a check on
 * whether a given response is the last one expected.
 */
using VideoOS.Common.Integration.Command;

namespace VideoOS.Server
{
    interface IMessageManagerCallback
    {
        void HandleTimeout(CommandBase command);
        void HandleResponse(CommandBase command, ResponseBase response);
        bool IsLastExpectedResponse(CommandBase command, ResponseBase response);
    }
}
