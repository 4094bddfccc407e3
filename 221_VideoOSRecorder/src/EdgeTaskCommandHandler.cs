/*
 * Takes edge storage retrieval commands, registers each with the EdgeStorageManager singleton, and
 * relays that manager's status updates to the response sink of the command that started the task.
 * A dictionary keyed by task id links each running task to its sink, start time and command.
 * Entries are added when a command is handled and removed when the task reaches Succeeded, Failed
 * or Stopped, or when registration throws ArgumentException. Start must run before any update
 * arrives: it subscribes to TaskStatusUpdated and starts a five-second timer. Once the task
 * manager's stop event is set, the timer sends an abort to every tracked sink and clears the
 * dictionary. Stop halts and disposes the timer and unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Logging;
using VideoOS.Recorder.EdgeStorage;
using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder
{
    /// <summary>
    /// The EdgeTaskCommandHandler handles the edge storage task command (ie retrieve data from edge storage).
    /// </summary>
    internal sealed class EdgeTaskCommandHandler : StoppableTaskCommandHandler, IStartStopCommandHandler
    {
        /// <summary>
        /// Polls the stop event; it does not fire until Start gives it a due time.
        /// </summary>
        private System.Threading.Timer _timer;
        private IRecorderEnvironment _environment;
        /// <summary>
        /// Resolved through the environment on every access; it supplies the StopEvent polled here
        /// and the Logger used by the timer callback.
        /// </summary>
        private VideoOS.Common.Integration.Tasks.ITaskManager TaskManager => _environment.TaskManager;

        /// <summary>
        /// Maps a task id to its sink, start time and command. Within this class every read and
        /// write locks on the dictionary itself.
        /// </summary>
        public Dictionary<long, TaskData> _tasks = new Dictionary<long, TaskData>();

        public EdgeTaskCommandHandler(IRecorderEnvironment recorderEnvironment)
        {
            // The callback-only constructor creates the timer with infinite due time and period,
            // so no callback runs before Start.
            _timer = new System.Threading.Timer(Timer_OnTimerCallback);
            _environment = recorderEnvironment;
        }

        /// <summary>
        /// This method is called when a new task is sent by the Server to the Recording Server.
        /// </summary>
        protected override void DoExecute(CommandBase command, object state, IResponseSink responseSink)
        {
            EdgeTaskCommandBase edgeTaskCommandBase = command as EdgeTaskCommandBase;

            if (edgeTaskCommandBase == null)
                throw new ArgumentException("Command/Command handler type mismatch", "command");

            ICallContextInfo taskContext = state as ICallContextInfo;

            if (taskContext == null)
                throw new ArgumentException("Object that implements ICallContextInfo expected.", "state");

            // WaitOne with a zero timeout only tests the event without blocking, so a command that
            // arrives while the task manager is stopping gets an abort and is never registered.
            if (TaskManager.StopEvent.WaitOne(0, false))
            {
                responseSink.AddResponse(new TaskAbortResponse());
                return;
            }

            switch (edgeTaskCommandBase.TaskType)
            {
                case EdgeTaskType.StorageRetrieval:
                    // If the command reports StorageRetrieval but is not an
                    // EdgeStorageRetrievalCommand, `as` yields null and HandleStorageRetrieval
                    // throws ArgumentNullException.
                    var retrievalTaskCommand = edgeTaskCommandBase as EdgeStorageRetrievalCommand;
                    HandleStorageRetrieval(retrievalTaskCommand, responseSink);
                    break;
                default:
                    // Any other task type is answered with error code 0 and the raw task XML, so
                    // the command can be diagnosed.
                    responseSink.AddResponse(
                        new ErrorResponse(0,
                            string.Format(CultureInfo.InvariantCulture, "Unknown edge task type. Xml: {0}", edgeTaskCommandBase.TaskXml)));
                    break;
            }
        }

        /// <summary>
        /// Called when a task is removed; only passed on when the task is no longer tracked here.
        /// </summary>
        protected override void TaskRemoved(IStoppableTaskCommand command)
        {
            // The base notification is held back while the task is still tracked. The status
            // handler removes the entry before it calls this method, so terminal updates do reach
            // the base class.
            lock (_tasks)
            {
                if (!_tasks.ContainsKey(command.TaskId))
                    base.TaskRemoved(command);
            }
        }

        /// <summary>
        /// Start method for the AutoStartStopCommandHandlerManager
        /// </summary>
        public void Start()
        {
            EdgeStorageManager.Instance.TaskStatusUpdated += EdgeStorageManager_TaskStatusUpdated;

            // A due time of 0 runs the first check at once, then every 5000 ms.
            _timer.Change(0, 5000);
        }

        /// <summary>
        /// Stop method for the AutoStartStopCommandHandlerManager
        /// </summary>
        public void Stop()
        {
            // -1 is Timeout.Infinite, so further callbacks are disabled before the timer is
            // disposed.
            _timer.Change(-1, -1);
            _timer.Dispose();

            EdgeStorageManager.Instance.TaskStatusUpdated -= EdgeStorageManager_TaskStatusUpdated;
        }

        /// <summary>
        /// Stops an existing running task
        /// </summary>
        protected override void StopCommand(long taskId)
        {
            // Only forwards the stop request. The sink is answered later, if the manager reports
            // Stopped, through the status handler.
            EdgeStorageManager.Instance.StopTask(taskId);
        }

        #region private functions

        private void HandleStorageRetrieval(EdgeStorageRetrievalCommand edgeStorageRetrievalCommand, IResponseSink responseSink)
        {
            if (edgeStorageRetrievalCommand == null)
                throw new ArgumentNullException("edgeStorageRetrievalCommand");

            if (responseSink == null)
                throw new ArgumentNullException("responseSink");

            // If the manager already knows this task id, no second registration or begin log entry
            // is made. The sink is recorded only if the id is not tracked yet, so an existing
            // entry keeps its original sink.
            if (EdgeStorageManager.Instance.IsTaskRegistered(edgeStorageRetrievalCommand.TaskId))
            {
                var driverTaskId = edgeStorageRetrievalCommand.TaskId;
                lock (_tasks)
                {
                    if (!_tasks.ContainsKey(driverTaskId))
                    {
                        // The ContainsKey check is needed because Dictionary.Add throws
                        // ArgumentException on a duplicate key.
                        _tasks.Add(driverTaskId, new TaskData
                        {
                            ResponseSink = responseSink,
                            StartTime = DateTime.UtcNow,
                            EdgeStorageRetrievalCommand = edgeStorageRetrievalCommand
                        });
                    }
                }
                return;
            }

            // The device is resolved from the command's device id. Its primary recording stream
            // and hardware id are both needed for registration.
            Device device = Recorder.Instance.Engine.DriverManager.GetDeviceInstance(edgeStorageRetrievalCommand.DeviceId);
            if (device == null)
            {
                responseSink.AddResponse(new TaskFailedResponse(false, "Unknown device"));
                return;
            }

            StreamHwid primaryRecordingStreamHwid = device.MediaStreamHandler.PrimaryRecordingStreamHwid;
            if (primaryRecordingStreamHwid == null)
            {
                responseSink.AddResponse(new TaskFailedResponse(false, "Unknown recording stream"));
                return;
            }

            Hardware hardware = device.Hardware;

            if (hardware == null)
            {
                responseSink.AddResponse(new TaskFailedResponse(false, "Unknown recording stream"));
                return;
            }

            lock (_tasks)
            {
                // The entry is added before RegisterTask, so any status update raised for this id
                // afterwards finds its sink; updates for untracked ids are dropped.
                _tasks.Add(edgeStorageRetrievalCommand.TaskId, new TaskData
                {
                    ResponseSink = responseSink,
                    StartTime = DateTime.UtcNow,
                    EdgeStorageRetrievalCommand = edgeStorageRetrievalCommand
                });
            }
            // Only ArgumentException is caught here. It is answered with a failed response, and
            // the entry is removed so later updates for the id are ignored. Other exception types
            // propagate to the caller.
            try
            {
                EdgeStorageManager.Instance.RegisterTask(hardware.Id, edgeStorageRetrievalCommand.DeviceId, primaryRecordingStreamHwid, edgeStorageRetrievalCommand.TaskId,
                    edgeStorageRetrievalCommand.EdgeStartTime, edgeStorageRetrievalCommand.EdgeEndTime);

                // raise LogEntry
                Guid objectId = edgeStorageRetrievalCommand.DeviceId;
                // The display name labels the begin entry, which is written both to the recorder
                // log and to the system log.
                string objectName = Recorder.Instance.ConfigurationDatasetHolder.FindDeviceDisplayName(objectId);

                // RecorderLog
                RecorderLogManager.Instance.AddLogEntry(new LogEntrySystem(LogEntryId.EdgeStorageRetrievalBegin, objectId, SourceType.Device, objectName));

                // EventServer Logserver log
                _environment.AuditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Information,
                LogEntryId.EdgeStorageRetrievalBegin, objectId, objectName, SourceType.Device,
                () => Common.Integration.Properties.LogDefinitions.EdgeStorageRetrievalBegin);
            }
            catch (ArgumentException ex)
            {
                responseSink.AddResponse(new TaskFailedResponse(true, ex.Message, ex));
                lock (_tasks)
                {
                    _tasks.Remove(edgeStorageRetrievalCommand.TaskId);
                }
            }

        }

        /// <summary>
        /// Per-task record. StartTime is taken in UTC when the task is tracked and is passed with
        /// every progress response.
        /// </summary>
        public class TaskData
        {
            public IResponseSink ResponseSink { get; set; }
            public DateTime StartTime { get; set; }

            public EdgeStorageRetrievalCommand EdgeStorageRetrievalCommand { get; set; }
        }
        /// <summary>
        /// Turns a manager status update into exactly one response on the tracked task's sink.
        /// </summary>
        private void EdgeStorageManager_TaskStatusUpdated(object sender, EdgeStorageTaskEventArgs e)
        {
            TaskData taskData = null;
            lock (_tasks)
            {
                // For an unknown task id, taskData stays null and nothing is sent.
                if (_tasks.TryGetValue(e.TaskId, out taskData))
                {
                    // Only these three states end tracking. A Running update, or any other state,
                    // leaves the entry in place for later updates.
                    if (e.State == EdgeTaskState.Succeeded || e.State == EdgeTaskState.Failed || e.State == EdgeTaskState.Stopped)
                    {
                        _tasks.Remove(e.TaskId);
                        TaskRemoved(taskData.EdgeStorageRetrievalCommand);
                    }
                }
            }

            // The response is built and sent after the lock is released, so sink and logging calls
            // never hold the dictionary lock.
            if (taskData != null)
            {
                ResponseBase response;
                // While stopping, every update, even a Running one, becomes an abort, and no
                // success, failure or stopped log entries are written.
                if (TaskManager.StopEvent.WaitOne(0, false))
                {
                    response = new TaskAbortResponse();
                }
                else
                {
                    // raise LogEntry
                    Guid objectId = taskData.EdgeStorageRetrievalCommand.DeviceId;
                    string objectName = Recorder.Instance.ConfigurationDatasetHolder.FindDeviceDisplayName(objectId);

                    switch (e.State)
                    {
                        case EdgeTaskState.Running:
                            // Each response from this handler is marked Async because it is sent
                            // after DoExecute has returned.
                            response = new TaskProgressResponse(taskData.StartTime, e.Progress) { Async = true };
                            break;
                        case EdgeTaskState.Succeeded:
                            // RecorderLog
                            RecorderLogManager.Instance.AddLogEntry(new LogEntrySystem(LogEntryId.EdgeStorageRetrievalSuccess, taskData.EdgeStorageRetrievalCommand.DeviceId, SourceType.Device, objectName));

                            // EventServer Logserver log
                            _environment.AuditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Information,
                            LogEntryId.EdgeStorageRetrievalSuccess, objectId, objectName, SourceType.Device,
                            () => Common.Integration.Properties.LogDefinitions.EdgeStorageRetrievalSuccess);

                            response = new TaskSuccessResponse() { Async = true };

                            break;
                        case EdgeTaskState.Failed:
                            // RecorderLog
                            RecorderLogManager.Instance.AddLogEntry(new LogEntrySystem(LogEntryId.EdgeStorageRetrievalFailed, taskData.EdgeStorageRetrievalCommand.DeviceId, SourceType.Device, objectName));

                            // EventServer Logserver log
                            _environment.AuditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Error,
                            LogEntryId.EdgeStorageRetrievalFailed, objectId, objectName, SourceType.Device,
                            () => Common.Integration.Properties.LogDefinitions.EdgeStorageRetrievalFailed);

                            // A Failed state with no exception still yields a failed response,
                            // with an empty message.
                            response = new TaskFailedResponse(true, (e.Exception != null) ? e.Exception.Message : string.Empty, e.Exception) { Async = true };
                            break;
                        case EdgeTaskState.Stopped:
                            // RecorderLog
                            RecorderLogManager.Instance.AddLogEntry(new LogEntrySystem(LogEntryId.EdgeStorageRetrievalStopped, taskData.EdgeStorageRetrievalCommand.DeviceId, SourceType.Device, objectName));

                            // EventServer Logserver log
                            _environment.AuditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Information,
                            LogEntryId.EdgeStorageRetrievalStopped, objectId, objectName, SourceType.Device,
                             () => Common.Integration.Properties.LogDefinitions.EdgeStorageRetrievalStopped);

                            response = new TaskStoppedResponse() { Async = true };

                            break;
                        default:
                            response = new TaskFailedResponse(true,
                                string.Format(CultureInfo.InvariantCulture, "Unknown edge storage manager status on task id: {0}", e.TaskId)) { Async = true };
                            break;
                    }
                }
                taskData.ResponseSink.AddResponse(response);
            }
        }

        /// <summary>
        /// Runs every 5 s after Start. Once the stop event is set, it aborts all tracked tasks at
        /// once. Because the dictionary is cleared, later manager updates for those ids are
        /// ignored.
        /// </summary>
        private void Timer_OnTimerCallback(object state)
        {
            try
            {
                if (TaskManager.StopEvent.WaitOne(0, false))
                {
                    lock (_tasks)
                    {
                        foreach (TaskData timeRemovalData in _tasks.Values)
                        {
                            // Each sink gets exactly one abort. Clearing the dictionary under the
                            // same lock prevents a repeat on the next tick.
                            timeRemovalData.ResponseSink.AddResponse(new TaskAbortResponse());
                        }
                        _tasks.Clear();
                    }
                }
            }

            catch (OutOfMemoryException)
            {
                // OutOfMemoryException is rethrown. Every other exception is logged, because an
                // exception left unhandled on the timer's thread-pool thread would end the
                // process.
                throw;
            }
            catch (Exception ex)
            {
                TaskManager.Logger.LogError("EdgeTaskCommandHandler.OnTimerCallback() failed. Exception: {Exception}", ex);
            }
        }

        #endregion private functions
    }
}
