/*
 * Checks one posted event body and, when it passes, builds an Event and sends it on, returning a
 * per-item response whose Status and Errors record the outcome. Do runs its checks in a fixed
 * order: event type, source presence, user-defined source form, and source resolution to an FQID.
 * The first check that fails returns 400 with one error. It then builds the event with its
 * payload, normalizes the timestamp, checks trigger permission (403), and finally hands the event
 * either to the command service or to the event processor. The private helpers classify event
 * types, build the payload and the command-service metadata.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain.Corporate;
using VideoOS.EventServer.Common.Domain.RestResources;
using VideoOS.EventServer.Events.Domain.Authorization;
using VideoOS.EventServer.Events.Domain.Configuration.EventTypes;
using VideoOS.EventServer.Events.Domain.Entity;
using VideoOS.EventServer.Events.Domain.Processor;
using VideoOS.EventServer.Events.RestApi.Dto;
using VideoOS.EventServer.Events.RestApi.Dto.WellKnown;
using VideoOS.EventServer.Events.RestApi.Helpers;
using VideoOS.Platform;
using VideoOS.Platform.EventsData;
using VideoOS.Platform.Login;

namespace VideoOS.EventServer.Events.RestApi.Controllers.Helpers
{
    internal static class EventsControllerPostProcessor
    {
        public const string UnknownEventTypeError = "Unknown event type, retrieve valid event types from /api/rest/v1/eventTypes";
        public const string SourceIsMissingError = "A source is required for the given event type";
        public const string SourceInUDEMustBeEmptyOrEventTypeError = "A source in a User Defined Event must be empty or the event type";
        public const string UnknownSourceError = "Unknown source or invalid source format, retrieve valid sources from the configuration API";
        public const string UnauthorizedError = "The calling user is not authorized to trigger this event type or is not authorized to access the source.";


        public static PostBulkEventsResponseItem Do(PostEventBody body, PostEventQuery query, IUser[] users, bool isServiceToken,
            IEventTypeProvider eventTypeProvider, IEventProcessor eventProcessor, ICommandServiceClient commandServiceClient,
            IEventSerializer eventSerializer, IRestResourceConverter sourceConverter, IEventAuthorization eventAuthorization)
        {

            // The response echoes the request fields from the start, so every early return shows
            // the caller what was sent; a missing Time falls back to the current UTC time.
            var response = new PostBulkEventsResponseItem
            {
                Status = 400,
                Data = new EventDto
                {
                    EventType = body.EventType,
                    Source = body.Source,
                    Time = body.Time ?? DateTime.UtcNow,
                    Tag = body.Tag
                }
            };

            var eventType = eventTypeProvider.GetEventType(body.EventType);
            if (eventType == null)
            {
                response.Status = 400;
                response.Errors.Add("type", UnknownEventTypeError);
                return response;
            }

            // StateGroupId arrives as a string; a value that does not parse as a Guid leaves the
            // event without a state group.
            Guid? stateGroupId = default;
            if (Guid.TryParse(eventType.StateGroupId, out var temp))
                stateGroupId = temp;

            var isUserDefinedEvent = IsUserDefinedEventType(eventType);
            // Only non-user-defined events require a source; a user-defined event may omit it.
            if (!isUserDefinedEvent && body.Source == null)
            {
                response.Status = 400;
                response.Errors.Add("source", SourceIsMissingError);
                return response;
            }
            // A non-empty source on a user-defined event is accepted only if it resolves to a
            // resource whose Id equals the event type id.
            if (isUserDefinedEvent && !String.IsNullOrEmpty(body.Source) && !IsProperUserDefinedEventSource(body, sourceConverter))
            {
                response.Status = 400;
                response.Errors.Add("source", SourceInUDEMustBeEmptyOrEventTypeError);
                return response;
            }

            var fqid = sourceConverter.GetFQID(isUserDefinedEvent && String.IsNullOrEmpty(body.Source) ? body.EventType.ToString() : body.Source); // event type is fqid for user defined event
            if (fqid == null)
            {
                response.Status = 400;
                response.Errors.Add("source", UnknownSourceError);
                return response;
            }

            // The payload is built from the request body. For user-defined events it is a
            // UserDefinedEventData, which the command-service branch below relies on.
            var evt = new Event
            {
                EventType = new EventType
                {
                    Id = body.EventType,
                    StateGroupId = stateGroupId
                },
                EventSource = fqid,
                Timestamp = body.Time ?? DateTime.UtcNow,
                Id = isUserDefinedEvent ? Guid.Empty : Guid.NewGuid(), // id is decided by storage when storing
                Data = GetData(body, isUserDefinedEvent, sourceConverter),
                Tag = body.Tag
            };

            // serialize to make a check that the event looks ok
            response.Data = eventSerializer.ToEventDto(evt, false);
            // An Unspecified timestamp is relabelled as UTC before the conversion, so 10:00 stays
            // 10:00 UTC, while a Local 10:00 at +02:00 becomes 08:00 UTC. The DTO above was
            // serialized before this step.
            if (evt.Timestamp.Kind == DateTimeKind.Unspecified)
                evt.Timestamp = DateTime.SpecifyKind(evt.Timestamp, DateTimeKind.Utc);
            evt.Timestamp = evt.Timestamp.ToUniversalTime();

            // An authorization failure returns 403 with the error stored under an empty key.
            if (!eventAuthorization.CanTrigger(users, evt, isServiceToken))
            {
                response.Status = 403;
                response.Errors.Add("", UnauthorizedError);
                return response;
            }

            // User-defined events with TriggerRules go to the command service with device
            // metadata. Any exception there yields 500 with no error text added.
            if (query.TriggerRules && isUserDefinedEvent)
            {
                try
                {
                    commandServiceClient.EventTriggerWithMetadata(body.EventType, ConstructTargetDevices(evt.Data as UserDefinedEventData));
                    response.Status = 202;
                }
                catch (Exception)
                {
                    response.Status = 500;
                }
            }
            else
            {
                // All other events go to the event processor, including user-defined ones without
                // TriggerRules; the TriggerRules flag is passed along.
                eventProcessor.ProcessEvent(evt, query.TriggerRules);
                response.Status = 202;
            }
            return response;
        }

        /// <summary>
        /// A source that maps to no FQID, or to an FQID with no REST resource, is rejected.
        /// </summary>
        private static bool IsProperUserDefinedEventSource(PostEventBody body, IRestResourceConverter sourceConverter)
        {
            var eventType = body.EventType;

            var fqid = sourceConverter.GetFQID(body.Source);
            if (fqid == null)
                return false;
            var restResource = sourceConverter.GetRestResource(fqid);
            if (restResource == null)
                return false;
            return restResource.Id == eventType;
        }

        /// <summary>
        /// An event type counts as user-defined only when its generator type is External and its
        /// subtype is UserDefined or System.
        /// </summary>
        private static bool IsUserDefinedEventType(VideoOS.EventServer.Common.ConfigRestApi.Client.EventTypes eventType)
        {
            return eventType != null && eventType.GeneratorType == "External" &&
                   (eventType.GeneratorSubtype == "UserDefined" || eventType.GeneratorSubtype == "System");
        }

        /// <summary>
        /// This check looks only at the subtype and ignores the generator type.
        /// </summary>
        private static bool IsSystemEventType(VideoOS.EventServer.Common.ConfigRestApi.Client.EventTypes eventType)
        {
            return eventType != null && eventType.GeneratorSubtype == "System";
        }

        /// <summary>
        /// For other events, analytics and free-form data pass through unchanged and any other body
        /// type has no data. For user-defined events, analytics references are decoded into
        /// resource paths, and free-form data becomes a UserDefinedEventData built from its string
        /// form. Null data gives an empty UserDefinedEventData.
        /// </summary>
        private static object GetData(PostEventBody body, bool isUserDefinedEvent, IRestResourceConverter sourceConverter)
        {
            if (!isUserDefinedEvent)
            {
                if (body is PostAnalyticsEventBody analyticsEvent)
                    return analyticsEvent.Data;
                if (body is PostFreeFormEventBody freeFormEvent)
                    return freeFormEvent.Data;
                return null;
            }
            if (body is PostAnalyticsEventBody analyticsEventBody)
            {
                var udeData = new UserDefinedEventData();
                if (analyticsEventBody.Data != null)
                    foreach (string reference in analyticsEventBody.Data.References)
                    {
                        udeData.Add(DecodeReference(sourceConverter, reference));
                    }
                return udeData;
            }
            if (body is PostFreeFormEventBody freeFormEventBod)
                return freeFormEventBod.Data == null ? new UserDefinedEventData() : new UserDefinedEventData(freeFormEventBod.Data.ToString());
            return null;
        }

        /// <summary>
        /// A reference that parses as a Guid is resolved to a named path, or to the name "Unknown"
        /// if no FQID is found. Any other reference is kept as given.
        /// </summary>
        private static ResourcePath DecodeReference(IRestResourceConverter sourceConverter, string reference)
        {
            if (Guid.TryParse(reference, out var guid))
            {
                var fqid = sourceConverter.GetFQID(reference);
                if (fqid == null)
                    return new ResourcePath("Unknown", guid);

                // Look up Name from fqid
                var restResource = sourceConverter.GetRestResource(fqid);
                return new ResourcePath(restResource.Name, guid);
            }
            return new ResourcePath(reference);
        }

        /// <summary>
        /// The "TargetDevices" entry is added only when related devices or device groups exist;
        /// otherwise the dictionary is empty.
        /// </summary>
        private static Dictionary<string, string> ConstructTargetDevices(UserDefinedEventData udeData)
        {
            var targetFqids = new Dictionary<string, string>();
            if (udeData != null && ((udeData.RelatedDevices != null && udeData.RelatedDevices.Count > 0) || (udeData.RelatedDeviceGroups != null && udeData.RelatedDeviceGroups.Count > 0)))
            {
                targetFqids["TargetDevices"] = udeData.ToXmlString();
            }
            return targetFqids;
        }
    }
}
