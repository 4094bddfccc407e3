/*
 * Reads two disk-usage interval settings and caches the instance names that each recorder
 * performance counter category has on the machine. Initialize subscribes a handler to
 * PerformanceCounterHelper's before-create event, reads the intervals, and then builds the cache
 * from a fixed list of categories. When a counter instance is about to be created, the handler
 * looks up the cached instances of its category. It removes any whose name contains one of the
 * event's instance ids but differs from the new instance name.
 * PerformanceCategoryCountersAndInstances is the cache entry that pairs a category name with its
 * instance names.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml;

using VideoOS.Common.Integration.Diagnostics;
using VideoOS.Diagnostics.Logging;
using VideoOS.Recorder.PrivateConfigXmlExtensions;
using VideoOS.Utilities.Diagnostics;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Defines the performance counter configuration.
    /// </summary>
    [DebuggerDisplay("PerformanceCategoryCountersAndInstances. {CategoryName}")]
    public class PerformanceCategoryCountersAndInstances
    {
        /// <summary>
        /// Category name.
        /// </summary>
        public string CategoryName { get; private set; }

        /// <summary>
        /// Counter instances.
        /// </summary>
        public IEnumerable<string> CounterInstances { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="categoryName">Category name.</param>
        /// <param name="counterInstances">Counter instances.</param>
        public PerformanceCategoryCountersAndInstances(string categoryName, IEnumerable<string> counterInstances)
        {
            CategoryName = categoryName;
            CounterInstances = counterInstances;
        }
    }

    /// <summary>
    /// Representation of the 'performancecounter' node type.
    /// </summary>
    internal sealed class PerformanceCounterConfig : IPerformanceCounterConfig
    {
        /// <summary>
        /// Initialize builds this cache; it stays null until then, and each build replaces it
        /// instead of merging.
        /// </summary>
        private IEnumerable<PerformanceCategoryCountersAndInstances> _recorderPerformanceCategoryCountersAndInstances;
        private ILog _logger;

        /// <inheritdoc />
        public int DeviceDiskUsageIncrementIntervalInSeconds { get; private set; }

        /// <inheritdoc />
        public int MediaDBDiskUsageIncrementIntervalInSeconds { get; private set; }

        /// <see cref="IPerformanceCounterConfig.Initialize"/>
        public void Initialize(XmlElement performanceCounterNode, ILog logger)
        {
            if (performanceCounterNode == null)
                throw new ArgumentNullException(nameof(performanceCounterNode));

            // The logger is checked before subscribing because the handler and the cache builder
            // both log through it. Each Initialize call adds one more subscription, so a second
            // call makes the handler run twice per event.
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));

            // Hook into the Recorder's PerformanceCounterHelper when performance counters are created.
            PerformanceCounterHelper.PerformanceCounterInstanceBeforeCreate += OnBeforePerformanceCounterInstanceCreate;

            // Both intervals are read with bounds 0 and 4294967.
            DeviceDiskUsageIncrementIntervalInSeconds = performanceCounterNode.ReadChildElementValueAsInt32("DeviceDiskUsageIncrementIntervalInSeconds", 0, 4294967);

            MediaDBDiskUsageIncrementIntervalInSeconds = performanceCounterNode.ReadChildElementValueAsInt32("MediaDBDiskUsageIncrementIntervalInSeconds", 0, 4294967);

            InitializeRecorderPerformanceCounterCategories();
        }

        private void InitializeRecorderPerformanceCounterCategories()
        {
            // Collects information about Recorder performance counters and cache this for faster operations later
            List<PerformanceCounterCategoryBase> performanceCounters = LoadRecorderPerformanceCounters();
            // A category whose instance names cannot be read is logged and left out of the list.
            // The handler then finds no entry for it and removes nothing.
            List<PerformanceCategoryCountersAndInstances> rpcList = new List<PerformanceCategoryCountersAndInstances>();
            performanceCounters.ForEach(category =>
            {
                try
                {
                    // Find all instances that exist for the counters
                    string[] rpcInstances = PerformanceCounterCategoryReader.ReadInstanceNames(category.CategoryName);
                    rpcList.Add(new PerformanceCategoryCountersAndInstances(category.CategoryName, rpcInstances));
                }
                catch (Exception e)
                {
                    _logger.LogError("Error occurred while reading performance counter instances.\r\nException:\r\n{0}", e);
                }
            }
            );
            _recorderPerformanceCategoryCountersAndInstances = rpcList;
        }

        private static List<PerformanceCounterCategoryBase> LoadRecorderPerformanceCounters()
        {
            List<PerformanceCounterCategoryBase> list = new List<PerformanceCounterCategoryBase>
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

            // Reads the failover flag from the RecorderConfig singleton when Initialize runs. This
            // gives 13 categories on a failover server and 12 otherwise.
            if (RecorderConfig.Instance.FailoverServer.InstalledAsFailoverServer)
            {
                list.Add(new FailoverStatePerformance());
            }

            return list;
        }

        private void OnBeforePerformanceCounterInstanceCreate(object source,
                                                              PerformanceCounterEventArgs e)
        {
            try
            {
                // Category names match ignoring case. ToList copies the cached names, so removals
                // below change only this local list and not the cache.
                List<string> cachedRpcInstanceIds = _recorderPerformanceCategoryCountersAndInstances.FirstOrDefault(rpc => rpc.CategoryName.Equals(e.PerformanceCategoryName, StringComparison.OrdinalIgnoreCase))?.CounterInstances.ToList();

                if (cachedRpcInstanceIds != null)
                {
                    foreach (string recorderId in e.PerformanceCounterInstanceIds)
                    {
                        // Iterating over a further copy lets names be removed from
                        // cachedRpcInstanceIds inside the loop. Contains here is ordinal and
                        // case-sensitive.
                        foreach (string cachedRpcInstanceId in cachedRpcInstanceIds.ToList().Where(i => i.Contains(recorderId)))
                        {
                            // Example: ids ['abc'], cached ['abc_1', 'abc_2', 'xyz'], new instance
                            // 'abc_2'. Here 'abc_1' is removed, 'abc_2' is kept as the instance
                            // being created, and 'xyz' does not match.
                            if (!e.PerformanceCounterInstanceName.Equals(cachedRpcInstanceId, StringComparison.OrdinalIgnoreCase))
                            {
                                // The counter is opened writable (readOnly false), which
                                // RemoveInstance requires. The using block disposes it after each
                                // removal.
                                using (PerformanceCounter counter = new PerformanceCounter(e.PerformanceCategoryName, e.PerformanceCounterName, cachedRpcInstanceId, false))
                                {
                                    counter.RemoveInstance();
                                    cachedRpcInstanceIds.Remove(cachedRpcInstanceId);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one from RemoveInstance, is logged and not rethrown, so
                // it never reaches the code raising the event. Instances not yet removed stay as
                // they are.
                _logger.LogError("Error occurred while reading performance counter instances.\r\nException:\r\n{0}", ex);
            }
        }
    }
}
