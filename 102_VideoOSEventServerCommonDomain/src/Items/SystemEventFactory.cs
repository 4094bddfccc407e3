/*
 * Builds system events from a source FQID, message and time. The short overload returns a bare
 * BaseEvent. The long one turns references into a ReferenceList and extra metadata into named
 * analytics objects, then builds an AccessControlEvent when the source kind is an access-control
 * kind and an AnalyticsEvent otherwise. Access-control events read their fields back out of those
 * named objects, several of which hold JSON arrays or objects. Every path shares one header
 * builder that normalises the timestamp to UTC.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VideoOS.EventServer.Common.Domain.RestResources;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.Common.Domain.Items
{
    public class SystemEventFactory
    {
        private readonly RestResourceConverter _restResourceConverter;
        /// <summary>
        /// Source kinds that route an event to CreateAccessControlEvent.
        /// </summary>
        private static readonly Guid[] _accessControlKinds = { AccessControlKind.AccessControlServerKind, AccessControlKind.AccessControlUnitKind, AccessControlKind.AccessControlEventSourceKind };

        public SystemEventFactory(RestResourceConverter restResourceConverter)
        {
            _restResourceConverter = restResourceConverter;
        }

        public BaseEvent CreateSystemEvent(FQID sourceFQID, string sourceName, string eventMessage, Guid eventMessageId, DateTime timestamp)
        {
            return new BaseEvent
            {
                EventHeader = CreateSystemEventHeader(sourceFQID, sourceName, eventMessage, eventMessageId, timestamp)
            };
        }

        public BaseEvent CreateSystemEvent(FQID sourceFQID, string sourceName, string eventMessage, Guid eventMessageId, DateTime timestamp, IEnumerable<FQID> references, Dictionary<string, string> otherMetadata)
        {
            // references is required even when empty; a null value throws before anything is
            // built.
            if (references == null) { throw new ArgumentNullException(nameof(references)); }

            var referenceList = new ReferenceList();
            // ToList materialises the sequence once, and each FQID becomes a Reference.
            referenceList.AddRange(references.ToList().ConvertAll(x => new Reference { FQID = x }));

            AnalyticsObjectList analyticsObjects = null;
            // Null or empty metadata leaves analyticsObjects null rather than an empty list. Each
            // entry gets a fresh random ID; names are unique because they come from dictionary
            // keys, so the lookups below fail only when a name is absent.
            if (otherMetadata != null && otherMetadata.Count > 0)
            {
                analyticsObjects = new AnalyticsObjectList();
                analyticsObjects.AddRange(otherMetadata.Select(keyValuePair => new AnalyticsObject { ID = Guid.NewGuid(), Name = keyValuePair.Key, Value = keyValuePair.Value }));
            }

            // Access-control events drop referenceList; only the analytics path keeps it.
            return IsAccessControlEvent(sourceFQID)
                ? CreateAccessControlEvent(sourceFQID, sourceName, eventMessage, eventMessageId, timestamp, analyticsObjects)
                : CreateAnalyticsEvent(sourceFQID, sourceName, eventMessage, eventMessageId, timestamp, referenceList, analyticsObjects);
        }

        private static AnalyticsEvent CreateAnalyticsEvent(FQID sourceFQID, string sourceName, string eventMessage, Guid eventMessageId, DateTime timestamp, ReferenceList referenceList, AnalyticsObjectList analyticsObjects)
        {
            return new AnalyticsEvent
            {
                EventHeader = CreateSystemEventHeader(sourceFQID, sourceName, eventMessage, eventMessageId, timestamp),
                ReferenceList = referenceList,
                ObjectList = analyticsObjects
            };
        }

        /// <summary>
        /// Precondition: metadata must hold "credentialHolders", "elements", "categories" and
        /// "surveillanceItems", each a JSON array string, because those are read with Single, which
        /// throws when the name is missing or analyticsObjects is null. "id", "system",
        /// "eventType", "sourceType", "source", "properties" and "reason" are optional, and the
        /// GUID fields fall back to Guid.Empty.
        /// </summary>
        private AccessControlEvent CreateAccessControlEvent(FQID sourceFQID, string sourceName, string eventMessage, Guid eventMessageId, DateTime timestamp, AnalyticsObjectList analyticsObjects)
        {
            return new AccessControlEvent
            {
                EventHeader = CreateSystemEventHeader(sourceFQID, sourceName, eventMessage, eventMessageId, timestamp),
                AccessControlSystemEventId = analyticsObjects?.SingleOrDefault(x => x.Name == "id")?.Value,
                AccessControlSystemId = GetGuidValue(analyticsObjects, "system"),
                AccessControlEventTypeId = GetGuidValue(analyticsObjects, "eventType"),
                AccessControlEventSourceTypeId = GetGuidValue(analyticsObjects, "sourceType"),
                AccessControlEventSourceId = GetGuidValue(analyticsObjects, "source"),
                RelatedAccessControlCredentialHolderIds = ConvertStringToStringArray(analyticsObjects.Single(x => x.Name == "credentialHolders").Value),
                RelatedAccessControlElementIds = ConvertStringToGuidArray(analyticsObjects.Single(x => x.Name == "elements").Value),
                EventCategories = ConvertStringToGuidArray(analyticsObjects.Single(x => x.Name == "categories").Value),
                RelatedSurveillanceItems = GetFQIDsFromString(analyticsObjects.Single(x => x.Name == "surveillanceItems").Value),
                Properties = GetAccessControlProperties(analyticsObjects),
                Reason = analyticsObjects.SingleOrDefault(x => x.Name == "reason")?.Value
            };
        }

        /// <summary>
        /// Each string in the JSON array becomes an FQID through the RestResourceConverter.
        /// </summary>
        private FQID[] GetFQIDsFromString(string arrayAsString)
        {
            return ConvertStringToStringArray(arrayAsString).Select(_restResourceConverter.GetFQID).ToArray();
        }

        /// <summary>
        /// Unspecified times are taken as already UTC and only relabelled, so 10:00 Unspecified
        /// stays 10:00 UTC; Local times are converted by ToUniversalTime. Every header gets a new
        /// ID, priority 1 named "High" and type "System Event", and uses eventMessage for both Name
        /// and Message.
        /// </summary>
        private static EventHeader CreateSystemEventHeader(FQID sourceFQID, string sourceName, string eventMessage, Guid eventMessageId, DateTime timestamp)
        {
            if (timestamp.Kind == DateTimeKind.Unspecified)
            {
                timestamp = DateTime.SpecifyKind(timestamp, DateTimeKind.Utc);
            }

            return (new EventHeader
            {
                ID = Guid.NewGuid(),
                Timestamp = timestamp.ToUniversalTime(),
                Priority = 1,
                PriorityName = "High",
                Type = "System Event",
                Name = eventMessage,
                Message = eventMessage,
                MessageId = eventMessageId,
                Source = new EventSource
                {
                    Name = sourceName,
                    FQID = sourceFQID
                }
            });
        }

        private static bool IsAccessControlEvent(FQID sourceFQID)
        {
            return _accessControlKinds.Contains(sourceFQID.Kind);
        }

        /// <summary>
        /// Expects a JSON object of string values: {"door":"Main"} gives one Property with Key
        /// "door" and Value "Main". Missing or empty text gives an empty array.
        /// </summary>
        private static Property[] GetAccessControlProperties(AnalyticsObjectList analyticsObjects)
        {
            var properties = analyticsObjects?.SingleOrDefault(x => x.Name == "properties")?.Value;
            if (!string.IsNullOrEmpty(properties))
            {
                return JsonConvert.DeserializeObject<Dictionary<string, string>>(properties).Select(x => new Property { Key = x.Key, Value = x.Value }).ToArray();
            }

            return Array.Empty<Property>();
        }

        /// <summary>
        /// A missing entry, a null value or text that is not a GUID all yield Guid.Empty.
        /// </summary>
        private static Guid GetGuidValue(AnalyticsObjectList analyticsObjects, string valueName)
        {
            return Guid.TryParse(analyticsObjects?.SingleOrDefault(x => x.Name == valueName)?.Value, out var resultGuid) ? resultGuid : Guid.Empty;
        }

        private static Guid[] ConvertStringToGuidArray(string arrayAsString)
        {
            return ConvertStringToStringArray(arrayAsString).Select(StringExtensions.ToGuid).ToArray();
        }

        /// <summary>
        /// The input must be a JSON array: ["a","b"] gives {"a","b"}, and text that is not a JSON
        /// array makes JArray.Parse throw.
        /// </summary>
        private static string[] ConvertStringToStringArray(string arrayAsString)
        {
            return JArray.Parse(arrayAsString).Select(x => x.Value<string>()).ToArray();
        }
    }
}
