/*
 * Enqueues an action and pulses the shared event, so blocked consumer workers and the monitor wake
 * up and see the new work.
 */
using System;

namespace VideoOS.Event.Server.ConsumerProducer
{
    public interface IQueueProducer
    {
        void AddToQueue(Action itemToAdd);
    }

    public class QueueProducer : QueueManager<Action>, IQueueProducer
    {
        public void AddToQueue(Action itemToAdd)
        {
            OnHold.Set();
            Queue.Enqueue(itemToAdd);
            OnHold.Reset();
        }
    }
}
