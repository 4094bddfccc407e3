/*
 * Exposes a map from event id to message id string.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.Events.Domain.Configuration.EventTypes
{
    public interface IAnalyticsEventMessageIdProvider
    {
        IDictionary<Guid, string> MessageIdFromEventId { get; }
    }
}
