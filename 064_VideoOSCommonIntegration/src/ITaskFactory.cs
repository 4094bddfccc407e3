using System;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Represents a task factory.
    /// </summary>
    public interface ITaskFactory
    {
        /// <summary>
        /// Starts a task with the given action using either the thread pool or a new thread.
        /// </summary>
        /// <param name="action">Action.</param>
        /// <exception cref="ArgumentNullException"><paramref name="action"/> was null.</exception>
        void StartTask(Action action);
    }
}
