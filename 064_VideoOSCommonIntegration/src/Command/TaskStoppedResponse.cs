/*
 * Task response that carries no data beyond the base Async flag.
 */
namespace VideoOS.Common.Integration.Command
{
    public class TaskStoppedResponse : TaskResponseBase
    {
        public TaskStoppedResponse()
        {
        }
    }
}
