/*
 * Base result for all commands. TaskResult defaults to InProgress, its zero value, until it is
 * set.
 */
namespace VideoOS.GatewayService.Command.Data
{
    public enum TaskResultEnum
    {
        InProgress = 0,
        Idle = 1,
        Error = 2,
        Success = 3
    }

    public class Response
    {
        public TaskResultEnum TaskResult { get; set; }
    }
}
