/*
 * Actions on an output; each one except GetState maps to a control message.
 */
namespace VideoOS.GatewayService.Command.Data
{
    public enum OutputTaskType
    {
        Trigger,
        Activate,
        Deactivate,
        GetState
    }
}
