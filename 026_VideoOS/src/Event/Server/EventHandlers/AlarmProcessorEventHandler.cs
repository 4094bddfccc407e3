/*
 * Forwards every event in a processed batch to the alarm processor. The events are handled one at
 * a time, synchronously, in batch order.
 */
using System;
using VideoOS.EventServer.Alarms.Domain;
using VideoOS.EventServer.Events.Domain.Processor;

namespace VideoOS.Event.Server.EventHandlers
{
    internal class AlarmProcessorEventHandler
    {
        private readonly IAlarmProcessor _alarmProcessor;

        public AlarmProcessorEventHandler(IAlarmProcessor alarmProcessor)
        {
            _alarmProcessor = alarmProcessor ?? throw new ArgumentNullException(nameof(alarmProcessor));
        }

        internal void Handle(object sender, EventProcessedEventArgs args)
        {
            foreach (var receivedEvent in args.Events)
            {
                // The loop has no try/catch, so an exception from Process stops the remaining
                // events in this batch.
                _alarmProcessor.Process(receivedEvent);
            }
        }
    }
}
