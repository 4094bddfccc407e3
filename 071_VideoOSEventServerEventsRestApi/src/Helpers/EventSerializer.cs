/*
 * Turns a domain Event into the DTO returned to REST clients. The DTO subtype is chosen from the
 * runtime type of the event's data, and that payload is copied only when includeData is true. The
 * shared fields are then filled the same way for every subtype: type id, message, source path,
 * source name, time, ids and tag.
 */
using System;
using Newtonsoft.Json.Linq;
using VideoOS.EventServer.Common.Domain.RestResources;
using VideoOS.EventServer.Events.Domain.Entity;
using VideoOS.EventServer.Events.RestApi.Dto;
using VideoOS.EventServer.Events.RestApi.Dto.WellKnown;
using VideoOS.Platform.EventsData;

namespace VideoOS.EventServer.Events.RestApi.Helpers
{
    public class EventSerializer : IEventSerializer
    {
        private readonly IRestResourceConverter _sourceConverter;

        public EventSerializer(IRestResourceConverter sourceConverter)
        {
            _sourceConverter = sourceConverter;
        }

        public EventDto ToEventDto(Event inputEvent, bool includeData)
        {
            var result = InitSpecificEventType(inputEvent, includeData);

            // A missing event type and Guid.Empty both become null, so the type is omitted rather
            // than sent as an empty GUID.
            result.EventType = NullIfEmptyGuid(inputEvent.EventType?.Id);
            result.Message = inputEvent.Message;
            // The injected converter turns the event source into a REST resource path.
            result.Source = _sourceConverter.GetRestResourcePath(inputEvent.EventSource);
            result.SourceName = inputEvent.EventSourceName;
            result.Time = inputEvent.Timestamp;
            result.Id = inputEvent.Id;
            result.LocalId = inputEvent.LocalId;
            result.Tag = inputEvent.Tag;
            return result;
        }

        private static EventDto InitSpecificEventType(Event inputEvent, bool includeData)
        {
            // Data of any other type, including null, yields NoDataEventDto whatever includeData
            // is.
            switch (inputEvent.Data)
            {
                case AnalyticsData analyticsData:
                    // The DTO holds the same AnalyticsData object as the event, so the UTC
                    // conversion below also changes the event's own data.
                    var analyticsEventDto = new AnalyticsEventDto {Data = includeData ? analyticsData : null};

                    if (analyticsEventDto.Data == null)
                    {
                        return analyticsEventDto;
                    }

                    // ToUniversalTime treats Local and Unspecified kinds as local time and leaves
                    // Utc values as they are; for example, 10:00 Unspecified on a machine at UTC+2
                    // becomes 08:00 Utc.
                    analyticsEventDto.Data.StartTime = AddTimezoneToDateTime(analyticsEventDto.Data.StartTime).Value;
                    analyticsEventDto.Data.EndTime = AddTimezoneToDateTime(analyticsEventDto.Data.EndTime).Value;

                    return analyticsEventDto;
                case AccessControlData accessControlData:
                    return new AccessControlEventDto { Data = includeData ? accessControlData : null };
                case JObject jObject:
                    return new FreeFormEventDto { Data = includeData ? jObject : null };
                default:
                    return new NoDataEventDto();
            }
        }

        private static Guid? NullIfEmptyGuid(Guid? x)
        {
            // For null input the comparison is false, so null passes through unchanged.
            return x == Guid.Empty ? null : x;
        }

        private static DateTime? AddTimezoneToDateTime(DateTime? dateTime)
        {
            return dateTime?.ToUniversalTime();
        }
    }
}
