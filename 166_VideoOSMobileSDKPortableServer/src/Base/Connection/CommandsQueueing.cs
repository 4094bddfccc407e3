/*
 * Lists the queueing modes a connection can use when sending commands.
 */
namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
    public enum CommandsQueueing
    {
        SendDirect,
        SingleThread,
        PerCommandTask
    }
}
