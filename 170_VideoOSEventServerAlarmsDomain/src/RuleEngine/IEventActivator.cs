/*
 * Declares activating an event, by Guid, on one device or on a list of devices.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.Alarms.Domain.RuleEngine
{
    public interface IEventActivator
    {
        void ActivateEvent(Guid eventId, Guid deviceId);
        void ActivateEvent(Guid eventId, List<Guid> deviceIds);
    }
}
