/*
 * Runs a rule action that changes the passwords of selected hardware and reports the outcome as
 * trigger events and log entries. The factory reads the HardwareIds parameter and wires the action
 * to one server environment plus factories for task builders and task monitors. Execute hands the
 * work to a long-running task that raises a started event, queries eligible hardware, generates a
 * password per device and creates one change task each. A monitor then watches the tasks for up to
 * four hours, counting failures in state it carries so the final handler can raise a success or
 * with-errors event.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Properties;
using VideoOS.Management.Common.Tasks;
using VideoOS.Management.VmoClient;
using VideoOS.Rules;
using VideoOS.Rules.Adapters.Services;
using VideoOS.Rules.Interfaces;
using VideoOS.Server.DataComponents.ConfigurationObjects;
using VideoOS.Utilities.Database;
using VideoOS.Common.Integration.Logging;

namespace VideoOS.Server.RuleActions
{
    /// <summary>
    /// NoAction means the rule supplies no device targets; the hardware to change comes only from
    /// the HardwareIds parameter read in CreateRuleAction.
    /// </summary>
    [RuleActionFactory(
        "VideoOS.ChangeHardwarePassword",
        "34730CB9-C464-4732-8214-DE28B08ECD0B",
        ActionTargetType.NoAction)]
    internal sealed class ChangeHardwarePasswordRuleActionFactory : RuleActionFactoryBase
    {
        /// <summary>
        /// Created once per factory and passed to every action, builder factory and monitor factory
        /// it makes, so all of them work against the same environment.
        /// </summary>
        private readonly IServerEnvironment _serverEnvironment;

        public ChangeHardwarePasswordRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        {
            _serverEnvironment = new ServerEnvironment();
        }

        public override IRuleAction CreateRuleAction(ISubRule subRule, System.Xml.XmlNode actionNode)
        {
            if (subRule == null)
            {
                throw new ArgumentNullException(nameof(subRule));
            }

            if (actionNode == null)
            {
                throw new ArgumentNullException(nameof(actionNode));
            }

            // These ids decide in GetSelectedHardware which hardware is queried; one fixed GUID in
            // the first position switches to a query without an id list.
            Guid[] hardwareIds = BuildGuidArray(GetActionParameterByName(actionNode, "HardwareIds"));
            var taskMonitorFactory = new AsyncTaskMonitorFactory(_serverEnvironment);
            var taskBuilderFactory = new ChangeHardwarePasswordTaskBuilderFactory(_serverEnvironment);

            return new ChangeHardwarePasswordRuleAction(_serverEnvironment, taskMonitorFactory, taskBuilderFactory, hardwareIds);
        }

        private class ChangeHardwarePasswordTaskBuilderFactory : IChangeHardwarePasswordTaskBuilderFactory
        {
            private readonly IServerEnvironment _serverEnvironment;

            public ChangeHardwarePasswordTaskBuilderFactory(IServerEnvironment serverEnvironment)
            {
                _serverEnvironment = serverEnvironment;
            }

            public IChangeHardwarePasswordTaskBuilder CreateChangeHardwarePasswordTaskBuilder()
            {
                return new ChangeHardwarePasswordTaskBuilder(_serverEnvironment);
            }
        }

        private class AsyncTaskMonitorFactory : IAsyncTaskMonitorFactory
        {
            private IServerEnvironment _serverEnvironment;

            public AsyncTaskMonitorFactory(IServerEnvironment serverEnvironment)
            {
                _serverEnvironment = serverEnvironment;
            }

            public IAsyncTaskMonitor CreateAsyncTaskMonitor()
            {
                return new AsyncTaskMonitor(_serverEnvironment.Server);
            }
        }

        /// <summary>
        /// Owns a VMO client built over its own server connection; Dispose releases the client
        /// before the connection it was created on.
        /// </summary>
        private class ChangeHardwarePasswordTaskBuilder : IChangeHardwarePasswordTaskBuilder, IDisposable
        {
            private ServerConnection _serverConnection;
            private VmoClient _vmoClient;

            public ChangeHardwarePasswordTaskBuilder(IServerEnvironment serverEnvironment)
            {
                // Server name and port come from the VMO communication settings of the server
                // configuration.
                _serverConnection = new ServerConnection(serverEnvironment.ServerConfig.VmoCommunicationConfiguration.ServerName);
                _serverConnection.ServerPort = serverEnvironment.ServerConfig.VmoCommunicationConfiguration.Port;
                _vmoClient = new VmoClient(_serverConnection);
            }

            /// <summary>
            /// Fetches the hardware object by id through the VMO repositories and starts its
            /// password change; a VmoException or NotSupportedException from here is caught by the
            /// action's CreateChangeHardwarePasswordTask.
            /// </summary>
            public IAsyncTask CreateChangeHardwarePasswordTask(Guid hardwareId, string username, string password)
            {
                VideoOS.Management.VmoClient.Hardware hardware = _vmoClient.Repositories.GetObjectById<VideoOS.Management.VmoClient.Hardware>(hardwareId, false);
                return hardware.HardwarePasswordChange(password);
            }

            public void Dispose()
            {
                _vmoClient.Dispose();
                _serverConnection.Dispose();
            }
        }
    }

    internal sealed class ChangeHardwarePasswordRuleAction : RuleActionBase
    {
        private IAsyncTaskMonitorFactory _taskMonitorFactory;
        private IServerEnvironment _serverEnvironment;
        private IChangeHardwarePasswordTaskBuilderFactory _taskBuilderFactory;
        private Guid[] _hardwareIds;

        public ChangeHardwarePasswordRuleAction(IServerEnvironment serverEnvironment, IAsyncTaskMonitorFactory taskMonitorFactory, IChangeHardwarePasswordTaskBuilderFactory taskBuilderFactory, Guid[] hardwareIds) : base(serverEnvironment.RuleEngine)
        {
            if (serverEnvironment == null)
            {
                throw new ArgumentNullException(nameof(serverEnvironment));
            }

            if (taskBuilderFactory == null)
            {
                throw new ArgumentNullException(nameof(taskBuilderFactory));
            }

            if (taskMonitorFactory == null)
            {
                throw new ArgumentNullException(nameof(taskMonitorFactory));
            }

            _serverEnvironment = serverEnvironment;
            _taskMonitorFactory = taskMonitorFactory;
            _taskBuilderFactory = taskBuilderFactory;
            _hardwareIds = hardwareIds;
        }

        /// <summary>
        /// Returns as soon as the worker is scheduled, so the rule engine is not held for the whole
        /// password change.
        /// </summary>
        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            if (triggerEvent == null)
            {
                throw new ArgumentNullException(nameof(triggerEvent));
            }

            // LongRunning asks the default scheduler for a dedicated thread rather than a pool
            // thread, because the worker makes database and VMO calls one after another.
            Task.Factory.StartNew(ExecuteWorker, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// One instance per run is stored on that run's own monitor, so the handlers read the
        /// failure count of their own run even when several runs overlap.
        /// </summary>
        private class ChangeHardwarePasswordState
        {
            public volatile int UnsuccessfulTaskResultCount;
        }

        private void ExecuteWorker()
        {
            // Raised before the hardware query, so a run that later aborts has still reported a
            // start but never raises a completion event.
            _serverEnvironment.RuleEngine.AddTriggerEvent(new TriggerEvent(SourceGuid.Server, BuiltInEventTypes.EventIDs.ScheduledPasswordChangeStarted));

            var hardware = GetSelectedHardware();

            // Null comes only from a DatabaseException in GetSelectedHardware; an empty result is
            // not null, and the run carries on with no tasks.
            if (hardware == null)
            {
                _serverEnvironment.RuleEngine.Logger.LogError("Unable to retrieve hardware list, aborting change hardware password rule action execution.");
                return;
            }

            var tasks = new List<IAsyncTask>();

            // A VmoException not caught per item aborts the run before any monitor exists, so no
            // completion event follows the started event.
            try
            {
                // The builder and its connection live only while the tasks are created, and are
                // disposed before the monitor starts.
                using (IChangeHardwarePasswordTaskBuilder taskBuilder = _taskBuilderFactory.CreateChangeHardwarePasswordTaskBuilder())
                {
                    var passwordGenerator = new PasswordGenerator();

                    foreach (HardwarePasswordConfigData item in hardware)
                    {
                        var parser = new PasswordRequirementsParser();
                        // Each device gets a password generated from its own length bounds and its
                        // own requirement string, which a fresh parser reads.
                        var requirements = parser.GetRequirements(item.PasswordRequirements);
                        var password = passwordGenerator.GeneratePassword(item.MinPasswordLength, item.MaxPasswordLength, requirements);
                        var task = CreateChangeHardwarePasswordTask(item.HardwareId, item.Username, password, taskBuilder);
                        // A null task means creation failed and was logged; that device is left
                        // out of the monitor and is not counted as unsuccessful, so it cannot turn
                        // the outcome into with-errors.
                        if (task != null)
                        {
                            tasks.Add(task);
                        }
                    }
                }
            }
            catch (VmoException)
            {
                _serverEnvironment.RuleEngine.Logger.LogError("Unable to create and launch hardware password change tasks, aborting change hardware password rule action execution.");
                return;
            }

            IAsyncTaskMonitor taskMonitor = _taskMonitorFactory.CreateAsyncTaskMonitor();

            // ContextState and all three handlers are set before Start, so every callback finds
            // the counter in place.
            taskMonitor.ContextState = new ChangeHardwarePasswordState();
            taskMonitor.Initialize(tasks);
            taskMonitor.TasksCompleted += TasksCompletedHandler;
            taskMonitor.TimeoutElapsed += TimeoutHandler;
            taskMonitor.TaskCompleted += TaskCompletedHandler;
            // After four hours TimeoutHandler is raised; it only logs a warning and raises no
            // trigger event.
            taskMonitor.Start(TimeSpan.FromHours(4));
        }

        private IEnumerable<HardwarePasswordConfigData> GetSelectedHardware()
        {
            var hardware = new List<HardwarePasswordConfigData>();
            IHardwareConfigDataComponent dataComponent = _serverEnvironment.DataComponentFactory.CreateHardwareConfigDataComponent();
            HardwarePasswordConfigData[] queryResult = null;
            // Only recorders currently reported as connected are passed to the query, in both
            // branches.
            Guid[] connectedRecorders = _serverEnvironment.RecorderCommManager.QueryConnectedRecorderIds();


            try
            {
                // Guid.Parse of ToString gives back the same value, so this tests whether the
                // first id equals the fixed GUID. If it does, the query gets true and no id list;
                // otherwise it gets false and all configured ids, even an empty array.
                if (_hardwareIds.Length > 0 && Guid.Parse(_hardwareIds[0].ToString()) == Guid.Parse("C5552DB0-A4ED-4BB0-B01C-E96E500D801F"))
                {
                    queryResult = dataComponent.QueryHardwareForPasswordChange(true , connectedRecorders);
                }
                else
                {
                    queryResult = dataComponent.QueryHardwareForPasswordChange(false, connectedRecorders, _hardwareIds);
                }
            }
            catch (DatabaseException)
            {
                _serverEnvironment.RuleEngine.Logger.LogError("Unable to retrieve hardware list, aborting change hardware password rule action execution.");
                return null;
            }

            hardware.AddRange(queryResult);

            return hardware;
        }

        /// <summary>
        /// Any status other than Succeeded raises the run's failure counter, then the result is
        /// logged and the task cleaned up; a VmoException from either step is logged as a cleanup
        /// failure and not rethrown.
        /// </summary>
        private void TaskCompletedHandler(object sender, IAsyncTask task)
        {
            try
            {
                if (task.Status != AsyncTaskStatus.Succeeded)
                {
                    var monitor = sender as IAsyncTaskMonitor;
                    var state = monitor.ContextState as ChangeHardwarePasswordState;
                    state.UnsuccessfulTaskResultCount += 1;
                }

                LogScheduledTaskOperationResult(task);
                task.Cleanup();
            }
            catch (VmoException)
            {
                _serverEnvironment.RuleEngine.Logger.LogError("Task cleanup failed on change hardware password task.");
            }
        }

        private void TimeoutHandler(object sender, EventArgs e)
        {
            _serverEnvironment.RuleEngine.Logger.LogWarning("The change hardware password task monitor timeout expired.");
        }

        /// <summary>
        /// Chooses the final event from the counter. With three tasks of which one ended Failed,
        /// the count is 1 and ScheduledPasswordChangeCompletedWithErrors is raised; with all three
        /// Succeeded it is 0 and the success event is raised.
        /// </summary>
        private void TasksCompletedHandler(object sender, EventArgs args)
        {
            var monitor = sender as IAsyncTaskMonitor;
            var state = monitor.ContextState as ChangeHardwarePasswordState;

            if (state.UnsuccessfulTaskResultCount == 0)
            {
                _serverEnvironment.RuleEngine.Logger.LogInformation("All scheduled change hardware password tasks have completed successfully.");
                _serverEnvironment.RuleEngine.AddTriggerEvent(new TriggerEvent(SourceGuid.Server, BuiltInEventTypes.EventIDs.ScheduledPasswordChangeCompletedSuccessfully));
            }
            else
            {
                _serverEnvironment.RuleEngine.Logger.LogInformation("All scheduled change hardware password tasks have completed, some with errors.");
                _serverEnvironment.RuleEngine.AddTriggerEvent(new TriggerEvent(SourceGuid.Server, BuiltInEventTypes.EventIDs.ScheduledPasswordChangeCompletedWithErrors));
            }
        }

        /// <summary>
        /// Turns the two expected creation errors into a logged message and a null return; any
        /// other exception propagates out of this method.
        /// </summary>
        private IAsyncTask CreateChangeHardwarePasswordTask(Guid id, string username, string password, IChangeHardwarePasswordTaskBuilder builder)
        {
            try
            {
                return builder.CreateChangeHardwarePasswordTask(id, username, password);
            }
            catch (VmoException)
            {
                _serverEnvironment.RuleEngine.Logger.LogError("Failed to create a change hardware password task due to a VMO error.");
            }
            catch (NotSupportedException)
            {
                _serverEnvironment.RuleEngine.Logger.LogError("Failed to create a change hardware password task, operation not supported.");
            }

            return null;
        }

        /// <summary>
        /// Writes both a server log entry and a system log entry, with an empty source GUID and
        /// this machine's name, for ChangeHardwarePasswordTask instances only. A status that is
        /// neither Succeeded nor Failed is counted as unsuccessful by TaskCompletedHandler but logs
        /// nothing here.
        /// </summary>
        private void LogScheduledTaskOperationResult(IAsyncTask task)
        {
            var passwordTask = task as ChangeHardwarePasswordTask;

            if (task == null || passwordTask == null)
            {
                return;
            }

            if (task.Status == AsyncTaskStatus.Succeeded)
            {
                _serverEnvironment.ServerLogManager.AddLogEntry(LogEntryId.ScheduledHardwarePasswordChangeSuccess, passwordTask.HardwareName);
                _serverEnvironment.AuditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Information, LogEntryId.ScheduledHardwarePasswordChangeSuccess, Guid.Empty, System.Environment.MachineName, SourceType.Server, () => LogDefinitions.ScheduledHardwarePasswordChangeSuccess, passwordTask.HardwareName);
            }

            if (task.Status == AsyncTaskStatus.Failed)
            {
                // Failure entries add the error text from the task's ErrorResult to the hardware
                // name.
                TaskError error = passwordTask.ErrorResult;
                _serverEnvironment.ServerLogManager.AddLogEntry(LogEntryId.ScheduledHardwarePasswordChangeFailure, passwordTask.HardwareName, error.ErrorText);
                _serverEnvironment.AuditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Error, LogEntryId.ScheduledHardwarePasswordChangeFailure, Guid.Empty, System.Environment.MachineName, SourceType.Server, () => LogDefinitions.ScheduledHardwarePasswordChangeFailure, passwordTask.HardwareName, error.ErrorText);
            }
        }
    }
}
