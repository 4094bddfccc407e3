/*
 * Turns a base event with an attached free-form payload into a FreeFormBaseEvent that carries the
 * payload as a JSON DataBlob. MapperEventFreeFormDataProvider parses that blob back later. A
 * UserDefinedEventData payload also gets a reference list built from its related devices. A
 * JObject payload keeps only the serialized blob. Any other payload leaves the original event
 * unchanged.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VideoOS.EventServer.Common.Domain.RestResources;
using VideoOS.Platform.Data;
using VideoOS.Platform.EventsData;

namespace VideoOS.Event.Server.Event.BaseEventProviders
{
    internal static class FreeFormEventProvider
    {
        public static BaseEvent GetFreeFormEvent(BaseEvent baseEvent, object freeFormData, IRestResourceConverter converter)
        {
            var userDefinedEventData = freeFormData as UserDefinedEventData;

            if (userDefinedEventData != null)
            {
                return new FreeFormBaseEvent
                {
                    EventHeader = baseEvent.EventHeader,
                    DataBlob = userDefinedEventData.ToJson(),
                    ReferenceList = AnalyticsEventProvider.CreateReferenceList(ConvertResourcesToStrings(userDefinedEventData.RelatedDevices), converter),
                };
            }
            else if (freeFormData is JObject)
            {
                return new FreeFormBaseEvent
                {
                    EventHeader = baseEvent.EventHeader,
                    DataBlob = JsonConvert.SerializeObject(freeFormData),
                };
            }

            // Covers every payload that is neither UserDefinedEventData nor JObject, including
            // null.
            return baseEvent;
        }

        /// <summary>
        /// Calls ToString on each ResourcePath in list order, keeping duplicates.
        /// </summary>
        private static string[] ConvertResourcesToStrings(List<ResourcePath> paths)
        {
            var converted = new List<string>();
            foreach (var path in paths)
            {
                converted.Add(path.ToString());
            }
            return converted.ToArray();
        }
    }
}
