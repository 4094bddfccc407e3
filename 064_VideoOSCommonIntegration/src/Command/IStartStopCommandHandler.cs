/*
 * A command handler with a start call and a stop call.
 */
namespace VideoOS.Common.Integration.Command
{

    public interface IStartStopCommandHandler
    {
        void Start();
        void Stop();
    }
}
