/*
 * Forwards IEventMessageConverter calls to the static EventMessageConverter lookup, so the table
 * can be passed around as an interface instance.
 */
using System;
using VideoOS.EventServer.Events.Domain.Utils;

namespace VideoOS.EventServer.Events.Domain
{
    public class EventMessageConverterWrapper : IEventMessageConverter
    {
        public Guid ConvertToMessageId(string triggeringEvent)
        {
            return EventMessageConverter.ConvertToMessageId(triggeringEvent);
        }
    }
}
