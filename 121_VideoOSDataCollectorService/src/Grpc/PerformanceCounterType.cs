using Google.Protobuf.Reflection;

namespace VideoOS.DataCollector.Service.Grpc
{
    /// <summary>
    /// Defines the type of performance counter value calculations as described
    /// in https://msdn.microsoft.com/en-us/library/system.diagnostics.performancecountertype.aspx
    /// </summary>
    public enum PerformanceCounterType
    {
        /// <summary>
        /// A 32-bit number that shows the number of items
        /// </summary>
        [OriginalName("NUMBER_OF_ITEMS_HEX32")]
        NumberOfItemsHex32 = 0x00000000 | 0x00000000 | 0x00000000,

        /// <summary>
        /// A 64-bit number that shows the number of items
        /// </summary>
        [OriginalName("NUMBER_OF_ITEMS_HEX64")]
        NumberOfItemsHex64 = 0x00000000 | 0x00000000 | 0x00000100,

        /// <summary>
        /// A 32-bit number that shows the number of items
        /// </summary>
        [OriginalName("NUMBER_OF_ITEMS_32")]
        NumberOfItems32 = 0x00000000 | 0x00010000 | 0x00000000,

        /// <summary>
        /// A 64-bit number that shows the number of items
        /// </summary>
        [OriginalName("NUMBER_OF_ITEMS_64")]
        NumberOfItems64 = 0x00000000 | 0x00010000 | 0x00000100,

        /// <summary>
        /// The difference between the last two observed values is computed and the difference is then divided by the time
        /// base specified by m_perfFrequency
        /// </summary>
        [OriginalName("COUNTER_DELTA_32")]
        CounterDelta32 = 0x00400000 | 0x00000400 | 0x00000000,

        /// <summary>Same as CounterDelta32 but with 64-bit number</summary>
        [OriginalName("COUNTER_DELTA_64")]
        CounterDelta64 = 0x00400000 | 0x00000400 | 0x00000100,

        /// <summary>
        /// Two observed values and a time base in PerfTimeStamp are needed to calculate the result.
        /// The two observed values are directly read from the counter.
        /// The result value = (N1 - N0) * m_perfFrequency / (D1 - D0)
        /// </summary>
        [OriginalName("SAMPLE_COUNTER")]
        SampleCounter = 0x00410400,

        /// <summary>
        /// A 32-bit number that shows the number of items handled during the sample interval. .
        /// The result value = ((N1 - N0) / ElapsedTime)
        /// </summary>
        [OriginalName("COUNT_PER_TIME_INTERVAL_32")]
        CountPerTimeInterval32 = 0x00450400,

        /// <summary>Same as CountPerTimeInterval32 but with 64-bit number</summary>
        [OriginalName("COUNT_PER_TIME_INTERVAL_64")]
        CountPerTimeInterval64 = 0x00450500,

        /// <summary>
        /// The value is derived by comparing the counter value at two separate sample intervals.
        /// The result value = ((N1 - N0) * m_perfFrequency / (D1 - D0))
        /// </summary>
        [OriginalName("RATE_OF_COUNTS_PER_SECOND_32")]
        RateOfCountsPerSecond32 = 0x10410400,

        /// <summary>Same as RateOfCountsPerSecond32 but with 64-bit number</summary>
        [OriginalName("RATE_OF_COUNTS_PER_SECOND_64")]
        RateOfCountsPerSecond64 = 0x10410500,

        /// <summary>
        /// Each PerformanceCounterType.RawFraction counter includes a denominator counter (PerformanceCounterType.RawBase).
        /// The result value = (N0 / D0)
        /// Use PerformanceCounterType.RawFraction for reporting such as a percentage of a counter value.
        /// The result should be multiplied by 100 to account for percentage.
        /// </summary>
        [OriginalName("RAW_FRACTION")]
        RawFraction = 0x20020000 | 0x00000400 | 0x00000000,

        /// <summary>
        /// A counter that measures the average duration of an operation (counted in ticks) completed per time interval. 
        /// </summary>
        [OriginalName("COUNTER_TIMER")]
        CounterTimer = 0x20410500,

        /// <summary>
        /// A 100-nanosecond timer that measures the average duration of an operation (specified in 64-bit ticks) completed per time interval.
        /// </summary>
        [OriginalName("TIMER_100_NS")]
        Timer100Ns = 0x20510500,

