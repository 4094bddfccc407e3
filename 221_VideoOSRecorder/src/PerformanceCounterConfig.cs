/*
 * Reads two disk usage reporting intervals and prepares the removal of outdated performance
 * counter instances. Initialize stores the logger, attaches
 * OnBeforePerformanceCounterInstanceCreate to the static PerformanceCounterHelper event, reads the
 * intervals, and then takes a snapshot of the instance names already present in each recorder
 * counter category. When a counter instance is about to be created, the handler uses that snapshot
 * to remove existing instances for the same ids whose names differ from the new one.
 * PerformanceCategoryCountersAndInstances pairs one category name with its instance names in that
 * snapshot.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using VideoOS.Recorder.PrivateConfigXmlExtensions;
using VideoOS.Vms.Utilities.Diagnostics;

namespace VideoOS.Recorder
{
    /// <summary>
    /// A performance counter category with its existing counter instances.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("PerformanceCategoryCountersAndInstances. {CategoryName}")]
    public class PerformanceCategoryCountersAndInstances
    {
        public string CategoryName { get; private set; }
        public IEnumerable<string> CounterInstances { get; private set; }
        public PerformanceCategoryCountersAndInstances(string categoryName, IEnumerable<string> counterInstances)
        {
            CategoryName = categoryName;
            CounterInstances = counterInstances;
        }
    }

    class PerformanceCounterConfig : IPerformanceCounterConfig
    {
        #region Fields
            /// <summary>
            /// Snapshot of existing instance names per category, null until Initialize has loaded
            /// it.
            /// </summary>
            IEnumerable<PerformanceCategoryCountersAndInstances> _recorderPerformanceCategoryCountersAndInstances;
            ILogger _logger;
        #endregion

        #region Implementation of IPerformanceCounterConfig
            public int DeviceDiskUsageIncrementIntervalInSeconds
        {
            get; private set;
        }
        public int MediaDBDiskUsageIncrementIntervalInSeconds
        {
            get; private set;
        }
        #endregion

        #region Implementation of IConfigSection
        public void Initialize(XmlElement performanceCounterNode, ILogger logger)
        {
            if (performanceCounterNode == null)
            {
                throw new ArgumentNullException(nameof(performanceCounterNode));
            }
            // Assigned before the handler is attached, since the handler logs through it.
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));

            // A static event keeps a reference to this instance, so the handler stays attached for
            // the life of the process.
            PerformanceCounterHelper.PerformanceCounterInstanceBeforeCreate += OnBeforePerformanceCounterInstanceCreate;

            // The upper bound (int)(UInt32.MaxValue / 1000) is 4294967, so the interval converted
            // to milliseconds still fits an unsigned 32-bit value (4294967 × 1000 = 4294967000).
            DeviceDiskUsageIncrementIntervalInSeconds = performanceCounterNode.ReadChildElementValueAsInt32("DeviceDiskUsageIncrementIntervalInSeconds", 0, (int)(UInt32.MaxValue / 1000));
            MediaDBDiskUsageIncrementIntervalInSeconds = performanceCounterNode.ReadChildElementValueAsInt32("MediaDBDiskUsageIncrementIntervalInSeconds", 0, (int)(UInt32.MaxValue / 1000));

            InitializeRecorderPerformanceCounterCategories();
        }

        /// <summary>
        /// Read the created performance counter instances and load them in memory to be used when creating/refreshing new instances.
        /// </summary>
        private void InitializeRecorderPerformanceCounterCategories()
        {
            List<PerformanceCounterCategoryBase> recorderPerformanceCounters = LoadRecorderPerformanceCounters();
            var recorderPerformanceCategoryCountersAndInstances = new List<PerformanceCategoryCountersAndInstances>();

            // A category whose instances cannot be read is logged and left out of the snapshot,
            // and the remaining categories are still loaded.
            recorderPerformanceCounters.ForEach((category) =>
            {
                try
                {
                    var instances = PerformanceCounterCategoryReader.ReadInstanceNames(category.CategoryName);
                    recorderPerformanceCategoryCountersAndInstances.Add(new PerformanceCategoryCountersAndInstances(category.CategoryName, instances));
                }
                catch (Exception ex)
                {
                    _logger.LogError("Error occurred while reading performance counter instances.\r\nException:\r\n{0}", ex);
                }
            });

            _recorderPerformanceCategoryCountersAndInstances = recorderPerformanceCategoryCountersAndInstances;
        }

        /// <summary>
        /// Create a list with the recorder performance counters.
        /// </summary>
        /// <returns>List of the recorder performance counters.</returns>
        private static List<PerformanceCounterCategoryBase> LoadRecorderPerformanceCounters()
        {
            // Twelve categories are always included. The failover category added below depends on
            // the FailoverServer section of the global RecorderConfig as it stands when this runs.
            var recorderPerformanceCounters = new List<PerformanceCounterCategoryBase>
            {
                new WebServerPerformance(),
                new DriverPerformance(),
                new RecorderDatabasePerformance(),
                new RecorderDevicePerformance(),
                new PipelinePerformance(),
                new MulticastPerformance(),
                new ImageServerPerformance(),
                new DeviceStoragePerformance(),
                new RecorderDatabaseDiskPerformance(),
                new StoragePerformance(),
                new ArchiveStoragePerformance(),
                new DatabaseStoragePerformance()
            };
            // Only add the failover state counters if installed as failover server
            if (RecorderConfig.Instance.FailoverServer.InstalledAsFailoverServer)
            {
                recorderPerformanceCounters.Add(new FailoverStatePerformance());
            }

            return recorderPerformanceCounters;
        }

        private void OnBeforePerformanceCounterInstanceCreate(object source, PerformanceCounterEventArgs e)
        {
            try
            {
                // Finds the category in the snapshot by case-insensitive name and copies its names
                // into a working list. A category missing from the snapshot leaves instances null,
                // and nothing is removed.
                var instances = _recorderPerformanceCategoryCountersAndInstances
                                .FirstOrDefault(rpc => rpc.CategoryName.Equals(e.PerformanceCategoryName, StringComparison.OrdinalIgnoreCase))?.CounterInstances.ToList();

                if (instances != null)
                {
                    foreach (var instanceId in e.PerformanceCounterInstanceIds)
                    {
                        // Matching is by substring, so every existing name that contains the id
                        // anywhere is a candidate. ToList copies the matches so the working list
                        // can be changed during the loop.
                        var instanceToDelete = instances.Where(i => i.Contains(instanceId)).ToList();
                        foreach (var instance in instanceToDelete)
                        {
                            // The instance about to be created is kept, and any other name for the
                            // same id is removed. For example, id "7" with new name "Cam 7 (new)"
                            // removes an existing "Cam 7 (old)" but leaves "Cam 7 (new)".
                            if (!e.PerformanceCounterInstanceName.Equals(instance, StringComparison.OrdinalIgnoreCase))
                            {
                                // The final false opens the counter for writing, which
                                // RemoveInstance needs, and the using block releases the counter
                                // afterward.
                                using (var counter = new System.Diagnostics.PerformanceCounter(
                                    e.PerformanceCategoryName,
                                    e.PerformanceCounterName,
                                    instance,
                                    false))
                                {
                                    counter.RemoveInstance();
                                    // Dropping the name from the working list stops a later id in
                                    // the same event from matching it again. The stored snapshot
                                    // is not changed.
                                    instances.Remove(instance);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure during cleanup is logged and not rethrown to whoever raised the
                // event.
                _logger.LogError("Error occurred while reading performance counter instances.\r\nException:\r\n{0}", ex);
            }
        }
        #endregion
    }
}
