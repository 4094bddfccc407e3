/*
 * Forwards an incoming event as a TriggerCommand message to every configured target FQID, passing
 * along a source FQID and the cameras the event refers to. Cameras come from an analytics event's
 * references or an access control event's related surveillance items; other event kinds contribute
 * none. A null event sends nothing.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;

namespace VideoOS.Event.Server.Event
{
    public class SystemEventAction : EventRuleActionBase
    {
        IEnumerable<FQID> _triggerEvents;

        public SystemEventAction(IEnumerable<FQID> triggerEvents)
        {
            _triggerEvents = triggerEvents;
        }

        public override ICollection<string> Execute(BaseEvent data)
        {
            if (data != null)
            {
                var triggerCommandSources = new List<FQID>();
                var analyticsEvent = data as AnalyticsEvent;
                if (analyticsEvent != null)
                {
                    if (analyticsEvent.ReferenceList != null)
                    {
                        foreach (var reference in analyticsEvent.ReferenceList)
                        {
                            if (reference.FQID != null && reference.FQID.Kind == Kind.Camera)
                                triggerCommandSources.Add(reference.FQID);
                        }
                    }
                }
                else
                {
                    var accessControlEvent = data as AccessControlEvent;
                    if (accessControlEvent != null)
                    {
                        if (accessControlEvent.RelatedSurveillanceItems != null)
                        {
                            foreach (var relatedOutput in accessControlEvent.RelatedSurveillanceItems)
                            {
                                // The explicit cast throws if an item is not convertible to FQID.
                                var fqid = (FQID)relatedOutput;
                                if(fqid.Kind == Kind.Camera)
                                    triggerCommandSources.Add(fqid);
                            }
                        }
                    }
                }

                FQID source = null;
                // The header's own source wins if it is a camera; otherwise the first collected
                // camera is used, e.g. a door source with cameras [C1, C2] gives C1. With no
                // header source FQID, source stays null even if cameras were found.
                if(data.EventHeader != null && data.EventHeader.Source != null && data.EventHeader.Source.FQID != null)
                {
                    if(data.EventHeader.Source.FQID.Kind == Kind.Camera)
                        source = data.EventHeader.Source.FQID;
                    else if(triggerCommandSources.Count > 0)
                        source = triggerCommandSources.First();
                }

                foreach (var fqid in _triggerEvents)
                {
                    // One message is sent per target, each carrying the same source and camera
                    // list.
                    EnvironmentManager.Instance.SendMessage(new Message(MessageId.Control.TriggerCommand, source, triggerCommandSources), fqid);
                }
            }
            return null;
        }
    }
}
