using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace VideoOS.Common.Integration.HardwareSetup
{
    /// <summary>
    /// Provides methods for processing task requests and handling timeouts.
    /// </summary>
    public interface IHardwareSetupInfoManager
    {
        /// <summary>
        /// Dictionary of running tasks.
        /// </summary>
        ConcurrentDictionary<Guid, HardwareSetupInfoTask> RunningTasks { get; }

        /// <summary>
        /// Tasks which have been completed and are waiting for the integration.
        /// </summary>
        ConcurrentBag<HardwareSetupInfoResponseEventArgs> FinishedTasksToRegister { get; }

        /// <summary>
        /// Boolean value indicating if there are running tasks.
        /// </summary>
        bool IsRunning { get; }

        /// <summary>
        /// Settings for hardware, which should be added.
        /// </summary>
        ReadOnlyCollection<HardwareSetupSettings> HardwareToAdd { get; }
        /// <summary>
        /// List of tasks, which failed during execution.
        /// </summary>
        ReadOnlyCollection<HardwareSetupInfoTask> FailedTasks { get; }

        /// <summary>
        /// Reset all tasks.
        /// </summary>
        void Clear();

        /// <summary>
        /// Start tasks.
        /// </summary>
        void StartTasksAsync(Func<object, HardwareSetupInfoResponseEventArgs, bool> hardwareSetupInfoSetupResponseReceived, IList<HardwareSetupInfoTask> hardwareSetupInfoTasks, Action<bool> tasksCompleted);
        /// <summary>
        /// Process tasks results.
        /// </summary>
        /// <param name="completedTasks">Completed tasks, which should be processed.</param>
        void ProcessTasksResults(IEnumerable<HardwareSetupInfoTask> completedTasks);

        /// <summary>
        /// Process the result of a single task.
        /// </summary>
        /// <param name="task">Task, which should be processed.</param>
        /// <param name="useDefaults">Bool indicating if default settings should be used.</param>
        HardwareSetupSettings ProcessTaskResult(HardwareSetupInfoTask task, bool useDefaults);

        /// <summary>
        /// Check for timeouts.
        /// </summary>
        void HardwareSetupInfoProcessWorkItem(object state);
    }
}
