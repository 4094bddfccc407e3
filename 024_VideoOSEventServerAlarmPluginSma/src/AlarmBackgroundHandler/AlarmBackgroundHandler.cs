using System.Collections.Generic;
using System.Threading;
using VideoOS.Platform;
using VideoOS.Platform.Background;
using VideoOS.Platform.Messaging;
using VideoOS.EventServer.Communication.AlarmClient;
using Exception = System.Exception;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmBackgroundHandler
{
    /// <summary>
    /// Definition class for the AlarmBackgroundHandlerPlugin
    /// NOTE: This is executed in the Smart Client
    /// </summary>
    public class AlarmBackgroundHandler : BackgroundPlugin
    {
        private static System.Guid AlarmBackgroundHandlerId = new System.Guid("3035e415-b8e0-474b-b1a2-68de3098f655");
        private AlarmCommandClientManager _alarmCommandClientManager = new AlarmCommandClientManager();
        /// <summary>
        /// Holds the ObjectIds whose acknowledge is still running. A repeat request for the same id
        /// is dropped until the first one finishes. Guarded by _inProgressLock.
        /// </summary>
        private List<System.Guid> _inProgress = new List<System.Guid>();
        private readonly object _inProgressLock = new object();

        object _acknowledgeListenReceiver;
        object _acknowledgeReceiver; 

        /// <summary>
        /// Called from the system to give the plugin the possibility to clean up resources before being closed.
        /// </summary>
        public override void Close()
        {
            RemoveApplicationEventListeners();
        }

        /// <summary>
        /// Returns the ID of this BackgroundPlugin
        /// </summary>
        public override System.Guid Id
        {
            get { return AlarmBackgroundHandlerId; }
        }

        /// <summary>
        /// Called when the plugin is loaded - that is the latest moment the plugin will receive events and messages.
        /// </summary>
        public override void Init()
        {
            SetUpApplicationEventListeners();
        }

        /// <summary>
        /// Returns the name of this BackgroundPlugin
        /// </summary>
        public override string Name
        {
            get { return "Alarm Background handler plug-in"; }
        }

        /// <summary>
        /// Returns the environments in which this BackgroundPlugin runs.
        /// </summary>
        public override List<EnvironmentType> TargetEnvironments
        {
            // Runs only in the smart client environment.
            get { return new List<EnvironmentType>() { EnvironmentType.SmartClient }; }
        }

        private void SetUpApplicationEventListeners()
        {
            // Both handles are kept so Close can unregister them.
            _acknowledgeListenReceiver = EnvironmentManager.Instance.RegisterReceiver(FilterListenReceiver, new MessageIdFilter("Map.AlarmAcknowledgeListen"));
            _acknowledgeReceiver = EnvironmentManager.Instance.RegisterReceiver(AcknowledgeAlarmsReceiver, new MessageIdFilter("Map.AlarmAcknowledge"));
        }


        private void RemoveApplicationEventListeners()
        {
            EnvironmentManager.Instance.UnRegisterReceiver(_acknowledgeListenReceiver);
            EnvironmentManager.Instance.UnRegisterReceiver(_acknowledgeReceiver);

            _acknowledgeListenReceiver = null;
            _acknowledgeReceiver = null;
        }

        private object FilterListenReceiver(Message message, FQID destination, FQID source)
        {
            // Answers every listen message with this plugin.
            return this;
        }

        private object AcknowledgeAlarmsReceiver(Message message, FQID destination, FQID source)
        {
            lock (_inProgressLock)
            {
                if (!_inProgress.Contains(destination.ObjectId))
                {
                    _inProgress.Add(destination.ObjectId);
                    // The acknowledge runs off the messaging thread, and the id stays in
                    // _inProgress until the worker removes it.
                    ThreadPool.QueueUserWorkItem(Acknowledge, new object[] { message, destination });
                }
            }
            return null;
        }

        private void Acknowledge(object parameters)
        {
            if (parameters is object[] pars && pars.Length == 2)
            {
                if (pars[1] is FQID fqid)
                {
                    // A missing or empty server id skips the call but still clears the in-progress
                    // entry.
                    if (!((fqid.ServerId == null) || (fqid.ServerId.Id == System.Guid.Empty)))
                    {
                        try
                        {
                            // If the server is not found in configuration, serverId is null, and a
                            // null client skips the call.
                            ServerId serverId = VideoOS.Platform.Configuration.Instance.GetItem(fqid.ServerId.Id, Kind.Server)?.FQID.ServerId;
                            var client = _alarmCommandClientManager.GetAlarmCommandClient(serverId);
                            client?.AcknowledgeMultipleAlarms(fqid.ObjectId);
                        }
                        catch (Exception e)
                        {
                            // The failure is logged, not rethrown, so the worker does not fault
                            // and the entry below is still removed.
                            EnvironmentManager.Instance.Log(true, "AlarmBackgroundHandler", e.ToString());
                        }
                    }

                    lock (_inProgressLock)
                    {
                        _inProgress.Remove(fqid.ObjectId);
                    }
                }
            }
        }
    }
}
