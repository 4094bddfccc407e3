namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Defines a component that is responsible for persisting messages.
    /// </summary>
    public interface IMessagePersister<T>
    {
        /// <summary>
        /// Opens this instance for use.
        /// </summary>
        void Open();

        /// <summary>
        /// Closes this persistance to new data.
        /// </summary>
        void Close();

        /// <summary>
        /// Persists the messages.
        /// </summary>
        /// <param name="messages">The messages to be persisted.</param>
        void PersistMessages(T[] messages);

        /// <summary>
        /// Gets a reading list of the most recent messages that this persister has a record of.
        /// </summary>
        /// <param name="maxCount">The maximum number of records to be read.</param>
        /// <returns>An array of reading list messages, or an empty array if no messages have been persisted.</returns>
        T[] GetRecentMessages(int maxCount);

        /// <summary>
        /// Indicates whether this instance has any messages.
        /// </summary>
        bool HasMessages { get; }
    }
}
