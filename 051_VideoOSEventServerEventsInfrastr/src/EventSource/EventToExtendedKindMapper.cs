/*
 * Turns an event's source FQID into a kind Guid, splitting the generic Server kind into the
 * extended management or recording server kinds by server type.
 */
using System;
using VideoOS.EventServer.Events.Domain.Entity;

namespace VideoOS.EventServer.Events.Infrastructure.EventSource
{
    public class EventToExtendedKindMapper : IEventToExtendedKindMapper
    {
        public Guid EventToExtendedKind(Event eventWithSource)
        {
            var fqid = eventWithSource.EventSource;
            if (null == fqid)
            {
                // An event without a source maps to Guid.Empty.
                return Guid.Empty;
            }
            
            if (fqid.Kind == VideoOS.Platform.Kind.Server)
            {
                // "XPCO" and "XPCORS" select the extended kinds, and any other server type keeps
                // the plain Server kind.
                switch (fqid?.ServerId?.ServerType)
                {
                    case "XPCO":
                        return ExtendedKind.ManagementServer;
                    case "XPCORS":
                        return ExtendedKind.RecordingServer;
                    default:
                        return VideoOS.Platform.Kind.Server;
                }
            }
            return fqid.Kind;
        }
    }
}
