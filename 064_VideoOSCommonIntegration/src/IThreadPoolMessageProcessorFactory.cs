namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Used for creating thread based message processors.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IThreadPoolMessageProcessorFactory<T>
    {
        /// <summary>
        /// Creates a thread based message processor.
        /// </summary>
        /// <param name="processDelegate">The callback.</param>
        /// <param name="eventTraceObj">The event trace object</param>
        /// <returns>New thread message processor.</returns>
        IThreadPoolMessageProcessor<T> Create(ThreadPoolMessageProcessor<T>.ProcessDelegate processDelegate, IEventTrace eventTraceObj);
    }
}
