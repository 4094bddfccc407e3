using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Threading;

namespace VideoOS.Common.EnvironmentServices
{
    [ExcludeFromCodeCoverage]
    public class SynchronizationService : ISynchronizationService
    {
        private readonly Dispatcher _dispatcher = Dispatcher.CurrentDispatcher;

        /// <summary>
        /// Uses the dispatcher of the thread that created this service (the UI thread).
        /// </summary>
        public bool IsSynchronizationRequired()
        {
            return !_dispatcher.CheckAccess();
        }

        /// <summary>
        /// Runs the action synchronously on the creating thread's dispatcher.
        /// </summary>
        public void Invoke(Action action)
        {
            _dispatcher.Invoke(action);
        }
    }
}
