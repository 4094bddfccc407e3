/*
 * Builds a name-keyed set of performance probes from an XML counter definition, given either as a
 * string or read from the embedded SCPerformanceCounters.xml resource. This happens only when the
 * client configuration enables performance counters; otherwise the collection stays empty. Each
 * parsed definition goes through ProbeClassFactory. The factory creates a latch timing probe for a
 * fixed list of names and a dummy probe, with a logged warning, for any other name. Lookups of
 * unregistered names return a shared dummy instead of failing, so callers can use a probe without
 * checking for it. Disposing the manager disposes the collection and the probes it holds.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Microsoft.Extensions.Logging;

using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared;
using VideoOS.Shared.PerformanceCounters;
namespace VideoOS.RemoteClient.Application.PerformanceCounters
{
    // The namespace VideoOS.Configuration would hide the performance counters' Configuration class here.
    using Configuration = global::VideoOS.Shared.PerformanceCounters.Configuration;

    public class PerformanceProbesManager : IPerformanceProbesManager
    {
        public IPerformanceProbesCollection Counters { get { return _counters; } }
        /// <summary>
        /// The fallback dummy is returned by the indexer for any name not added. It is never stored
        /// in the dictionary, so collection Dispose does not dispose it.
        /// </summary>
        private readonly PerformanceProbesCollection _counters = new PerformanceProbesCollection(new DummyPerformanceProbe("NotAProbe", "Not a performance probe: this is a dummy for unknown/not registered probes.", "Not a category"));

        private readonly ILogger _logger;

        internal PerformanceProbesManager(string xmlCountersData, ILogger? logger = null)
        {
            // The logger is assigned before the early return, so it is set even when counters are
            // disabled.
            _logger = logger ?? VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");

            // When counters are disabled, every lookup yields the fallback dummy.
            if (!ClientApplicationConfiguration.SmartClient_EnablePerformanceCounters)
            {
                return;
            }

            // Errors the configuration reports go to ReportError, which logs each message as a
            // warning.
            var configuration = new Configuration(xmlCountersData, ReportError);

            configuration.Parse();

            InitializeFrom(configuration);
        }

        public PerformanceProbesManager(ILogger? logger = null)
        {
            _logger = logger ?? VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");
            
            if (!ClientApplicationConfiguration.SmartClient_EnablePerformanceCounters)
            {
                return;
            }

            // The two-argument overload scopes the resource name by the namespace of
            // IPerformanceProbe. If no such resource exists, the stream is null and the
            // StreamReader constructor throws.
            using (var stream = typeof(IPerformanceProbe).Assembly.GetManifestResourceStream(typeof(IPerformanceProbe), @"SCPerformanceCounters.xml"))
            {
                using (var stringReader = new System.IO.StreamReader(stream))
                {
                    var configuration = new Configuration(stringReader, ReportError);

                    configuration.Parse();

                    InitializeFrom(configuration);
                }
            }
        }

        private void ReportError(Exception ex)
        {
            // Only the exception message is logged, not its type or stack trace.
            _logger.LogWarning("{ExceptionMessage}", ex.Message);
        }

        private void InitializeFrom(Configuration configuration)
        {
            foreach (var category in configuration.Definitions)
            {
                var categoryName = category.Key.Name;
                foreach (var dataDefinition in category.Value)
                {
                    IPerformanceProbe probe = ProbeClassFactory(categoryName, dataDefinition);

                    // Dictionary.Add throws on a duplicate key, so definition names must be unique
                    // across all categories, not just within one.
                    _counters.Add(dataDefinition.Name, probe);
                }
            }
        }

        public class PerformanceProbesCollection : IPerformanceProbesCollection
        {
            private readonly Dictionary<string, IPerformanceProbe> _performanceProbes = new Dictionary<string, IPerformanceProbe>();
            private readonly IPerformanceProbe _fallbackValue;

            protected internal PerformanceProbesCollection([NotNull] IPerformanceProbe fallbackValue)
            {
                if (fallbackValue == null)
                {
                    throw new ArgumentNullException(nameof(fallbackValue));
                }

                _fallbackValue = fallbackValue;
            }

            public IPerformanceProbe this[string key]
            {
                get
                {
                    IPerformanceProbe value;
                    // Unknown keys, including every key after Dispose or Clear, resolve to the
                    // fallback probe.
                    if (!_performanceProbes.TryGetValue(key, out value))
                    {
                        value = _fallbackValue;
                    }
                    return value;
                }
                // Unlike Add, the setter silently replaces an existing entry.
                set => _performanceProbes[key] = value;
            }

            public void Add(string name, IPerformanceProbe probe)
            {
                _performanceProbes.Add(name, probe);
            }

            private bool _disposed;

            protected virtual void Dispose(bool disposing)
            {
                if (!_disposed)
                {
                    if (disposing)
                    {
                        // The flag is set only when disposing is true, so a call with false leaves
                        // the collection usable and disposable later.
                        _disposed = true;

                        // Each probe is disposed before the dictionary is emptied, so the
                        // collection owns the probes it holds.
                        foreach (var pair in _performanceProbes)
                        {
                            pair.Value.Dispose();
                        }

                        _performanceProbes.Clear();
                    }
                }
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            IEnumerator<IPerformanceProbe> IEnumerable<IPerformanceProbe>.GetEnumerator()
            {
                // The generic enumerator yields probes only, while the non-generic one below
                // yields KeyValuePair entries that include the names.
                return _performanceProbes.Values.GetEnumerator();
            }

            public IEnumerator GetEnumerator()
            {
                return _performanceProbes.GetEnumerator();
            }

            public void Clear()
            {
                // Clear drops the probes without disposing them.
                _performanceProbes.Clear();
            }
        }

        private IPerformanceProbe ProbeClassFactory(string categoryName, Configuration.CounterCreationDataEx counterData)
        {
            IPerformanceProbe probe = null;
            // Names are matched exactly and case-sensitively against the definition's Name, not
            // its CounterName.
            switch (counterData.Name)
            {
                // WithLatch
                case @"LoginTime":
                case @"FetchConfigurationViewTime":
                case @"FetchConfigurationCameraTime":
                case @"ViewChangeTime":
                case @"WorkSpaceChangeTime":
                case @"MapLoadTime":
                case @"MapDrawTime":
                    {
                        try
                        {
                            // If constructing the probe throws, a dummy with the same name and
                            // counter takes its place and a warning is logged. Loading then
                            // continues with the remaining definitions.
                            probe = new OperationTimeWithLatchPerfProbe(counterData.Name
                                , counterData.CounterName
                                , categoryName);
                        }
                        catch (Exception ex)
                        {
                            probe = new DummyPerformanceProbe(counterData.Name
                                , counterData.CounterName
                                , categoryName);

                            _logger.LogWarning("Cannot instantiate performance probe with Name '{Name}'. Error message '{ExceptionMessage}'.", counterData.Name, ex.Message);
                        }
                        break;
                    }
                // Unrecognised names still get a registered dummy, so looking them up returns that
                // dummy rather than the shared fallback.
                default:
                    probe = new DummyPerformanceProbe(counterData.Name
                        , counterData.CounterName
                        , categoryName);

                    _logger.LogWarning("Unknown performance probe Name '{Name}'.", counterData.Name);
                    break;
            }

            return probe;
        }

        private bool _disposed;
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }
            if (disposing)
            {
                // The flag is set only on a disposing call, so a repeated Dispose does not dispose
                // the collection twice.
                _disposed = true;

                _counters.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
