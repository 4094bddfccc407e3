/*
 * For each event whose type is SmartWallChanged, builds VideoWallIndicationData from the JObject
 * payload and posts it as "Control.VideoWallIndication". Each event is handled inside its own try,
 * so an exception from parsing, the action mapping or posting is logged with its message, and the
 * loop continues with the next event. The payload's lowercase action becomes an uppercase word,
 * and its related item becomes an FQID on the master site.
 */
extern alias Integration;
using System.Linq;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;
using VideoOS.EventServer.Events.Domain.Entity;
using Integration::VideoOS.Common.Integration.Definition.Event;
using VideoOS.Platform;
using VideoOS.Platform.EventsData;
using VideoOS.Platform.Messaging;

namespace VideoOS.Event.Server.EventHandlers
{
    class SmartWallChangedEventHandler
    {
        private readonly ILogger _logger;


        public SmartWallChangedEventHandler(ILogger logger)
        {
            _logger = logger;
        }

        internal void Handle(object a, System.Collections.Generic.IEnumerable<EventServer.Events.Domain.Entity.Event> events)
        {
            foreach (var e in events)
            {
                // The double negation selects exactly the SmartWallChanged events.
                if (!(e.EventType.Id != BuiltInEventTypes.EventIDs.SmartWallChanged))
                {
                    try
                    {
                        var smartWallChangedMassageData = GetEventMessagesData(e);

                        // When GetEventMessagesData returns null, the message is still posted,
                        // carrying null data.
                        EnvironmentManager.Instance.PostMessage(new Message("Control.VideoWallIndication", smartWallChangedMassageData));
                    }
                    catch (System.Exception exc)
                    {
                        _logger.LogError("Message count not be posted: {ExceptionMessage}", exc.Message);
                    }
                }
            }
        }

        private static VideoWallIndicationData GetEventMessagesData(EventServer.Events.Domain.Entity.Event smartWallChangedEvent)
        {
            if (!(smartWallChangedEvent.Data is JObject))
            {
                return null;
            }

            var data = (smartWallChangedEvent.Data as JObject).ToObject<SmartWallEventChangedData>();

            if (data == null)
            {
                return null;
            }

            // The action is mapped before the FQID is built, so an unknown action throws
            // NotImplementedException here and the event ends in Handle's catch.
            string action = GetAction(data.Action);
            FQID fqid = GetFqid(data.RelatedItem);

            // A missing RelatedItem or ViewItemInformation also throws, with the same result.
            return new VideoWallIndicationData(action, fqid, data.RelatedItem.ViewItemInformation.ToArray());
        }

        private static FQID GetFqid(SmartWallChangedEventDataRelatedItem relatedItem)
        {
            return new FQID(EnvironmentManager.Instance.MasterSite.ServerId, relatedItem.ParentId, relatedItem.Id,
                relatedItem.FolderType, relatedItem.Kind);
        }

        private static string GetAction(string eventAction)
        {
            switch (eventAction)
            {
                case "created":
                    return "ADDED";
                case "updated":
                    return "UPDATED";
                case "deleted":
                    return "DELETED";
                default:
                    throw new System.NotImplementedException();
            }
        }
    }
}
