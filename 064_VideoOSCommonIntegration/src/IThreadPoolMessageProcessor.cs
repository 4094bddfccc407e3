namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Manages a queue of messages and rotate processing of messages 
    /// between a thread pool of worker threads.
    /// </summary>
    /// <typeparam name="T">Message type.</typeparam>
    public interface IThreadPoolMessageProcessor<T>
    {
        /// <summary>
        /// Set (or retrieves) the number of messages 
        /// which may be processing at any given time.
        /// </summary>
        int MaxProcessingMessages { get; set; }

        /// <summary>
        /// Enable or disable processing of messages.
        /// </summary>
        void EnableProcessing(bool enable);

        /// <summary>
        /// Queue a message for processing.
        /// </summary>
        void QueueMessage(T message);

        /// <summary>
        /// Queue a list of messages for processing.
        /// </summary>
        void QueueMessages(T[] messages);

        /// <summary>
        /// Gets the number of messages waiting for processing.
        /// </summary>
        int PendingItemsCount { get; }

        /// <summary>
        /// Gets the current amount of items in processing.
        /// </summary>
        int ProcessingItemsCount { get; }
        
        /// <summary>
        /// Start the thread.
        /// </summary>
        /// <param name="enable">Specifies whether to start processing new messages right away.</param>
        void Start(bool enable);

        /// <summary>
        /// Stop the thread.
        /// </summary>
        void Stop();
    }
}
