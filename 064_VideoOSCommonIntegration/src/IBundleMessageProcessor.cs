namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Generic implementation to limit processing frequency and the number of processed messages pr. time unit.
    /// Creation of dedicated processing tread for 'T'
    /// </summary>
    /// <typeparam name="T">Message type</typeparam>
    public interface IBundleMessageProcessor<T>
    {
        /// <summary>
        /// Max number of messages to process pr call to ProcessMessages. Defaults to 100
        /// </summary>
        int MaxMessagesPerCall { get; set; }
        /// <summary>
        /// Sleep time to ease the CPU load. Defaults to 200 ms.
        /// </summary>
        int MillisecondsBetweenCalls { get; set; }
        /// <summary>
        /// Locally stops all processing (but may still be receiving messages)
        /// </summary>
        /// <param name="enable"></param>
        void EnableProcessing(bool enable);
        /// <summary>
        /// Adds message to queue to be processed ordinarely
        /// </summary>
        /// <param name="message"></param>
        void QueueMessage(T message);
        /// <summary>
        /// Adds a bundle of messages to queue to be processed ordinarely
        /// </summary>
        /// <param name="messages"></param>
        void QueueMessages(T[] messages);
        /// <summary>
        /// Starts the processing thread, if not already running
        /// </summary>
        /// <param name="enable"></param>
        void Start(bool enable);
        /// <summary>
        /// Takes down the processing thread, if not already stopped.
        /// Nothing further will be done
        /// </summary>
        void Stop();
    }
}
