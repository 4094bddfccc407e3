/*
 * Stops a Windows service on a remote host through WMI and, when forced, first stops each service
 * that depends on it. DoRun looks the service up in root\cimv2 and appends one child task of this
 * same type per dependent. It then calls the base suite run, re-reads the service state and calls
 * StopService until the call succeeds, the service is no longer running or paused, or the retries
 * run out. The constructor flags decide whether a failure throws or becomes a warning. After a
 * run, StoppedServices gathers the names stopped by this task and by its nested children.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Threading;

using VideoOS.SoftwareManager.Core.Host;
using VideoOS.SoftwareManager.Core.Task;
using VideoOS.SoftwareManager.Core.Utils;

namespace VideoOS.SoftwareManager.Core.Task
{
    public class WMIStopServiceTask : TaskSuite
    {
        /// <summary>
        /// Retry budget for failed StopService calls. With 2 the call is made up to three times
        /// (triesLeft 2, 1, 0), and the third failure is reported.
        /// </summary>
        protected const int NUMBER_OF_TRIES = 2;

        protected bool _failIfNotExist;
        protected bool _failOnError;
        protected bool _force;
        protected HostInfo _hostInfo;
        protected string _serviceName;
        /// <summary>
        /// Set only when StopService returns 0 for this task's own service. StoppedServices reads
        /// it.
        /// </summary>
        protected bool _serviceWasStopped;

        /// <summary>
        /// The defaults make the task strict: a missing service or a stop error throws, and
        /// dependents are stopped first. The audit entry is written before any field is assigned.
        /// </summary>
        public WMIStopServiceTask(string serviceName, HostInfo hostInfo)
        {
            if (Constants.AUDITLOG_ENABLED)
            {
                Utils.Utils.TaskLog.WMIStopServiceTaskCreated("TOKEN", _id.ToString(), GetType().ToString(), "", "", DateTime.Now, serviceName, hostInfo.ToString());
            }
			_serviceName = serviceName;
            _hostInfo = hostInfo;
            _failIfNotExist = true;
            _failOnError = true;
            _force = true;
            _serviceWasStopped = false;
		}

        /// <summary>
        /// Chains to the basic constructor, so the audit entry is logged once and these flags then
        /// replace the defaults.
        /// </summary>
        public WMIStopServiceTask(string serviceName, HostInfo hostInfo, bool failIfNotExist, bool failOnError, bool force) : this(serviceName, hostInfo)
        {
            _failIfNotExist = failIfNotExist;
            _failOnError = failOnError;
            _force = force;
        }

        public virtual string ServiceName
        {
            get { return _serviceName; }
        }

        public bool FailIfNotExist
        {
            get { return _failIfNotExist; }
        }

        public bool FailOnError
        {
            get { return _failOnError; }
        }

        public bool Force
        {
            get { return _force; }
        }

        public bool ServiceWasStopped
        {
            get { return _serviceWasStopped; }
        }

        public HostInfo HostInfo
        {
            get { return _hostInfo; }
        }

        public string[] StoppedServices
        {
            get
            {
                // Children's names come first, then this task's own. For service A with a stopped
                // dependent B, the result is B, A. The recursion also reaches dependents of
                // dependents.
                List<string> stoppedServices = new List<string>();
                foreach (Task task in _tasks)
                {
                    if (task is WMIStopServiceTask)
                    {
                        WMIStopServiceTask stopServiceTask = (WMIStopServiceTask)task;
                        stoppedServices.AddRange(stopServiceTask.StoppedServices);
                    }
                }
                if (_serviceWasStopped)
                {
                    stoppedServices.Add(_serviceName);
                }
                return stoppedServices.ToArray();
            }
        }

        /// <summary>
        /// Escapes a value so that it can be placed inside a quoted WQL string or object path key.
        /// </summary>
        protected static string EscapeWqlValue(string value)
        {
            if (value == null)
                return value;
            // Backslashes are doubled before quotes are escaped. In the reverse order, the
            // backslash added before a quote would itself be doubled. Example: a'b becomes a\'b,
            // and a\b becomes a\\b.
            return value.Replace("\\", "\\\\").Replace("'", "\\'");
        }

        protected override void DoRun()
        {
            ConnectionOptions connectionOptions = WMIUtils.GetConnectionOptions(_hostInfo);
            ManagementScope managementScope = new ManagementScope(@"\\" + _hostInfo.HostName + @"\root\cimv2", connectionOptions);

            ObjectQuery objectQuery = new ObjectQuery("SELECT * FROM Win32_Service WHERE Name = '" + EscapeWqlValue(_serviceName) + "'");
            ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher(managementScope, objectQuery);

            // Check that service exist, only the 'System.Exception' type of exception will be thrown if fail to lookup the service
            if (managementObjectSearcher.Get().Count == 1)
            {
                // Stop dependent services visit this one more time since service isn't removed yet.
                if (_force)
                {
                    // Role=Antecedent selects the services that depend on this one. Each gets a
                    // child task with the same three flags, so the walk repeats down the
                    // dependency chain.
                    objectQuery = new ObjectQuery("ASSOCIATORS OF {Win32_Service.Name='" + EscapeWqlValue(_serviceName) + "'} WHERE AssocClass=Win32_DependentService Role=Antecedent");
                    managementObjectSearcher = new ManagementObjectSearcher(managementScope, objectQuery);

                    foreach (ManagementBaseObject managementBaseObject in managementObjectSearcher.Get())
                    {
                        string serviceName = (string)((ManagementObject)managementBaseObject)["name"];
                        AppendTask(new WMIStopServiceTask(serviceName, _hostInfo, _failIfNotExist, _failOnError, _force));
                    }
                }

                while (Paused && !Terminate)
                    Thread.Sleep(100);
                if (Terminate)
                    return;
                
				// The child tasks are appended before this call, so they are in the suite when it
				// runs, ahead of the stop attempt below.
				base.DoRun();

                objectQuery = new ObjectQuery("SELECT * FROM Win32_Service WHERE Name = '" + EscapeWqlValue(_serviceName) + "'");
                managementObjectSearcher = new ManagementObjectSearcher(managementScope, objectQuery);
                // The header has no exit condition, so the loop ends only through a return or a
                // throw inside it. The query is re-executed on every pass, so each pass sees the
                // current state.
                for (int triesLeft = NUMBER_OF_TRIES; true; )
                {
                    // Wait for pending states to become stable.
                    foreach (ManagementObject managementObject in managementObjectSearcher.Get())
                    {
                        while (Paused && !Terminate)
                            Thread.Sleep(100);
                        if (Terminate)
                            return;
                        // Compared without regard to case, as the WQL query that found the row
                        // also ignores case.
                        if (string.Equals((string)managementObject["Name"], _serviceName, StringComparison.OrdinalIgnoreCase))
                        {
                            // Only these two states call StopService. Any other settled state,
                            // such as Stopped, ends the task without marking the service as
                            // stopped.
                            if ((string)managementObject["State"] == "Running" || (string)managementObject["State"] == "Paused")
                            {
                                int returnValue = Convert.ToInt32(managementObject.InvokeMethod("StopService", new Object[] { }));
                                if (returnValue == 0)
                                {
                                    _serviceWasStopped = true;
                                    return;
                                }
                                else
                                {
                                    // This is checked before the decrement, so the error surfaces
                                    // after NUMBER_OF_TRIES + 1 failed calls, 2 seconds apart.
                                    if (triesLeft <= 0)
                                    {
                                        Exception newException = new SoftwareManagerWMIServiceException(returnValue);
                                        if (_failOnError)
                                            throw newException;
                                        else
                                        {
                                            LastWarning = newException;
                                            return;
                                        }
                                    }
                                    triesLeft--;
                                    Thread.Sleep(2000);
                                }
                            }
                            else if ((string)managementObject["State"] == "Start Pending" ||
                                     (string)managementObject["State"] == "Stop Pending" ||
                                     (string)managementObject["State"] == "Pause Pending" ||
                                     (string)managementObject["State"] == "Continue Pending")
                            {
                                // Pending states use up no retries. The loop keeps polling every 2
                                // seconds until the state settles.
                                Thread.Sleep(2000);
                            }
                            else
                                return;
                        }
                    }
                }
            }
            else
            {
                // Reached when the lookup returns zero rows or more than one. With failIfNotExist
                // false, the task ends as a Warning instead.
                Exception newException = new SoftwareManagerWMIServiceException(200);
                if (_failIfNotExist)
                    throw newException;
                else
                {
                    _result = TaskResult.Warning;
                    LastWarning = newException;
                }
            }
        }

        protected override void PostRun()
        {
        }

        protected override void PreRun()
        {
        }
    }
}
