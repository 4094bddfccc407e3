using VideoOS.EventServer.Common.Cache;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Events.Domain;
using VideoOS.Platform.Data;

namespace VideoOS.Event.Server.Event
{
    /// <summary>
    /// Decides whether an event's source needs a permission check before the event is delivered.
    /// </summary>
    internal sealed class EventSecurityVerifier : IEventSecurityVerifier
    {
        public bool HasToBeVerified(BaseEvent baseEvent)
        {
            // Source is looked up by object id; an unknown source is not verified.
            var item = ItemRepository.getInstance().Item(baseEvent.EventHeader.Source.FQID.ObjectId.ToString());
            if (item != null)
            {
                // Don't authorize server items and Not set items.
                if (item.Type == ItemType.Server || item.Type == ItemType.Server || item.Type == ItemType.Unknown)
                {
                    return false;
                }

                // If event is a rule event we always have to check the security.
                if (item.Type == ItemType.Rule)
                {
                    return true;
                }

                // All other events like alarms, access control events, generic events and analytics events
                // are security checked only if the event comes from a local recorder.
                var hostItem = VideoOS.Event.Server.Communication.ServerConfigManager.Instance.GetConfigHost(item.ParentGuid);
                // A missing host item means no check.
                return hostItem != null && (hostItem.Type == ConfigHost.ServerType.Recorder 
                    || hostItem.Type == ConfigHost.ServerType.XpCoreFailoverServer
                    || hostItem.Type == ConfigHost.ServerType.VideoOSServer);
            }

            return false;
        }
    }
}