        /// <summary>
        ///  Use PerformanceCounterType.SampleFraction to divide two dependent values that were captured at the same time, e.g. Disk time / second
        /// </summary>
        [OriginalName("SAMPLE_FRACTION")]
        SampleFraction = 0x20C20400,

        /// <summary>
        /// A counter that displays the average percentage of active time observed during the sample interval.
        /// The inverse value must be used because a active thread holds off the clock interrupts until it is done (polling).
        /// The formula is shown in the PerformanceCounterType.CounterTimer type
        /// </summary>
        [OriginalName("COUNTER_TIMER_INVERSE")]
        CounterTimerInverse = 0x21410500,

        /// <summary>
        /// The PerformanceCounterType.Timer100NsInverse counter measures the percentage of active time observed during the sample interval for
        /// a thread that has high resolution time.
        /// </summary>
        [OriginalName("TIMER_100_NS_INVERSE")]
        Timer100NsInverse = 0x21510500,

        /// <summary>
        /// A counter that displays the average percentage of active observed time observed during sample interval for a multi-instance counter.
        /// Multiply the number of instances when displaying the result value for this type of PerformanceCounterType type
        /// </summary>
        [OriginalName("COUNTER_MULTI_TIMER")]
        CounterMultiTimer = 0x22410500,

        /// <summary>
        /// A counter that measures the average time (in 100-nanosecond units) for an operation for a multi-instance counter.
        /// Multiply the number of instances when displaying the result value for this type of PerformanceCounterType type
        /// </summary>
        [OriginalName("COUNTER_MULTI_TIMER_100_NS")]
        CounterMultiTimer100Ns = 0x22510500,

        /// <summary>
        /// A counter that displays the average percentage of active time observed during sample interval for a multi-instance counter.
        /// Multiply (the number of instances) - (result) when displaying results for this type of PerformanceCounterType type
        /// </summary>
        [OriginalName("COUNTER_MULTI_TIMER_INVERSE")]
        CounterMultiTimerInverse = 0x23410500,

        /// <summary>
        /// A counter that measures the average time for a operation as a percentage for a multi-instance counter.
        /// Multiply (the number of instances) - (result) when displaying results for this type of PerformanceCounterType type
        /// </summary>
        [OriginalName("COUNTER_MULTI_TIMER_100_NS_INVERSE")]
        CounterMultiTimer100NsInverse = 0x23510500,

        /// <summary>
        /// A 32-bit timer counts the average time for an operation or shows the average number of items for a multiple set of increments.
        /// The result value is: (N1 - N0) / (D1 - D0).
        /// Unlike the PerformanceCounterType.RawFraction counter, the denominator counter
        /// (which must be), AverageBase and not PerformanceCounterType.RawBase). 
        /// For example, to measure the transactions per second, first enable this counter and specify the associated denominator counter
        /// (PerformanceCounterType.AverageBase).
        /// The second counter stores the number of operations completed in the last time interval.
        /// The third counter type stores the number of operations completed.
        /// </summary>
        [OriginalName("AVERAGE_TIMER_32")]
        AverageTimer32 = 0x30020400,

        /// <summary>
        /// A PerformanceCounterType.RawCount counter that counts elapsed time using base counter defined by PerformanceCounterType.RawBase.
        /// The result value = (D0 - N0) / m_perfFrequency
        /// </summary>
        [OriginalName("ELAPSED_TIME")]
        ElapsedTime = 0x30240500,

        /// <summary>
        /// This counter type measures the average number of operations that completed per increment.
        /// </summary>
        [OriginalName("AVERAGE_COUNT_64")]
        AverageCount64 = 0x40020500,

        /// <summary>
        /// Base counter types hold denominators for fraction and average counters and do not appear
        /// as values of their own.
        /// </summary>
        [OriginalName("SAMPLE_BASE")]
        SampleBase = 0x40030401,
        [OriginalName("AVERAGE_BASE")]
        AverageBase = 0x40030402,
        [OriginalName("RAW_BASE")]
        RawBase = 0x40030403,

        /// <summary>
        /// Base counter for multi-instance timer types, supplying the instance count they are
        /// multiplied by.
        /// </summary>
        [OriginalName("COUNTER_MULTI_BASE")]
        CounterMultiBase = 0x42030500
    }
}
