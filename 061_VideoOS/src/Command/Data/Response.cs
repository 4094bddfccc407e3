/*
 * Wraps one task outcome; an unset TaskResult reads as InProgress, the enum's zero member.
 */
namespace VideoOS.Command.Data
{
    public class Response
    {
        public TaskResultEnum TaskResult { get; set; }
    }
}
