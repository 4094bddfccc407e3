/*
 * Picks the event data payload for a base event by its runtime type and hands it to the matching
 * static mapper.
 */
using VideoOS.EventServer.Common.Domain.RestResources;
using VideoOS.Platform.Data;

namespace VideoOS.Event.Server.Event.EventDataProviders
{
    internal class MapperEventDataProvider : IMapperEventDataProvider
    {
        #region IMapperEventDataProvider Members

        /// <summary>
        /// Type checks run in order: free-form, then analytics, then access control. A type that
        /// matches none of them returns null, and each branch returns a different DTO type.
        /// </summary>
        public object GetEventData(BaseEvent baseEvent, IRestResourceConverter converter)
        {
            if (baseEvent is FreeFormBaseEvent)
            {
                return MapperEventFreeFormDataProvider.GetEventData(baseEvent as FreeFormBaseEvent);
            }
            if (baseEvent is AnalyticsEvent)
            {
                return MapperEventAnalyticsDataProvider.GetEventData(baseEvent as AnalyticsEvent, converter);
            }
            if (baseEvent is AccessControlEvent)
            {
                return MapperEventAccessControlDataProvider.GetEventData(baseEvent as AccessControlEvent, converter);
            }

            return null;
        }

        #endregion
    }
}
