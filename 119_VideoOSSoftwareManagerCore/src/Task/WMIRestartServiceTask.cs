using System;
using System.Collections.Generic;
using System.Management;
using VideoOS.SoftwareManager.Core.Host;
using VideoOS.SoftwareManager.Core.Utils;
using VideoOS.SoftwareManager.Core.Utils.Logger.Messages;

namespace VideoOS.SoftwareManager.Core.Task
{
    /// <summary>
    /// Action to (re)start a Windows Service. If the service is running, first it is stopped, then it is started again.
    /// </summary>
    public class WMIRestartServiceTask : TaskSuite
    {
        /// <summary>
        /// Should we fail if the service doesn't exist?
        /// </summary>
        protected bool _failIfNotExist;

        /// <summary>
        /// Should we fail and throw an exception if an error occurs?
        /// </summary>
        protected bool _failOnError;

        /// <summary>
        /// Should we force it?
        /// </summary>
        protected bool _force;

        /// <summary>
        /// Information about the restart host
        /// </summary>
        protected HostInfo _hostInfo;

        /// <summary>
        /// Name of the service to be restarted
        /// </summary>
        protected string _serviceName;

        /// <summary>
        /// Keeps track of the names of the services either started by us or already running
        /// </summary>
        protected List<string> _startedServices;

        /// <summary>
        /// Constructor for a service restart action.
        /// </summary>
        /// <param name="serviceName">Service to be restarted</param>
        /// <param name="hostInfo">Information about the installation host</param>
        public WMIRestartServiceTask(string serviceName, HostInfo hostInfo)
        {
            if (Constants.AUDITLOG_ENABLED)
            {
                Utils.Utils.TaskLog.WMIRestartServiceTaskCreated("TOKEN", _id.ToString(), GetType().ToString(), String.Empty, String.Empty, DateTime.Now, serviceName, hostInfo.ToString());
            }
            _serviceName = serviceName;
            _hostInfo = hostInfo;
            _failIfNotExist = true;
            _failOnError = true;
            _force = true;
            _startedServices = new List<string>();
        }

        /// <summary>
        /// Constructor for a service restart action.
        /// </summary>
        /// <param name="serviceName">Service to be restarted</param>
        /// <param name="hostInfo">Information about the installation host</param>
        /// <param name="failIfNotExist">Should we fail if the service doesn't exist</param>
        /// <param name="failOnError">Should we fail and throw an exception if an error occurs</param>
        /// <param name="force">Should we force it</param>
        public WMIRestartServiceTask(string serviceName, HostInfo hostInfo, bool failIfNotExist, bool failOnError, bool force) : this(serviceName, hostInfo)
        {
            _failIfNotExist = failIfNotExist;
            _failOnError = failOnError;
            _force = force;
        }

        /// <summary>
        /// The name of the service to be restarted.
        /// </summary>
        public virtual string ServiceName
        {
            get
            {
                return _serviceName;
            }
        }

        /// <summary>
        /// Should we fail if the service doesn't exist?
        /// </summary>
        public bool FailIfNotExist
        {
            get
            {
                return _failIfNotExist;
            }
        }

        /// <summary>
        /// Should we fail and throw an exception if an error occurs?
        /// </summary>
        public bool FailOnError
        {
            get
            {
                return _failOnError;
            }
        }

        /// <summary>
        /// Should we force it?
        /// </summary>
        public bool Force
        {
            get
            {
                return _force;
            }
        }

        /// <summary>
        /// Information about the restart host
        /// </summary>
        public HostInfo HostInfo
        {
            get
            {
                return _hostInfo;
            }
        }

        /// <summary>
        /// The names of the services either started by us or already running.
        /// </summary>
        public string[] RestartedServices
        {
            get
            {
                return _startedServices.ToArray();
            }
        }

        protected override void DoRun()
        {
            // Check the number of instances of this service
            ConnectionOptions options = WMIUtils.GetConnectionOptions(_hostInfo);
            // WMI query against the root\cimv2 namespace of the target host with its credentials.
            ManagementScope scope = new ManagementScope("\\\\" + _hostInfo.HostName + "\\root\\cimv2", options);
            // Backslashes and single quotes are escaped so the name stays inside the WQL string
            // literal; null becomes an empty name.
            string escapedServiceName = (_serviceName ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
            ObjectQuery query = new ObjectQuery("SELECT * FROM Win32_Service WHERE Name = '" + escapedServiceName + "'");
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query);
            ManagementObjectCollection enumerator = searcher.Get();
            // Exactly one match is needed; zero or several skip stopping and either throw or leave
            // a warning, per _failIfNotExist.
            if (enumerator.Count == 1)
            {
                AppendTask(new WMIStopServiceTask(_serviceName, _hostInfo, _failIfNotExist, _failOnError, _force));
            }
            else
            {
                // Can't work with more than one instance of a service or the service does not exist
                Exception exception = new SoftwareManagerWMIServiceException((int)Constants.WMIError.NotFound);
                if (_failIfNotExist)
                {
                    throw exception;
                }
                else
                {
                    _result = TaskResult.Warning;
                    LastWarning = exception;
                }
            }
            // The base run executes the queued stop task, whose result triggers DoRunUpdate.
            base.DoRun();
        }

        protected override void DoRunUpdate(int currentTask)
        {
            // Start tasks are only added after a successful stop, so a failed stop starts nothing.
            if (_tasks[currentTask] is WMIStopServiceTask && _tasks[currentTask].Result.Equals(TaskResult.Success))
            {
                // Start all services that were stopped, including ourself
                List<string> stoppedServices = new List<string>(((WMIStopServiceTask)_tasks[currentTask]).StoppedServices);
                // The service itself is added if the stop did not report it, so it is always
                // restarted.
                if (!stoppedServices.Contains(_serviceName))
                {
                    stoppedServices.Add(_serviceName);
                }

                foreach (string service in stoppedServices)
                {
                    // Each insert goes at currentTask + 1, so the services start in reverse order
                    // of the list.
                    InsertTask(currentTask + 1, new WMIStartServiceTask(service, _hostInfo, _failIfNotExist, _failOnError));
                    _startedServices.Add(service);
                }
            }
        }
    }
}
