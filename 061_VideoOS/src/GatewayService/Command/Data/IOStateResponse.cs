/*
 * Carries an output's state as text alongside the shared task result.
 */
namespace VideoOS.GatewayService.Command.Data
{
    public class IOStateResponse :Response
    {
        public string IOState { get; set; } = new string("");

    }
}
