/*
 * Converts a triggering event string to a message id Guid.
 */
using System;

namespace VideoOS.EventServer.Events.Domain.Utils
{
    public interface IEventMessageConverter
    {
        Guid ConvertToMessageId(string triggeringEvent);
    }
}
