/*
 * Polls a management server for pending tasks, applies configuration and security diff-grams
 * straight away, and turns the remaining tasks into commands that a task processor runs, tracking
 * each one until a final response comes back. Two timers drive the flow: one calls
 * CheckForTasksAvailable and the other CheckForStoppingTasks, and both take getTaskSync so they
 * never run at the same time. The runningTasks list is the shared state: QueueTask adds to it,
 * HandleResponse removes from it through UnregisterRunningTask, and Stop waits on it as a monitor
 * until it empties. The expected order is construct, add start/stop handlers, Start, Stop, then
 * Dispose.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Security;
using VideoOS.Diagnostics.Logging;
using VideoOS.Management.Common.Tasks;

namespace VideoOS.Common.Integration.Tasks
{
    /// <summary>
    /// A Task manager component that is responsible for managing the communication with the management server.
    /// A task manager also handles modifications to the configuration during runtime, as well as modifications to 
    /// users and roles, so that plugin components can be notified about those changes.
    /// </summary>
    /// <remarks>The task manager is the main infrastructural component of the plugin architecture</remarks>
    public abstract class TaskManagerBase : IDisposable, IResponseHandler, ITaskManager
    {
        /// <summary>
        /// Serializes CheckForTasksAvailable and CheckForStoppingTasks, including re-runs started
        /// on background tasks, so server queries and updates to lastTaskSeqNumber happen one at a
        /// time.
        /// </summary>
        private readonly object getTaskSync = new object();
        private Timer availableTasksTimer;
        private Timer stoppingTasksTimer;
        /// <summary>
        /// Highest sequence number fully processed. QueryTasks receives it so that only newer tasks
        /// come back. It starts at 0 and is advanced only after all three processing steps succeed.
        /// </summary>
        private long lastTaskSeqNumber = 0;
        /// <summary>
        /// Commands handed to the processor that have not yet received a final response. The list
        /// also serves as the monitor that Stop waits on and that UnregisterRunningTask pulses.
        /// </summary>
        private readonly List<TaskCommandBase> runningTasks;

        protected ITaskAccessor TaskAccessor { get; private set; }
        protected ITaskCommandFactory TaskCommandFactory { get; private set; }
        protected ITaskProcessor TaskProcessor { get; private set; }

        /// <summary>
        /// Time between checking if new tasks exists on the server.
        /// The default it 60 seconds
        /// </summary>
        protected TimeSpan TimeBetweenGetServerTasks { get; set; }

        /// <summary>
        /// Time between checking if running task(s) should stop.
        /// The default it 10 seconds
        /// </summary>
        protected TimeSpan TimeBetweenGetStoppingTasks { get; set; }

        /// <summary>
        /// Approximate time to wait for running tasks during shutdown of the task manager.
        /// It's not guarantied that all the tasks are done when the method returns
        /// The default it 60 seconds
        /// </summary>
        protected TimeSpan ShutdownWaitForTasksTime { get; set; }

        /// <summary>
        /// The amount of time to wait before retrying a failed task.
        /// The default it 30 seconds
        /// </summary>
        protected TimeSpan RetryTaskWaitTime { get; set; }

        /// <summary>
        /// Handlers are started in Start before the timers and stopped at the end of Stop, after
        /// running tasks are waited for. A handler must be added before Start for it to be started.
        /// </summary>
        protected Collection<IStartStopCommandHandler> StartStopCommandHandlers { get; private set; }

        public WaitHandle StopEvent { get; private set; }

        public ILog Logger { get; private set; }

        #region Constructors
        /// <summary>
        /// All four dependencies are required. Nothing polls until Start, because the timers are
        /// created without a due time.
        /// </summary>
        protected TaskManagerBase(ITaskAccessor taskAccessor,
            ITaskCommandFactory taskCommandFactory, ITaskProcessor taskProcessor,
            ILog logger)
        {
            if (taskAccessor == null) throw new ArgumentNullException(nameof(taskAccessor));
            if (taskCommandFactory == null) throw new ArgumentNullException(nameof(taskCommandFactory));
            if (taskProcessor == null) throw new ArgumentNullException(nameof(taskProcessor));
            if (logger == null) throw new ArgumentNullException(nameof(logger));

            TaskAccessor = taskAccessor;
            TaskCommandFactory = taskCommandFactory;
            TaskProcessor = taskProcessor;
            Logger = logger;

            TimeBetweenGetServerTasks = TimeSpan.FromSeconds(60);
            TimeBetweenGetStoppingTasks = TimeSpan.FromSeconds(10);
            ShutdownWaitForTasksTime = TimeSpan.FromSeconds(60);
            RetryTaskWaitTime = TimeSpan.FromSeconds(30);

            availableTasksTimer = new Timer(OnAvailableTasksTimerCallback);
            stoppingTasksTimer = new Timer(OnStoppingTasksTimerCallback);
            // Created unsignalled. Once Stop sets it, QueueTask drops new commands and pending
            // retries exit early.
            StopEvent = new ManualResetEvent(false);
            runningTasks = new List<TaskCommandBase>();
            StartStopCommandHandlers = new Collection<IStartStopCommandHandler>();
        }
        #endregion

        public void Start()
        {
            Logger.LogInfo("Starting task manager");
            foreach (var startStopCommandHandler in StartStopCommandHandlers) startStopCommandHandler.Start();
            // A due time of zero runs the first poll at once on a thread-pool thread and then
            // repeats every TimeBetweenGetServerTasks. Changing the interval properties after this
            // call does not change the schedule.
            availableTasksTimer.Change(TimeSpan.Zero, TimeBetweenGetServerTasks);
            stoppingTasksTimer.Change(TimeSpan.Zero, TimeBetweenGetStoppingTasks);
        }

        public void Stop()
        {
            Logger.LogInfo("Stopping task manager");
            // A value of -1 disables both timers, but a callback that is already running still
            // completes.
            availableTasksTimer.Change(-1, -1);
            stoppingTasksTimer.Change(-1, -1);
            ((ManualResetEvent)StopEvent).Set();
            // StopEvent is set before this wait so that no new command can be added while the wait
            // is in progress. Monitor.Wait releases the lock, which lets UnregisterRunningTask
            // remove entries and pulse when the count reaches zero. On timeout it returns false,
            // and each task still listed is logged.
            lock (runningTasks)
            {
                if (runningTasks.Count > 0 && !Monitor.Wait(runningTasks, ShutdownWaitForTasksTime))
                {
                    foreach (var task in runningTasks)
                    {
                        Logger.LogWarning("The following task could not stop within the expected time during shutdown: {0}", task.GetType().Name);
                    }
                }
            }
            foreach (var startStopCommandHandler in StartStopCommandHandlers) startStopCommandHandler.Stop();
        }

        /// <summary>
        /// Reads the count under the lock, so the answer is a snapshot that can change immediately
        /// afterwards.
        /// </summary>
        public bool HasRunningTasks
        {
            get
            {
                lock (runningTasks)
                {
                    return runningTasks.Count > 0;
                }
            }
        }

        /// <summary>
        /// Asks the server for all tasks that are not handled yet.
        /// Tasks can be configuration updates as well as requests that comes from rules.
        /// </summary>
        public virtual void CheckForTasksAvailable()
        {
            // The stopwatch measures only the wait for getTaskSync. A wait longer than one second
            // is logged as a warning because it means another poll or stop check held the lock.
            var stw = new Stopwatch();
            stw.Start();
            lock (getTaskSync)
            {
                stw.Stop();
                if (stw.ElapsedMilliseconds > 1000)
                    this.Logger.LogWarning("CheckForTasksAvailable: Waited {0} milliseconds to obtain GetTask sync object", stw.ElapsedMilliseconds);

                ServerTaskDto[] allServerTasks = TaskAccessor.QueryTasks(lastTaskSeqNumber);
                // When no tasks come back, lastTaskSeqNumber stays unchanged and no follow-up run
                // is started, which ends the chain of re-runs.
                if (allServerTasks.Length == 0) return;

                var oldSeqNumber = this.lastTaskSeqNumber;
                // For example, with lastTaskSeqNumber 4 and returned tasks numbered 5, 7 and 6,
                // newSeqNumber becomes 7 and the next query asks from 7.
                var newSeqNumber = allServerTasks.Max(t => t.SequenceNumber);

                this.Logger.LogInfo("CheckForTasksAvailable: New tasks {0} (range:{1} - {2})", allServerTasks.Length, oldSeqNumber, newSeqNumber);

                try
                {
                    // Configuration diff-grams are applied first, then security diff-grams, and
                    // only after that are commands created from plain tasks.
                    ProcessConfigurationChangeTasks(allServerTasks);
                    ProcessSecurityConfigurationChangeTasks(allServerTasks);
                    ProcessAsyncTasks(allServerTasks);
                    Logger.LogInfo("CheckForTasksAvailable: {0} task(s) processed", allServerTasks.Length);
                }
                catch (Exception ex)
                {
                    Logger.LogError("CheckForTasksAvailable: Error processing task(s) {0}, {1}", allServerTasks.Length, ex);
                    // The exception is rethrown to the timer callback, which logs it. Because
                    // lastTaskSeqNumber is not advanced, the next poll queries the same batch
                    // again, including any diff-grams applied and commands queued before the
                    // failure.
                    throw;
                }

                // After the sequence number advances, a new run is started on a long-running task.
                // It blocks on getTaskSync until this run releases the lock, then queries from the
                // new number.
                this.lastTaskSeqNumber = newSeqNumber;

                // Call again if there are more tasks waiting
                Task.Factory.StartNew(() => this.CheckForTasksAvailable(), TaskCreationOptions.LongRunning);
            }
        }

        protected virtual void ProcessConfigurationChangeTasks(ServerTaskDto[] allServerTasks)
        {
            // Only configuration diff-grams are selected, and they are sorted by sequence number
            // so they are applied in server order whatever the order of the array.
            foreach (var serverTask in allServerTasks.Where(t => t.TaskType == ServerTaskTypeDto.ConfigurationDiffGram).OrderBy(t => t.SequenceNumber))
            {
                // Each task gets a fresh data set, which is disposed once UpdateConfiguration
                // returns.
                using (var dataSet = new ConfigurationDataSet())
                {
                    ReadDataSet(dataSet, serverTask.TaskXml);
                    TaskProcessor.UpdateConfiguration(dataSet);
                }
            }
        }

        protected virtual void ProcessSecurityConfigurationChangeTasks(ServerTaskDto[] allServerTasks)
        {
            // Same pattern for security diff-grams: each one is filtered, ordered by sequence
            // number and read into its own disposable data set.
            foreach (var serverTask in allServerTasks.Where(t => t.TaskType == ServerTaskTypeDto.SecurityDiffGram).OrderBy(t => t.SequenceNumber))
            {
                using (SecurityDataSet dataSet = new SecurityDataSet())
                {
                    ReadDataSet(dataSet, serverTask.TaskXml);
                    TaskProcessor.UpdateSecurityConfiguration(dataSet);
                }
            }
        }

        protected virtual void ProcessAsyncTasks(ServerTaskDto[] allServerTasks)
        {
            // Only entries of type Task whose Status is null or equals "0", "1" or "4" (ignoring
            // case) become commands. Every other status is skipped.
            foreach (var serverTask in allServerTasks.Where(t => t.TaskType == ServerTaskTypeDto.Task && (t.Status == null || t.Status.Equals("0", StringComparison.OrdinalIgnoreCase) || t.Status.Equals("1", StringComparison.OrdinalIgnoreCase) || t.Status.Equals("4", StringComparison.OrdinalIgnoreCase))).OrderBy(t => t.SequenceNumber))
            {
                var command = TaskCommandFactory.CreateTaskCommand(serverTask);
                // The factory may return null. Such a task is neither queued nor tracked, so Stop
                // never waits for it.
                if (command != null)
                {
                    QueueTask(command);
                }
            }
        }

        /// <summary>
        /// Handles the case where the server wishes to tell a task to stop.
        /// </summary>
        public void CheckForStoppingTasks()
        {
            // Locks are taken in the order getTaskSync then runningTasks, the same order used by
            // CheckForTasksAvailable through QueueTask.
            lock (getTaskSync)
            {
                var stoppingServerTasks = TaskAccessor.QueryStoppingTasks();

                lock (runningTasks)
                {
                    foreach (var stoppingServerTask in stoppingServerTasks)
                    {
                        // Running commands are matched by TaskId against the stopping task's
                        // SequenceNumber. Stopping tasks that are not running, or whose command is
                        // not IStoppableTaskCommand, are ignored. StopTask only signals the
                        // command, which stays listed until its response arrives.
                        var task = runningTasks.Find(x => x.TaskId.Equals(stoppingServerTask.SequenceNumber));
                        if (task != null)
                        {
                            var stoppable = task as IStoppableTaskCommand;
                            if (stoppable != null)
                            {
                                stoppable.StopTask();
                            }
                        }
                    }
                }
            }
        }

        private void QueueTask(TaskCommandBase command)
        {
            lock (runningTasks)
            {
                // WaitOne(0) tests the event without blocking. After Stop, the command is dropped
                // without being added, so Stop's wait does not include it.
                if (StopEvent.WaitOne(0))
                {
                    return;
                }
                runningTasks.Add(command);
                // The command is added before being handed to the processor, and both happen under
                // the lock. A response that comes back through HandleResponse therefore always
                // finds the entry to remove.
                TaskProcessor.ProcessTaskCommand(command, this);
            }
        }

        /// <summary>
        /// Progress responses only report progress to the server. Every other response first
        /// unregisters the command, then reports the outcome and removes the server task unless the
        /// command is Permanent. The Async flag on a response selects the asynchronous accessor
        /// calls.
        /// </summary>
        void IResponseHandler.HandleResponse(CommandBase command, ResponseBase response)
        {
            if (response == null) throw new ArgumentNullException(nameof(response));
            if (command == null) throw new ArgumentNullException(nameof(command));

            var taskCommand = command as TaskCommandBase;
            if (taskCommand == null)
                throw new ArgumentException("Command must inherit from TaskCommandBase", nameof(command));

            if (response is TaskProgressResponse taskProgress)
            {
                // The estimated end time is derived from the reported start time and percent
                // complete.
                var estimatedTime = TaskCommandBase.CalculateEstimatedEndTime(taskProgress.StartTime, taskProgress.PercentComplete);
                if (taskProgress.Async)
                    TaskAccessor.UpdateTaskProgressAsync(taskCommand.TaskId, taskProgress.PercentComplete, "", 1, estimatedTime);
                else
                    TaskAccessor.UpdateTaskProgress(taskCommand.TaskId, taskProgress.PercentComplete, "", 1, estimatedTime);
            }
            else
            {
                // Unregistering happens before the response type is checked. As a result, retried
                // commands, aborts and unknown response types all leave runningTasks, and a retry
                // is added back later by QueueTask.
                UnregisterRunningTask(taskCommand);

                if (response is TaskSuccessResponse taskSuccessResult)
                {
                    if (taskSuccessResult.Async)
                    {
                        TaskAccessor.UpdateTaskSucceededAsync(taskCommand.TaskId, taskSuccessResult.Result);
                        if (!taskCommand.Permanent)
                            TaskAccessor.RemoveTaskAsync(taskCommand.TaskId);
                    }
                    else
                    {
                        TaskAccessor.UpdateTaskSucceeded(taskCommand.TaskId, taskSuccessResult.Result);
                        if (!taskCommand.Permanent)
                            TaskAccessor.RemoveTask(taskCommand.TaskId);
                    }
                }
                else if (response is SuccessResponse)
                {
                    TaskAccessor.UpdateTaskSucceeded(taskCommand.TaskId, null);
                    if (!taskCommand.Permanent)
                        TaskAccessor.RemoveTask(taskCommand.TaskId);
                }
                else if (response is TaskStoppedResponse taskStopped)
                {
                    if (taskStopped.Async)
                    {
                        TaskAccessor.UpdateTaskStoppedAsync(taskCommand.TaskId);
                        if (!taskCommand.Permanent)
                            TaskAccessor.RemoveTaskAsync(taskCommand.TaskId);
                    }
                    else
                    {
                        TaskAccessor.UpdateTaskStopped(taskCommand.TaskId);
                        if (!taskCommand.Permanent)
                            TaskAccessor.RemoveTask(taskCommand.TaskId);
                    }
                }
                else if (response is TaskAbortResponse)
                {
                    // do nothing
                }
                else if (response is TaskFailedResponse taskFailedResponse)
                {
                    // A non-fatal failure is retried until the command sets StopRetry. Only a
                    // fatal failure, or a failure after StopRetry, is reported to the server.
                    if (taskFailedResponse.IsFatal || taskCommand.StopRetry)
                    {
                        if (taskFailedResponse.Async)
                        {
                            TaskAccessor.UpdateTaskFailedAsync(taskCommand.TaskId, taskFailedResponse.Description, taskFailedResponse.IsFatal, taskFailedResponse.StatusDetails);
                            if (!taskCommand.Permanent)
                                TaskAccessor.RemoveTaskAsync(taskCommand.TaskId);
                        }
                        else
                        {
                            TaskAccessor.UpdateTaskFailed(taskCommand.TaskId, taskFailedResponse.Description, taskFailedResponse.IsFatal, taskFailedResponse.StatusDetails);
                            if (!taskCommand.Permanent)
                                TaskAccessor.RemoveTask(taskCommand.TaskId);
                        }
                    }
                    else
                    {
                        RetryCommand(taskCommand);
                    }
                }
                else if (response is ExceptionResponse exceptionResponse)
                {
                    // An exception is reported as a fatal failure with an empty description. The
                    // status details are the error serialized as XML, with the exception message
                    // as argument 0 and the full exception text as argument 1.
                    TaskError taskError = new TaskError()
                    {
                        ErrorCode = 60254,
                        ErrorText = string.Format(System.Globalization.CultureInfo.InvariantCulture, "An internal server error occurred.\r\nThe server provided the following error message: {0}", exceptionResponse.Exception.Message),
                    };
                    taskError.Arguments.Add(0, exceptionResponse.Exception.Message);
                    taskError.Arguments.Add(1, exceptionResponse.Exception.ToString());

                    TaskAccessor.UpdateTaskFailed(taskCommand.TaskId, string.Empty, true, taskError.ToXml());
                    if (!taskCommand.Permanent)
                        TaskAccessor.RemoveTask(taskCommand.TaskId);
                }
                else
                {
                    // An unknown response type is only logged. The server is not updated, and the
                    // command has already left runningTasks.
                    this.Logger.LogInfo("CommandProcessor_ResponseCallback failed. Unknown response type: '{0}' unable to send to server.", response.GetType());
                }
            }
        }

        private void RetryCommand(TaskCommandBase taskCommandBase)
        {
            // Runs on a long-running task so that the delay does not block the caller. The wait
            // ends early if Stop sets StopEvent, in which case the retry is abandoned. Otherwise,
            // with the default RetryTaskWaitTime, the command is re-queued after 30 seconds.
            Task.Factory.StartNew(() =>
                {
                    // Break out if stop event is raised
                    if (StopEvent.WaitOne(RetryTaskWaitTime))
                    {
                        return;
                    }

                    // RetryCount is incremented before re-queueing. QueueTask checks StopEvent
                    // again, so a Stop that arrives after the wait still drops the command.
                    taskCommandBase.RetryCount++;
                    QueueTask(taskCommandBase);
                }, TaskCreationOptions.LongRunning);
        }

        private void UnregisterRunningTask(TaskCommandBase command)
        {
            lock (runningTasks)
            {
                runningTasks.Remove(command);
                // The monitor is pulsed only when the list becomes empty, which is the single
                // condition that wakes Stop's wait before its timeout.
                if (runningTasks.Count == 0)
                    Monitor.Pulse(runningTasks);
            }
        }

        /// <summary>
        /// Exceptions other than OutOfMemoryException are logged and swallowed. They would
        /// otherwise escape on a thread-pool thread and end the process.
        /// </summary>
        private void OnAvailableTasksTimerCallback(object state)
        {
            try
            {
                CheckForTasksAvailable();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Catch unhandled exceptions so the timer is not broken
                Logger.LogError("OnAvailableTasksTimerCallback() failed. Exception: {0}", ex);
            }
        }

        /// <summary>
        /// Same guard for the stopping-task check: OutOfMemoryException is rethrown and every other
        /// exception is logged.
        /// </summary>
        private void OnStoppingTasksTimerCallback(object state)
        {
            try
            {
                CheckForStoppingTasks();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Catch unhandled exceptions so the timer is not broken
                Logger.LogError("OnStoppingTasksTimerCallback() failed. Exception: {0}", ex);
            }
        }

        private static void ReadDataSet(System.Data.DataSet dataSet, string dataSetXml)
        {
            using (var sr = new StringReader(dataSetXml))
            {
                using (var reader = System.Xml.XmlReader.Create(sr))
                {

                    // DiffGram mode applies the changes encoded in the XML to the data set, rather
                    // than loading it as a plain snapshot.
                    dataSet.ReadXml(reader, System.Data.XmlReadMode.DiffGram);

                }
            }
        }

        #region IDisposable implementation

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose does not call Stop. It only releases the two timers and sets each to null, so a
        /// second call skips them.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.availableTasksTimer != null)
                {
                    this.availableTasksTimer.Dispose();
                    this.availableTasksTimer = null;
                }
                if (this.stoppingTasksTimer != null)
                {
                    this.stoppingTasksTimer.Dispose();
                    this.stoppingTasksTimer = null;
                }
            }
        }
        #endregion IDisposable implementation
    }
}
