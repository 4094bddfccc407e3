/*
 * Supplies a message string through GetMessage.
 */
namespace VideoOS.CUDAPlugin.MessageHandlers
{
    public interface ISourceMessageReceiver
    {
        string GetMessage();
    }
}
