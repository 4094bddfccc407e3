using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Events;
using VideoOS.EventServer.Events.RestApi.Client;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Server
{
    /// <summary>
    /// Events can be given either as a single REST post body or as an array of trigger events.
    /// </summary>
    public interface IEventConsumer
    {
        /// <summary>
        /// Send event status for any events fired that need processing by the Event Consumer.
        /// </summary>
        /// <param name="body">event body denoting the event needing processing</param>
        void SentEventToConsumer(PostEventBody body);
        /// <summary>
        /// Send event status for any events fired that need processing by the Event Consumer.
        /// </summary>
        /// <param name="eventStatus">array of status objects denoting events needing processing</param>
        void SentEventToConsumer(TriggerEvent[] eventStatus);
    }
}
