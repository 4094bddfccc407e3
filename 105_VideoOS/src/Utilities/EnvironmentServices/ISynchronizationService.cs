using System;

namespace VideoOS.Utilities.EnvironmentServices
{
    /// <summary>
    /// Interface for a service providing Control.Invoke and Control.InvokeRequired
    /// functionalities for classes that do not directly have task dispatching functionalities,
    /// such as Forms.
    /// </summary>
    [CLSCompliant(true)]
    [Obsolete("Use type from VideoOS.Common.EnvironmentServices package")]
    public interface ISynchronizationService
    {
        /// <summary>
        /// Check whether synchronization is required
        /// </summary>
        /// <returns></returns>
        bool IsSynchronizationRequired();

        /// <summary>
        /// Invoke method
        /// </summary>
        /// <param name="action"></param>
        void Invoke(Action action);
    }
}
