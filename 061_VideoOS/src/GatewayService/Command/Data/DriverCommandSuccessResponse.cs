/*
 * Success result for driver commands that carries the device's reply text; the parameterless form,
 * used when no reply is awaited, leaves it empty.
 */
namespace VideoOS.GatewayService.Command.Data
{
    public class DriverCommandSuccessResponse : Response
    {
        public DriverCommandSuccessResponse() : this(string.Empty) {}

        public string Response { get; } = string.Empty;

        public DriverCommandSuccessResponse(string response)
        {
            TaskResult = TaskResultEnum.Success;
            Response = response;
        }
    }
}
