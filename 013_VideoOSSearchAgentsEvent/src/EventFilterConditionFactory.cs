/*
 * Maps an event filter type to its single-purpose filter class and returns the condition that
 * class builds for the given value; EventProvider calls it once per criterion to assemble one
 * EventFilter.
 */
using System;
using System.ComponentModel;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.SearchAgents.Event
{
    internal class EventFilterConditionFactory
    {
        public Condition GetFilterCondition(EventFilterType eventFilterType, object value)
        {
            // Null is rejected before dispatch, so no filter class ever receives a null value.
            if (value == null)
                throw new ArgumentNullException(nameof(value));
            
            IEventFilter eventFilter;
            switch (eventFilterType)
            {
                case EventFilterType.Camera:
                    eventFilter = new CameraFilter();
                    break;
                case EventFilterType.From:
                    eventFilter = new TimestampFromFilter();
                    break;
                case EventFilterType.To:
                    eventFilter = new TimestampToFilter();
                    break;
                case EventFilterType.Source:
                    eventFilter = new SourceFilter();
                    break;
                case EventFilterType.Id:
                    eventFilter = new IdFilter();
                    break;
                default:
                    // Any enum value without a case, including an undefined cast integer, throws
                    // instead of producing a condition.
                    throw new InvalidEnumArgumentException(nameof(eventFilterType));
            }

            return eventFilter.SetValue(value);
        }
    }
}
