/*
 * Converts a platform AccessControlEvent into the AccessControlData DTO. Most identifiers are
 * copied field by field, while related surveillance item FQIDs are turned into REST resource paths
 * through the supplied converter.
 */
using System.Linq;
using VideoOS.EventServer.Common.Domain.RestResources;
using VideoOS.Platform.Data;
using VideoOS.Platform.EventsData;

namespace VideoOS.Event.Server.Event.EventDataProviders
{
    internal static class MapperEventAccessControlDataProvider
    {
        public static AccessControlData GetEventData(AccessControlEvent accessControlEvent, IRestResourceConverter converter)
        {
            return
                new AccessControlData()
                {
                    System = accessControlEvent.AccessControlSystemId,
                    Id = accessControlEvent.AccessControlSystemEventId,
                    EventType = accessControlEvent.AccessControlEventTypeId,
                    Source = accessControlEvent.AccessControlEventSourceId,
                    SourceType = accessControlEvent.AccessControlEventSourceTypeId,
                    CredentialHolders = accessControlEvent.RelatedAccessControlCredentialHolderIds,
                    Elements = accessControlEvent.RelatedAccessControlElementIds,
                    Categories = accessControlEvent.EventCategories,
                    SurveillanceItems = accessControlEvent.RelatedSurveillanceItems?.Select(fqid => converter.GetRestResourcePath(fqid)).ToArray(),
                    Reason = accessControlEvent.Reason,
                    Properties = accessControlEvent.Properties?.ToDictionary(property => property.Key, property => property.Value)
                };
        }
    }
}
