namespace VideoOS.DataCollector.Service.Rule.Entities.Sample;

/// <summary>
/// Payload for a sample from the performance counter
/// </summary>
public record PerformanceCounterSample
{
    /// <summary>
    /// Values are stored as given; none is validated here.
    /// </summary>
    public PerformanceCounterSample(string categoryName, string counterName, string instanceName, DateTime collectionTime, long rawValue, float calculatedValue)
    {
        CategoryName = categoryName;
        CounterName = counterName;
        // An empty string means a single-instance counter, so consumers must not treat it as
        // missing.
        InstanceName = instanceName;
        CollectionTime = collectionTime;
        RawValue = rawValue;
        CalculatedValue = calculatedValue;
    }

    /// <summary>Name of the performance counter category (performance object).</summary>
    public string CategoryName { get; }

    /// <summary>Name of the performance counter.</summary>
    public string CounterName { get; }

    /// <summary>Name of the performance counter instance, or an empty string (""), if the counter is a single instance counter.</summary>
    public string InstanceName { get; }

    /// <summary>Time of the counter sample</summary>
    public DateTime CollectionTime { get; }

    /// <summary>Raw sample value</summary>
    public long RawValue { get; }

    /// <summary>Calculated samplevalue</summary>
    public float CalculatedValue { get; }
}
