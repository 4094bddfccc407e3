using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VideoOS.Common.Integration.HardwareSetup;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// HardwareSetupInfo Manager interface
    /// </summary>
    public interface IHardwareSetupInfoManager
    {
        /// <summary>
        /// The ConcurrentBag<HardwareSetupInfoResponseEventArgs /> to be registered after the HardwareSetupInfo manager has finished.
        /// </summary>
        ConcurrentBag<HardwareSetupInfoResponseEventArgs> FinishedTasksToRegister { get; }

        /// <summary>
        /// Gets the tasks that are currently running.
        /// </summary>
        ConcurrentDictionary<Guid, HardwareSetupInfoTask> RunningTasks { get; }

        /// <summary>
        /// Gets a value indicating whether tasks are running or not.
        /// </summary>
        bool IsRunning { get; }

        /// <summary>
        /// Gets the hardware to add.
        /// </summary>
        ReadOnlyCollection<HardwareSetupSettings> HardwareToAdd { get; }

        /// <summary>
        /// Gets the failed tasks.
        /// </summary>
        ReadOnlyCollection<HardwareSetupInfoTask> FailedTasks { get; }

        /// <summary>
        /// Discard existing setupsettings.
        /// </summary>
        void Clear();

        /// <summary>
        /// Given a list of system discovered hardware results with their connectivity info, process the HardwareSetupInfo tasks and 
        /// compute the HardwareSetupSettings list elements, if any and also compute the failed tasks, if any.
        /// </summary>
        /// <param name="completedTasks">Completed tasks</param>
        void ProcessTasksResults(IEnumerable<HardwareSetupInfoTask> completedTasks);

        /// <summary>
        /// Given a list of system discovered hardware results with their connectivity info, process the HardwareSetupInfo tasks and 
        /// either return a HardwareSetupSettings instance or nothing.
        /// </summary>
        /// <param name="task">The task</param>
        /// <param name="useDefaults">Use defaults or instance creation forced in non-supported devices</param>
        /// <returns>null, or an instance with hardware setupsettings</returns>
        HardwareSetupSettings ProcessTaskResult(HardwareSetupInfoTask task, bool useDefaults);

        /// <summary>
        /// Work item routine to setup info a hardware
        /// </summary>
        /// <param name="state">The task parameter.</param>
        void HardwareSetupInfoProcessWorkItem(object state);

        /// <summary>
        /// Start the HardwareSetupInfo queries to discovered hardware to build the final HardwareSetupSettings list
        /// </summary>
        /// <param name="hardwareSetupInfoSetupResponseReceived">Delegate to pass results to</param>
        /// <param name="hardwareSetupInfoTasks">The tasks list to execute</param>
        /// <param name="tasksCompleted">Inform callers that the tasks have completed</param>
        void StartTasksAsync(Func<object, HardwareSetupInfoResponseEventArgs, bool> hardwareSetupInfoSetupResponseReceived,  IList<HardwareSetupInfoTask> hardwareSetupInfoTasks, Action<bool> tasksCompleted);
    }
}
