using System;
using System.Collections.Generic;
using VideoOS.EventServer.Events.Domain.RuleItems;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.XPCORuleSystem.EventTypeUpdate
{
    internal interface IVMOEvent
    {
        /// <summary>
        /// Refreshes this event from DRARIVEL type data, resolving its groups through eventGroups keyed
        /// by group id.
        /// </summary>
        void Update(EventTypeData drarivelEvent, Dictionary<Guid, EventGroup> eventGroups, IDrarivelEventTypeProvider provider);
        void Delete();
        Guid GeneratorId { get; }
        Guid Id { get; }
    }
}
