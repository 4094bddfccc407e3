/*
 * Holds an event type's identifier and an optional state group identifier.
 */
using System;

namespace VideoOS.EventServer.Events.Domain.Entity
{
    public class EventType
    {
        public Guid Id { get; set; }
        public Guid? StateGroupId { get; set; }
    }
}
