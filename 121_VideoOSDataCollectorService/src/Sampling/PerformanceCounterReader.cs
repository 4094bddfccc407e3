/*
 * Keeps one PerformanceCounterReaderCategory per category name, created on first use and matched
 * case-insensitively, and routes sampling and value requests to it. A category holds a reading for
 * each counter and instance that has been asked for, keeping its last two samples. The returned
 * value is computed from that pair by CounterSampleCalculator. One recursive reader-writer lock
 * per category guards the readings and the shared collection time. Both whole-category collection
 * and single samples update that time, so any sample pushes the next collection back by a full
 * minimum interval.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using VideoOS.Management.Common;

namespace VideoOS.DataCollector.Service
{
    /// <summary>
    /// Reads performance counters by category, at most once each minimum sample interval, and
    /// computes a counter's value from its last two readings. The newer worker's version of this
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
            // The lock-free lookup handles the common case. On a miss, two threads may both build
            // a category; GetOrAdd keeps one, and the other is disposed at once so that its lock
            // is released.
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

    /// <summary>
    /// The counters read in one category. Each counter that has been asked for is sampled on its
    /// own (Mono reads no whole category), all of them together at most once each minimum sample
    /// interval.
    /// </summary>
    internal class PerformanceCounterReaderCategory : IDisposable
    {
        private readonly string _categoryName;
        /// <summary>
        /// Recursion is required because CollectData holds the write lock while calling
        /// TimeToCollect, which takes the read lock, and Sample, which takes the write lock again.
        /// </summary>
        private readonly ReaderWriterLockSlim _lock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
        private readonly Dictionary<string, CounterReading> _counters = new Dictionary<string, CounterReading>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// MinValue makes the first collection due at once.
        /// </summary>
        private DateTime _collectionTime = DateTime.MinValue;

        internal PerformanceCounterReaderCategory(string categoryName)
        {
            _categoryName = categoryName;
        }

        internal void DoSample()
        {
            if (TimeToCollect())
            {
                CollectData();
            }
        }

        /// <summary>
        /// A counter read for the first time takes two readings, one minimum sample interval apart.
        /// </summary>
        internal PerformanceCounterValue GetValue(string counterName, string instanceName)
        {
            CounterReading reading;
            _lock.EnterWriteLock();
            try
            {
                // Counter and instance are joined with a backslash to form the reading's key, and
                // the dictionary ignores case.
                string key = counterName + "\\" + instanceName;
                if (!_counters.TryGetValue(key, out reading))
                {
                    // The counter is opened read-only. It is created under the write lock, so two
                    // callers asking for the same key share one reading.
                    reading = new CounterReading(new PerformanceCounter(_categoryName, counterName, instanceName, true));
                    _counters.Add(key, reading);
                }
            }
            finally
            {
                _lock.ExitWriteLock();
            }

            // A new reading needs a previous and a current sample to compute a rate, so the caller
            // blocks for the minimum interval, for example 500 ms when
            // CounterStateMinSampleIntervalMS is 500. Two callers racing here may each add
            // samples; only the last two are kept.
            if (!reading.HasTwoSamples)
            {
                Sample(reading);
                Thread.Sleep(Config.CounterStateMinSampleIntervalMS);
                Sample(reading);
            }

            _lock.EnterReadLock();
            try
            {
                // If either sample failed, the value stays unknown until later collections fill
                // the pair.
                if (!reading.HasTwoSamples)
                {
                    return new UnknownPerformanceCounterValue();
                }

                return new PerformanceCounterValue
                {
                    CategoryName = _categoryName,
                    CounterName = counterName,
                    InstanceName = instanceName,
                    CollectionTime = _collectionTime,
                    RawValue = reading.Current.RawValue,
                    CalculatedValue = GetCalculatedValue(reading.Previous, reading.Current, counterName)
                };
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }

        /// <summary>
        /// A sample pair the calculator cannot use is logged and reported as 0.
        /// </summary>
        private float GetCalculatedValue(CounterSample previousSample, CounterSample currentSample, string counterName)
        {
            try
            {
                return CounterSampleCalculator.ComputeCounterValue(previousSample, currentSample);
            }
            catch (InvalidOperationException ex)
            {
                DataCollectorEngine.Logger.LogError("Failed to sample for {0} {1}: {2}", _categoryName, counterName, ex);
                return 0.0f;
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                DataCollectorEngine.Logger.LogError("Failed to sample for {0} {1}: {2}", _categoryName, counterName, ex);
                return 0.0f;
            }
        }

        private bool TimeToCollect()
        {
            _lock.EnterReadLock();
            try
            {
                // With a 1000 ms interval and a last collection 999 ms ago, this returns false; at
                // 1000 ms it returns true.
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
                // The time is checked again under the write lock, so that of two threads that both
                // saw the interval pass, only the first collects.
                if (!TimeToCollect())
                {
                    return;
                }
                foreach (CounterReading reading in _counters.Values)
                {
                    // Every counter asked for so far is sampled on its own, each through Sample.
                    Sample(reading);
                }
                _collectionTime = DateTime.UtcNow;
            }
            finally
            {
                _lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// A counter or instance that cannot be read keeps its last samples.
        /// </summary>
        private void Sample(CounterReading reading)
        {
            _lock.EnterWriteLock();
            try
            {
                // _collectionTime moves only after a successful sample. Exceptions other than the
                // three caught here propagate after the lock is released.
                reading.Add(reading.Counter.NextSample());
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
            // Each PerformanceCounter owned by a reading is disposed, then the lock, which leaves
            // the category unusable afterwards.
            foreach (CounterReading reading in _counters.Values)
            {
                reading.Counter.Dispose();
            }
            _lock.Dispose();
        }

        /// <summary>
        /// A two-slot history: Add shifts Current into Previous, and _count tells whether both
        /// slots hold real samples rather than default values.
        /// </summary>
        private class CounterReading
        {
            private int _count;

            internal CounterReading(PerformanceCounter counter)
            {
                Counter = counter;
            }

            internal PerformanceCounter Counter { get; private set; }
            internal CounterSample Previous { get; private set; }
            internal CounterSample Current { get; private set; }
            /// <summary>
            /// For example, after one Add, Previous is still the default sample and the count is 1,
            /// so the pair is not used.
            /// </summary>
            internal bool HasTwoSamples => _count >= 2;

            internal void Add(CounterSample sample)
            {
                Previous = Current;
                Current = sample;
                _count++;
            }
        }
    }
}
