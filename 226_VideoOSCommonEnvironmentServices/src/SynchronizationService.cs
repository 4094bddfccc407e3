using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Threading;

namespace VideoOS.Common.EnvironmentServices
{
    [ExcludeFromCodeCoverage]
    public class SynchronizationService : ISynchronizationService
    {
        /// <summary>
        /// Uses the dispatcher of the calling thread. A thread that has none gets a new one.
        /// </summary>
        public bool IsSynchronizationRequired()
        {
            return Dispatcher.CurrentDispatcher.CheckAccess();
        }

        /// <summary>
        /// Runs the action synchronously on the calling thread's dispatcher.
        /// </summary>
        public void Invoke(Action action)
        {
            Dispatcher.CurrentDispatcher.Invoke(action);
        }
    }
}
