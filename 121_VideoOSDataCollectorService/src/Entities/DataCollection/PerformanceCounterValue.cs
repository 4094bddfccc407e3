using System;

namespace VideoOS.DataCollector.Service.Entities.DataCollection;

/// <summary>
/// Notification value for the performance counter event
/// contains all of the information necessary to determine 
/// the event occurred without any further contextual requirements
/// </summary>
public class PerformanceCounterValue
{
    /// <summary>
    /// Constructs a new PerformanceCounterValue object
    /// </summary>
    /// <param name="instanceName"></param>
    /// <param name="counterName"></param>
    /// <param name="categoryName"></param>
    public PerformanceCounterValue(string instanceName, string counterName, string categoryName)
    {
        // Names are stored as given; no path is derived here, unlike PerformanceCounterInstance.
        InstanceName = instanceName;
        CounterName = counterName;
        CategoryName = categoryName;
    }

    /// <summary>
    /// The associated category name
    /// </summary>
    public string CategoryName { get; set; }

    /// <summary>
    /// The counter name for this instance
    /// </summary>
    public string CounterName { get; set; }

    /// <summary>
    /// The instance name for this performance counter
    /// </summary>
    public string InstanceName { get; set; }

    /// <summary>
    /// Time the performance counter value was collected.
    /// </summary>
    public DateTime CollectionTime { get; set; }
    /// <summary>
    /// Returns the raw value from the sample, is always the cycle count
    /// </summary>
    public long RawValue
    {
        // Kept alongside CalculatedValue so the receiver still has the uncalculated sample.
        get;
        set;
    }
    /// <summary>
    /// Calculated value from the cycle counts and CounterType
    /// </summary>
    public float CalculatedValue
    {
        get;
        set;
    }

    /// <summary>
    /// Set for values that should go out without waiting for the next batch send.
    /// </summary>
    public bool SendImmediately { get; set; }
}
