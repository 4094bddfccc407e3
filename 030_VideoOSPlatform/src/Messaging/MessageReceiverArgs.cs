using System.Threading.Tasks;

namespace VideoOS.Platform.Messaging
{
    /// <summary>
    /// Interface for the MessageReceiverArgs
    /// </summary>
    public interface IMessageReceiverArgs
    {
        /// <summary>
        /// message topic
        /// </summary>
        string Topic { get; }

        /// <summary>
        /// message payload
        /// </summary>
        object Data { get; }
    }

    /// <summary>
    /// Delegate for receiving messages asynchronously.
    /// </summary>
    /// <param name="message">The received message.</param>
    public delegate Task MessageReceiverAsync(IMessageReceiverArgs message);
}
