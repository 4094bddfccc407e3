/*
 * Runs the server's task polling as a process-wide singleton. The instance wires a task accessor,
 * a command factory and a processor around one shared logger, and registers asynchronous handlers
 * for the task commands. Each check queries tasks using the last seen sequence number, then
 * handles configuration changes, security changes and asynchronous tasks in that order. After a
 * pass that found work, the check schedules itself again on a background task, until a query comes
 * back empty.
 */
using System;
using System.Linq;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Security;
using VideoOS.Common.Integration.Tasks;
using VideoOS.Common.Integration.Security;
using VideoOS.Common.Integration.Command;
using VideoOS.Server.CommandHandler;
using Microsoft.Extensions.Logging;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.Server.Tasks
{
    internal sealed class ServerTaskManager : TaskManagerBase
    {
        private static object instanceSync = new object();
        /// <summary>
        /// Volatile so the unlocked first read in Instance sees a fully published reference. The
        /// lock and second check ensure only one instance, and with it one set of handler
        /// registrations, is created.
        /// </summary>
        private static volatile ServerTaskManager instance = null;

        /// <summary>
        /// Keeps checks from overlapping: it stays true from the start of a pass until the
        /// scheduled re-check clears it, so callers arriving meanwhile return at once instead of
        /// waiting on the lock.
        /// </summary>
        private static volatile bool _taskCheckRunning = false;
        /// <summary>
        /// Starts at 0 and advances only after a pass with tasks completes without throwing, so
        /// after a failed pass the next query passes the same number again.
        /// </summary>
        private long lastTaskSeqNumber;

        public static ServerTaskManager Instance
        {
            get
            {
                if (instance != null)
                    return instance;

                lock (instanceSync)
                {
                    if (instance != null)
                        return instance;

                    var taskLogger = Server.DebugLoggerFactory.CreateLogger("TaskManager");

                    instance = new ServerTaskManager(new ServerTaskAccessor(taskLogger),
                        new ServerTaskCommandFactory(taskLogger), 
                        new ServerTaskProcessor(),
                        taskLogger);
                }
                return instance;
            }
        }

        private object getTaskSync = new object();
        private ServerTaskManager(ITaskAccessor taskAccessor, ITaskCommandFactory taskCommandFactory, ITaskProcessor taskProcessor, ILogger logger)
            : base(taskAccessor, taskCommandFactory, taskProcessor, new VideoOS.Utilities.Telemetry.LegacyILogAdapter(logger))
        {
            // One environment object is shared by all fourteen handlers, each registered for
            // asynchronous execution. This runs before Instance publishes the object, so no caller
            // sees a manager without its handlers.
            ServerEnvironment serverEnvironment = new ServerEnvironment();
            CommandProcessor.Register(typeof(DeleteHardwareTaskCommand), new DeleteHardwareTaskCommandHandler(serverEnvironment), ExecutorType.Asynchroneous);
            CommandProcessor.Register(typeof(HardwareScanTaskCommand), new HardwareScanTaskCommandHandler(serverEnvironment), ExecutorType.Asynchroneous);
            CommandProcessor.Register(typeof(HardwareScanExpressTaskCommand), new HardwareScanExpressTaskCommandHandler(serverEnvironment), ExecutorType.Asynchroneous);
            CommandProcessor.Register(typeof(AddHardwareTaskCommand),new AddHardwareTaskCommandHandler(serverEnvironment), ExecutorType.Asynchroneous);
            CommandProcessor.Register(typeof(MoveHardwareTaskCommand),new MoveHardwareTaskCommandHandler(serverEnvironment), ExecutorType.Asynchroneous);
            CommandProcessor.Register(typeof(ChangeHardwarePasswordTaskCommand), new ChangeHardwarePasswordTaskCommandHandler(serverEnvironment), ExecutorType.Asynchroneous);
            CommandProcessor.Register(typeof(ActivateLicenseTaskCommand), new ActivateLicenseTaskCommandHandler(serverEnvironment), ExecutorType.Asynchroneous);
            CommandProcessor.Register(typeof(UpdateHardwareTaskCommand), new UpdateHardwareTaskCommandHandler(serverEnvironment), ExecutorType.Asynchroneous);
            CommandProcessor.Register(typeof(FirmwareUpgradeTaskCommand), new FirmwareUpgradeTaskCommandHandler(serverEnvironment), ExecutorType.Asynchroneous);
            CommandProcessor.Register(typeof(ChangeIdpAdminTaskCommand), new ChangeIdpAdminTaskCommandHandler(serverEnvironment), ExecutorType.Asynchroneous);
            CommandProcessor.Register(typeof(DeleteIdpUserTaskCommand), new DeleteIdpUserTaskCommandHandler(serverEnvironment), ExecutorType.Asynchroneous);
            CommandProcessor.Register(typeof(GetDevicePresetsTaskCommand), new GetDevicePresetsTaskCommandHandler(serverEnvironment), ExecutorType.Asynchroneous);
            CommandProcessor.Register(typeof(ReplaceHardwareTaskCommand), new ReplaceHardwareTaskCommandHandler(serverEnvironment), ExecutorType.Asynchroneous);
            CommandProcessor.Register(typeof(DeleteRecorderTaskCommand), new DeleteRecorderTaskCommandHandler(serverEnvironment), ExecutorType.Asynchroneous);
        }

        public override void CheckForTasksAvailable()
        {
            if (_taskCheckRunning)
                return;

            lock (getTaskSync)
            {
                if (_taskCheckRunning)
                    return;

                try
                {
                    _taskCheckRunning = true;
                    var startTime = DateTime.UtcNow;

                    var tasks = TaskAccessor.QueryTasks(lastTaskSeqNumber);
                    ProcessConfigurationChangeTasks(tasks);
                    ProcessSecurityConfigurationChangeTasks(tasks);
                    ProcessAsyncTasks(tasks);

                    if (tasks.Length > 0)
                    {
                        lastTaskSeqNumber = tasks.Max(t => t.SequenceNumber);
                        var endTime = DateTime.UtcNow;
                        // The re-check waits out the rest of one second measured from the pass
                        // start, so passes with work run at most about once per second; for
                        // example, a 300 ms pass then sleeps 700 ms.
                        Task.Run(() =>
                        {
                            if ((endTime - startTime).TotalSeconds < 1)
                                Thread.Sleep((startTime.AddSeconds(1) - endTime).Milliseconds);
                            _taskCheckRunning = false;
                            CheckForTasksAvailable();
                        });
                    }
                    else
                    {
                        _taskCheckRunning = false;
                    }
                }
                catch
                {
                    // Clears the flag so later calls are not shut out after a failure, then
                    // rethrows to the caller.
                    _taskCheckRunning = false;
                    throw;
                }
            }
        }

        protected override void ProcessConfigurationChangeTasks(ServerTaskDto[] allServerTasks)
        {
            // Batches are built lazily, so each merged dataset is handed to the processor and
            // disposed before the next one is filled.
            foreach (var batch in ServerTaskBatchHandler.EnumerateConfigurationChangeTaskBatches(allServerTasks))
            {
                TaskProcessor.UpdateConfiguration(batch);
                batch.Dispose();
            }
        }
    }
}
