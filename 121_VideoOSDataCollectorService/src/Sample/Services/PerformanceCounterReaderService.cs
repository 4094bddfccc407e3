/*
 * Reads performance counter categories on demand and keeps the two most recent snapshots for each
 * category, so it can return both raw and calculated values. PerformanceCounterReaderService holds
 * one PerformanceCounterReaderCategory per category name, creates each one the first time it is
 * asked for, and shares them across threads. DoSample refreshes a category, reading it at most
 * once per CounterStateMinSampleIntervalMS. GetValue pairs a counter instance's current and
 * previous snapshots through CounterSampleCalculator. Within each category, a reader/writer lock
 * guards both the replacing of snapshots and the reads from them.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using VideoOS.DataCollector.Service.Configuration;
using VideoOS.DataCollector.Service.Entities;
using VideoOS.DataCollector.Service.Entities.DataCollection;

namespace VideoOS.DataCollector.Service.Sample.Services
{
    public class PerformanceCounterReaderService : IDisposable
    {
        /// <summary>
        /// One reader per category name; ConcurrentDictionary lets concurrent callers look up and
        /// add entries without any external locking.
        /// </summary>
        private readonly ConcurrentDictionary<string, PerformanceCounterReaderCategory> _categories;
        private readonly ILogger<PerformanceCounterReaderService> _logger;
        private readonly RuleOptions _options;
        public PerformanceCounterReaderService(ILogger<PerformanceCounterReaderService> logger, IOptions<RuleOptions> options)
        {
            _categories = new ConcurrentDictionary<string, PerformanceCounterReaderCategory>();
            _logger = logger;
            _options = options.Value;
        }

        /// <summary>
        /// Refreshes the named category's snapshots and creates its reader on first use; the
        /// category itself throttles how often it actually reads.
        /// </summary>
        internal virtual void DoSample(string categoryName)
        {
            PerformanceCounterReaderCategory category = GetCategory(categoryName);
            category.DoSample();
        }

        /// <summary>
        /// Returns the value of the named counter instance; a category not seen before is created
        /// here, and its first GetValue samples it twice before answering.
        /// </summary>
        internal virtual PerformanceCounterValue GetValue(string categoryName, string counterName, string instanceName)
        {
            PerformanceCounterReaderCategory category = GetCategory(categoryName);
            return category.GetValue(counterName, instanceName);
        }

        /// <summary>
        /// The lookup is split into TryGetValue and then GetOrAdd, so the common path allocates
        /// nothing. When two threads add the same name at once, GetOrAdd keeps one instance and
        /// returns it to both. The thread whose instance was discarded disposes it, which releases
        /// its lock.
        /// </summary>
        private PerformanceCounterReaderCategory GetCategory(string categoryName)
        {
            if (!_categories.TryGetValue(categoryName, out var category))
            {
                var newCategory = new PerformanceCounterReaderCategory(categoryName, _logger, _options);
                category = _categories.GetOrAdd(categoryName, newCategory);
                if (!category.Equals(newCategory))
                {
                    //This thread lost the race against another thread so we dispose the new category.
                    newCategory.Dispose();
                }
            }

            return category;
        }

        /// <summary>
        /// Disposes the lock of every category reader, but the dictionary keeps its entries, so any
        /// use of the service after this reaches disposed locks.
        /// </summary>
        public void Dispose()
        {
            foreach (KeyValuePair<string, PerformanceCounterReaderCategory> perfCounter in _categories)
            {
                perfCounter.Value.Dispose();
            }
        }
    }

    /// <summary>
    /// Holds one category's latest and previous ReadCategory snapshots plus the UTC time of the
    /// latest successful read; UpdateSampleData always moves _data and _previousData together.
    /// </summary>
    internal class PerformanceCounterReaderCategory : IDisposable
    {
        private readonly PerformanceCounterCategory _category;
        /// <summary>
        /// Starts at DateTime.MinValue so that the first TimeToCollect check passes and the first
        /// DoSample always reads.
        /// </summary>
        private DateTime _collectionTime;
        private InstanceDataCollectionCollection _data;
        /// <summary>
        /// The snapshot read just before _data; rate-type counters need two samples, so calculated
        /// values come from this pair.
        /// </summary>
        private InstanceDataCollectionCollection _previousData;
        private readonly ReaderWriterLockSlim _lock;
        private bool _initialized;
        private readonly ILogger<PerformanceCounterReaderService> _logger;
        private readonly RuleOptions _options;

        internal PerformanceCounterReaderCategory(string category, ILogger<PerformanceCounterReaderService> logger, RuleOptions options)
        {
            _category = new PerformanceCounterCategory(category);
            _collectionTime = DateTime.MinValue;
            // Recursion is required because CollectData holds the write lock and then calls
            // TimeToCollect, which enters the read lock on the same thread; a non-recursive lock
            // would throw LockRecursionException there.
            _lock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
            _logger = logger;
            _options = options;
        }

        internal void DoSample()
        {
            // This first check takes only the read lock, so the many calls that fall inside the
            // interval do not block readers; CollectData checks again under the write lock.
            if (TimeToCollect())
            {
                CollectData();
            }
        }

        internal PerformanceCounterValue GetValue(string counterName, string instanceName)
        {
            // Until initialization there is at most one snapshot, so the first caller forces two
            // reads before it answers.
            if (!_initialized)
            {
                EnsureCalculatedValueInitialization();
            }

            _lock.EnterReadLock();
            try
            {
                PerformanceCounterValue value = GetInstanceData(counterName, instanceName);
                return value;
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }

        /// <summary>
        /// Two reads spaced by the minimum interval fill both _previousData and _data. For example,
        /// with CounterStateMinSampleIntervalMS at 1000, the calling thread reads, blocks for one
        /// second, then reads again.
        /// </summary>
        private void EnsureCalculatedValueInitialization()
        {
            DoSample();
            Thread.Sleep(_options.CounterStateMinSampleIntervalMS);
            DoSample();
            _initialized = true;
        }

        private PerformanceCounterValue GetInstanceData(string counterName, string instanceName)
        {
            // Prefilled with the collection time and zeros; the raw and calculated values are set
            // only once the matching instance is found.
            var value = new PerformanceCounterValue(instanceName, counterName, _category.CategoryName)
            {
                CollectionTime = _collectionTime,
                CalculatedValue = 0,
                RawValue = 0
            };
            // A counter or instance missing from the latest snapshot, or from the previous one,
            // yields UnknownPerformanceCounterValue rather than a zero-valued result.
            if (!HasInstanceData(_data, counterName, instanceName))
            {
                return new UnknownPerformanceCounterValue();
            }

            CounterSample currentSample = _data[counterName][instanceName].Sample;
            value.RawValue = currentSample.RawValue;
            if (!HasInstanceData(_previousData, counterName, instanceName))
            {
                return new UnknownPerformanceCounterValue();
            }

            CounterSample previousSample = _previousData[counterName][instanceName].Sample;
            value.CalculatedValue = GetCalculatedValue(currentSample, previousSample, counterName);
            return value;
        }

        private float GetCalculatedValue(CounterSample currentSample, CounterSample previousSample, string counterName)
        {
            try
            {
                // Uses the counter type carried in the samples to turn the two readings into a
                // displayable value, for example a rate over the time between them.
                float calculatedValue = CounterSampleCalculator.ComputeCounterValue(previousSample, currentSample);
                return calculatedValue;
            }
            catch(InvalidOperationException ex)
            {
                // A failed calculation is logged and reported as 0, so one bad counter does not
                // throw out of GetValue.
                _logger.LogError("Failed to sample for {0} {1}", _category.CategoryName ?? string.Empty, counterName ?? string.Empty);
                _logger.LogError(ex.ToString());
                return 0.0f;
            }
            catch(System.ComponentModel.Win32Exception ex)
            {
                //Note that win32 exceptions do not contain a catchable type.
                _logger.LogError("Failed to sample for {0} {1}", _category.CategoryName ?? string.Empty, counterName ?? string.Empty);
                _logger.LogError(ex.ToString());
                return 0.0f;
            }
        }

        private static bool HasInstanceData(InstanceDataCollectionCollection data, string counterName, string instanceName)
        {
            // The null-conditional chain gives false when the snapshot is null or when the counter
            // or instance lookup returns null.
            return data?[counterName]?[instanceName] != null;
        }

        private bool TimeToCollect()
        {
            _lock.EnterReadLock();
            try
            {
                // For example, with an interval of 1000 ms, a last read 400 ms ago returns false
                // and one 1000 ms ago returns true.
                TimeSpan timeSinceLastCollect = DateTime.UtcNow - _collectionTime;
                return timeSinceLastCollect.TotalMilliseconds >= _options.CounterStateMinSampleIntervalMS;
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }

        private void CollectData()
        {
            _lock.EnterWriteLock();
            try
            {
                // Checked again under the write lock: threads that passed the first check together
                // queue here, only the first one reads, and the rest see the new _collectionTime
                // and return.
                if (!TimeToCollect())
                {
                    return;
                }

                // If ReadCategory throws, UpdateSampleData is skipped, so both snapshots and
                // _collectionTime stay unchanged and the next DoSample tries again.
                InstanceDataCollectionCollection currentData = _category.ReadCategory();
                //Current data can be empty when PerformanceCounter fails to read category from performance library.
                UpdateSampleData(currentData);
            }
            catch (InvalidOperationException ex)
            {
                //This exception can be thrown by System.Diagnostics.PerformanceCounterCategory.ReadCategory() if the instance isn't in an excepted format
                _logger.LogError(ex.ToString());
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                //Note that win32 exceptions do not contain a catchable type.
                _logger.LogError(ex.ToString());
            }
            catch (UnauthorizedAccessException ex)
            {
                //This exception can be thrown by System.Diagnostics.PerformanceCounterInstance.NextSample() if the call to QueryPerformanceData fails with error code ERROR_ACCESS_DENIED || ERROR_BAD_DRIVER
                _logger.LogError(ex.ToString());
            }
            finally
            {
                _lock.ExitWriteLock();
            }
        }

        private void UpdateSampleData(InstanceDataCollectionCollection currentData)
        {
            //The previous data is for the calculated values
            _previousData = _data;
            _data = currentData;
            // Stamped after the read completes, so the next interval is measured from that point.
            _collectionTime = DateTime.UtcNow;
        }

        public void Dispose()
        {
            _lock.Dispose();
        }
    }
}
