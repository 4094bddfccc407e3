/*
 * Error result for driver commands. TaskResult is always Error, and ErrorReason separates a
 * timeout, an error reported by the device and an undefined failure.
 */
namespace VideoOS.GatewayService.Command.Data
{
    public enum DriverCommandErrorReason
    {
        Undefined,
        CommandError,
        Timeout
    }

    public class DriverCommandErrorResponse : Response
    {
        public string ErrorText { get; } = string.Empty;

        public DriverCommandErrorResponse(string errorText, DriverCommandErrorReason errorReason)
        {
            TaskResult = TaskResultEnum.Error;
            ErrorText = errorText;
            ErrorReason = errorReason;
        }

        public DriverCommandErrorReason ErrorReason { get; }
    }
}
