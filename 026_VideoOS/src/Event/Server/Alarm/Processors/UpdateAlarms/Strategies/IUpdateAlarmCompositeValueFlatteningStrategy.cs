/*
 * Flattens composite values within a given update dictionary, and tests whether that dictionary
 * holds the keys named by a composite key.
 */
using System.Collections.Generic;
using VideoOS.Event.Server.Alarm.Processors.UpdateAlarms.Entities;

namespace VideoOS.Event.Server.Alarm.Processors.UpdateAlarms.Strategies
{
    interface IUpdateAlarmCompositeValueFlatteningStrategy
    {
        void FlattenCompositeValues(Dictionary<string, string> updates);
        bool HasUpdateCompositeKeys(Dictionary<string, string> updates, IUpdateCompositeKey updateCompositeKey);
    }
}
