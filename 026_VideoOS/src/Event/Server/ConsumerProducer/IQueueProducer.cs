using System;

namespace VideoOS.Event.Server.ConsumerProducer
{
    /// <summary>
    /// Producer adding work items to a queue.
    /// </summary>
    public interface IQueueProducer
    {
        /// <summary>
        /// Add a work item to the queue.
        /// </summary>
        /// <param name="itemToAdd">The work item</param>
        void AddToQueue(Action itemToAdd);
    }
}
