namespace VideoOS.Event.Server.ConsumerProducer
{
    /// <summary>
    /// Consumer of a work queue.
    /// </summary>
    public interface IQueueConsumer
    {
        /// <summary>
        /// Start consuming the queue.
        /// </summary>
        void Start();
        /// <summary>
        /// Stop consuming the queue.
        /// </summary>
        void Stop();
    }
}
