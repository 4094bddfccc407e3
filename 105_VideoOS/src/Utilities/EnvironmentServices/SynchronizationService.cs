using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Threading;

namespace VideoOS.Utilities.EnvironmentServices
{
    /// <summary>
    /// Provides necessary synchronization services.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [Obsolete("Use type from VideoOS.Common.EnvironmentServices package")]
    public class SynchronizationService : ISynchronizationService
    {
        /// <summary>
        /// Determine if synchronization is required (E.g. if the GUI needs to be updated from this thread).
        /// </summary>
        /// <returns>Returns a value indicating whether synchronization is required.</returns>
        public bool IsSynchronizationRequired()
        {
            // CheckAccess on CurrentDispatcher always runs on the calling thread's own dispatcher,
            // so this returns true on any thread, and that dispatcher is created if the thread had
            // none.
            return Dispatcher.CurrentDispatcher.CheckAccess();
        }

        /// <summary>
        /// Executes a specified delegate on the current thread's dispatcher.
        /// </summary>
        /// <param name="action">A delegate to a method that takes no parameters and does not return a value.</param>
        public void Invoke(Action action)
        {
            // Runs on the calling thread's own dispatcher, not on any UI thread, so calling this
            // from a worker thread does not switch to the UI thread.
            Dispatcher.CurrentDispatcher.Invoke(action);
        }
    }
}
