namespace VideoOS.Common.Integration
{
    /// <summary>
    /// A component that processes messages.
    /// </summary>
    /// <typeparam name="T">The message type.</typeparam>
    public interface ISimpleMessageProcessor<T>
    {
        /// <summary>
        /// Enables the message processing.
        /// </summary>
        /// <param name="enable"><c>True</c> to enable message processing.</param>
        void EnableProcessing(bool enable);

        /// <summary>
        /// Queues the given message to be processed.
        /// </summary>
        /// <param name="message">The message.</param>
        void QueueMessage(T message);

        /// <summary>
        /// Queues the given messages to be processed.
        /// </summary>
        /// <param name="messages">The messages.</param>
        void QueueMessages(T[] messages);

        /// <summary>
        /// Starts this instance.
        /// </summary>
        /// <param name="enable">Whether to allow processing right away.</param>
        void Start(bool enable);

        /// <summary>
        /// Stops the message processing.
        /// </summary>
        void Stop();
    }
}
