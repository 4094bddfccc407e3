/*
 * Callback shape that pairs a response with its command, the same parameters
 * IResponseHandler.HandleResponse takes.
 */
namespace VideoOS.Common.Integration.Command
{
    public delegate void ResponseDelegate(CommandBase command, ResponseBase response);
}
