/*
 * Wraps a named set of Windows performance counters in one multi-instance category. The
 * constructor registers the category if it is absent and opens a writable counter for each name
 * under an instance named after the process. Writes then go by counter name and are ignored when
 * counters are switched off or the name has no open counter.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Extensions.Logging;

namespace VideoOS.UI.Common.WPF.VideoPlayer.Util
{
    /// <summary>
    /// The player's Windows performance counters, one instance per process, written only while
    /// VideoPlayer.EnablePerformanceCounters is on. Counters that cannot be created (no rights to
    /// register the category, no counter service) are left out.
    /// </summary>
    internal class PerformanceCounters
    {
        internal const string CategoryName = "VideoOS Video Player";

        /// <summary>
        /// Describes one counter to register: its name, also used as the key for writes, its help
        /// text and its counter type.
        /// </summary>
        internal class PerformanceCounterInfo
        {
            public PerformanceCounterInfo(string name, string description, PerformanceCounterType type)
            {
                Name = name;
                Description = description;
                Type = type;
            }

            public string Name { get; }

            public string Description { get; }

            public PerformanceCounterType Type { get; }
        }

        /// <summary>
        /// Empty when counters were off at construction or setup failed early, which makes every
        /// write a no-op.
        /// </summary>
        private readonly Dictionary<string, PerformanceCounter> _counters = new Dictionary<string, PerformanceCounter>();

        /// <summary>
        /// Read on every write, so switching it off later stops writes, while switching it on
        /// afterwards creates no counters for an instance built while it was off.
        /// </summary>
        public static bool Enabled => VideoPlayer.EnablePerformanceCounters;

        public PerformanceCounters(IEnumerable<PerformanceCounterInfo> performanceCounterInfos)
        {
            if (!Enabled)
            {
                return;
            }
            try
            {
                // The category is only created when missing; an existing category is used as it
                // stands, without comparing its counters to the ones given.
                if (!PerformanceCounterCategory.Exists(CategoryName))
                {
                    var counterCreationData = new CounterCreationDataCollection();
                    foreach (PerformanceCounterInfo info in performanceCounterInfos)
                    {
                        counterCreationData.Add(new CounterCreationData(info.Name, info.Description, info.Type));
                    }
                    PerformanceCounterCategory.Create(CategoryName, CategoryName, PerformanceCounterCategoryType.MultiInstance, counterCreationData);
                }
                // Process name plus process id, so a process named Viewer with id 4120 gets
                // instance Viewer_4120 and two runs of the same program keep separate values.
                string instanceName = Process.GetCurrentProcess().ProcessName + "_" + Process.GetCurrentProcess().Id;
                foreach (PerformanceCounterInfo info in performanceCounterInfos)
                {
                    // readOnly false opens the counter for writing; an exception part way through
                    // keeps the counters opened so far and skips the rest.
                    _counters[info.Name] = new PerformanceCounter(CategoryName, info.Name, instanceName, false);
                }
            }
            catch (Exception ex) when (ex is InvalidOperationException || ex is UnauthorizedAccessException || ex is System.ComponentModel.Win32Exception || ex is PlatformNotSupportedException)
            {
                // Only these exception types are absorbed; any other propagates out of the
                // constructor.
                VideoPlayer.Logger?.LogWarning("Performance counters are not available: {ExceptionMessage}", ex.Message);
            }
        }

        public void IncrementBy(string counter, long value)
        {
            if (Enabled && _counters.TryGetValue(counter, out PerformanceCounter performanceCounter))
            {
                // IncrementBy adds to the counter's current value, while Set below replaces it.
                performanceCounter.IncrementBy(value);
            }
        }

        public void Set(string counter, long value)
        {
            if (Enabled && _counters.TryGetValue(counter, out PerformanceCounter performanceCounter))
            {
                performanceCounter.RawValue = value;
            }
        }
    }
}
