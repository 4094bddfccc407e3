using System;
using System.Diagnostics;

namespace VideoOS.RemoteClient.Application.PerformanceCounters
{
    /// <summary>
    /// Base probe whose measuring operations all throw; subclasses override the ones their probe
    /// type supports.
    /// </summary>
    public class PerformanceProbeBase : IPerformanceProbe, IDisposable
    {
        #region Variables

        protected bool _disposed = false;

        #endregion Variables

        #region Properties

        protected PerformanceCounter _counter
        { get; set; }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Passing initializeCounter false skips creating the writable PerformanceCounter, so
        /// _counter stays null; Dispose allows for that.
        /// </summary>
        protected PerformanceProbeBase(string id, string counterName, string counterCategory, bool initializeCounter = true)
        {
            Id = id;
            CounterName = counterName;
            CounterCategory = counterCategory;

            if (initializeCounter)
            {
                // The counter is opened writable, and creating it can throw if the category or
                // counter does not exist.
                _counter = new PerformanceCounter(counterCategory, counterName, readOnly: false);
            }
        }

        #endregion Constructor

        #region Interface_Implementation

        #region Properties

        public string Id
        {
            get;
        }

        public string CounterName
        {
            get;
        }

        public string CounterCategory
        {
            get;
        }

        #endregion Properties

        #region Methods

        public virtual bool Start()
        {
            throw new InvalidOperationException("Operation is not available for this probe type.");
        }

        public virtual bool Start(bool cancelLastStart)
        {
            throw new InvalidOperationException("Operation is not available for this probe type.");
        }

        public virtual void Lap()
        {
            throw new InvalidOperationException("Operation is not available for this probe type.");
        }

        public virtual void Reset()
        {
            throw new InvalidOperationException("Operation is not available for this probe type.");
        }

        public virtual void Finish()
        {
            throw new InvalidOperationException("Operation is not available for this probe type.");
        }

        public virtual long SetValue(long value)
        {
            throw new InvalidOperationException("Operation is not available for this probe type.");
        }

        /// <summary>
        /// Try to start the given probe and then execute the code in given block.
        /// If there's any exception while starting the probe, that won't cause the given block of code to not execute.
        /// Remember to not start any other probe while having one running or you will break the start-stop scenarios.
        /// Also, any measurement error while stopping the probe won't cause any issues in the given block of code.
        /// </summary>
        /// <param name="methodBlockToMeasure">Code block that should be measured by the given probe.</param>
        /// <param name="performanceExitAction">Action for exit the measurement. It was defined so because different types of probes has different "ExitAction"s.</param>
        public void Start(Action methodBlockToMeasure, Action performanceExitAction)
        {
            // The measured block always runs: a failing Start is swallowed, and the exit action
            // runs in finally even when the block throws.
            try
            {
                try
                {
                    Start();
                }
                catch
                {
                    // (ignore) nothing should happen here except if that fake probe needed to start at least
                }

                // Exceptions from the measured block are not caught here and reach the caller
                // after the exit action has run.
                methodBlockToMeasure();
            }
            finally
            {
                try
                {
                    // Errors from the exit action are swallowed so they cannot replace an
                    // exception already thrown by the measured block.
                    performanceExitAction();
                }
                catch
                {
                    // (ignore) nothing should happen here except if that fake probe needed to be stopped at least
                }
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls do nothing after the first.
            if (_disposed)
                return;

            // With disposing false, _disposed stays false and the counter is left for its own
            // finalization.
            if (disposing)
            {
                _disposed = true;

                _counter?.Dispose();
                _counter = null;
            }
        }

        #endregion Methods

        #endregion Interface_Implementation

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
