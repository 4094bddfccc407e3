/*
 * Three priority levels, and default(ClientMessagePriority) is Low, value 0.
 */
namespace VideoOS.RemoteClient.Application.Controllers
{
    public enum ClientMessagePriority
    {
        Low,
        Normal,
        High
    }
}
