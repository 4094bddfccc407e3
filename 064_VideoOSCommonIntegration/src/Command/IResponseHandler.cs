/*
 * Receives one response together with the command it answers.
 */
namespace VideoOS.Common.Integration.Command
{

    public interface IResponseHandler
    {
        void HandleResponse(CommandBase command, ResponseBase response);
    }
}
