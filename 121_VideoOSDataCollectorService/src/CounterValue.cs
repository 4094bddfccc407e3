/*
 * Holds one sampled counter reading and the time it was collected; the threshold rules age
 * readings out by Time and average Value.
 */
using System;

namespace VideoOS.DataCollector.Service
{
    public class CounterValue
    {
        internal CounterValue(DateTime time, float value)
        {
            Time = time;
            Value = value;
        }

        internal DateTime Time { get; private set; }
        internal float Value { get; private set; }
    }
}
