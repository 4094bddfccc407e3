using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using VideoOS.Management.Common;

namespace VideoOS.DataCollector.Service
{
    /// <summary>
    /// Reads whole performance counter categories, at most once each minimum sample interval, and
    /// computes a counter's value from the last two readings. The newer worker's version of this
    /// class is Sample/Services/PerformanceCounterReaderService.cs.
    /// </summary>
    internal class PerformanceCounterReader : IDisposable
    {
        private readonly ConcurrentDictionary<string, PerformanceCounterReaderCategory> _categories = new ConcurrentDictionary<string, PerformanceCounterReaderCategory>(StringComparer.OrdinalIgnoreCase);

        internal void DoSample(string categoryName)
        {
            GetCategory(categoryName).DoSample();
        }

        internal PerformanceCounterValue GetValue(string categoryName, string counterName, string instanceName)
        {
            return GetCategory(categoryName).GetValue(counterName, instanceName);
        }

        private PerformanceCounterReaderCategory GetCategory(string categoryName)
        {
            PerformanceCounterReaderCategory category;
            if (!_categories.TryGetValue(categoryName, out category))
            {
                var newCategory = new PerformanceCounterReaderCategory(categoryName);
                category = _categories.GetOrAdd(categoryName, newCategory);
                if (!ReferenceEquals(category, newCategory))
                {
                    newCategory.Dispose();
                }
            }
            return category;
        }

        public void Dispose()
        {
            foreach (var category in _categories.Values)
            {
                category.Dispose();
            }
        }
    }

    /// <summary>
    /// A value that could not be computed yet: the category has no two readings of the instance.
    /// </summary>
    internal class UnknownPerformanceCounterValue : PerformanceCounterValue
    {
    }

    internal class PerformanceCounterReaderCategory : IDisposable
    {
        private readonly PerformanceCounterCategory _category;
        private readonly ReaderWriterLockSlim _lock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
        private DateTime _collectionTime = DateTime.MinValue;
        private InstanceDataCollectionCollection _data;
        private InstanceDataCollectionCollection _previousData;
        private bool _initialized;

        internal PerformanceCounterReaderCategory(string categoryName)
        {
            _category = new PerformanceCounterCategory(categoryName);
        }

        internal void DoSample()
        {
            if (TimeToCollect())
            {
                CollectData();
            }
        }

        /// <summary>
        /// The first read of a category takes two readings, one minimum sample interval apart.
        /// </summary>
        internal PerformanceCounterValue GetValue(string counterName, string instanceName)
        {
            if (!_initialized)
            {
                DoSample();
                Thread.Sleep(Config.CounterStateMinSampleIntervalMS);
                DoSample();
                _initialized = true;
            }

            _lock.EnterReadLock();
            try
            {
                if (!HasInstanceData(_data, counterName, instanceName) || !HasInstanceData(_previousData, counterName, instanceName))
                {
                    return new UnknownPerformanceCounterValue();
                }

                CounterSample currentSample = _data[counterName][instanceName].Sample;
                return new PerformanceCounterValue
                {
                    CategoryName = _category.CategoryName,
                    CounterName = counterName,
                    InstanceName = instanceName,
                    CollectionTime = _collectionTime,
                    RawValue = currentSample.RawValue,
                    CalculatedValue = GetCalculatedValue(_previousData[counterName][instanceName].Sample, currentSample, counterName)
                };
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }

        private float GetCalculatedValue(CounterSample previousSample, CounterSample currentSample, string counterName)
        {
            try
            {
                return CounterSampleCalculator.ComputeCounterValue(previousSample, currentSample);
            }
            catch (InvalidOperationException ex)
            {
                DataCollectorEngine.Logger.LogError("Failed to sample for {0} {1}: {2}", _category.CategoryName, counterName, ex);
                return 0.0f;
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                DataCollectorEngine.Logger.LogError("Failed to sample for {0} {1}: {2}", _category.CategoryName, counterName, ex);
                return 0.0f;
            }
        }

        private static bool HasInstanceData(InstanceDataCollectionCollection data, string counterName, string instanceName)
        {
            return data != null && data[counterName] != null && data[counterName][instanceName] != null;
        }

        private bool TimeToCollect()
        {
            _lock.EnterReadLock();
            try
            {
                return (DateTime.UtcNow - _collectionTime).TotalMilliseconds >= Config.CounterStateMinSampleIntervalMS;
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
                if (!TimeToCollect())
                {
                    return;
                }
                InstanceDataCollectionCollection currentData = _category.ReadCategory();
                _previousData = _data;
                _data = currentData;
                _collectionTime = DateTime.UtcNow;
            }
            catch (InvalidOperationException ex)
            {
                DataCollectorEngine.Logger.LogError(ex.ToString());
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                DataCollectorEngine.Logger.LogError(ex.ToString());
            }
            catch (UnauthorizedAccessException ex)
            {
                DataCollectorEngine.Logger.LogError(ex.ToString());
            }
            finally
            {
                _lock.ExitWriteLock();
            }
        }

        public void Dispose()
        {
            _lock.Dispose();
        }
    }
}
