/*
 * Contract for flattening composite values within a string update dictionary, and for checking
 * whether that dictionary carries the keys of an IUpdateCompositeKey.
 */
using System.Collections.Generic;
using VideoOS.EventServer.Alarms.Infrastructure.Entities;

namespace VideoOS.EventServer.Alarms.Infrastructure.Strategies
{
    public interface IUpdateAlarmCompositeValueFlatteningStrategy
    {
        void FlattenCompositeValues(Dictionary<string, string> updates);
        bool HasUpdateCompositeKeys(Dictionary<string, string> updates, IUpdateCompositeKey updateCompositeKey);
    }
}
