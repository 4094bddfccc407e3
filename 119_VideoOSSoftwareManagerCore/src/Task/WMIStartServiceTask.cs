using System;
using System.Collections.Generic;
using System.Management;
using System.Threading;
using VideoOS.SoftwareManager.Core.Host;
using VideoOS.SoftwareManager.Core.Utils;

namespace VideoOS.SoftwareManager.Core.Task
{
	/// <summary>
	/// A task which tries to start a win32 service, and goes on until the service is running.
	/// If the service does not exist, an exception is raised that can be suppressed.
	/// To suppress the exception, set FailIfNotExist to false. 
	/// The task then ends as a warning. If starting the service fails, the task fails; set FailOnError to false to end with a warning instead.
	/// </summary>
	public class WMIStartServiceTask : TaskSuite
	{
		protected bool _failIfNotExist;
		protected bool _failOnError;
		protected HostInfo _hostInfo;
		protected string _serviceName;
		protected bool _serviceWasStarted;

		// Used internally...
		protected const int NUMBER_OF_TRIES = 2;

		/// <summary>
		/// This is a standard task and its behaviour is emulated through the settings. A start of a windows service is 
		/// a post condition or a precondition of some other operation.
		/// On construction the users can set the service name and the host info. The created task will always try to start the service when run and will fail if it fails.
		/// If the service is not installed on the host, the task will also fail.
		/// By setting the failIfNotExist property to false, the task will end as a warning instead of a failure if the service is not installed.
		/// By setting the failOnError property to false, the task will end as a warning instead of a failure, incase the task fails to start the service.
		/// </summary>
		/// <param name="serviceName">The service name of service to start [Required]</param>
		/// <param name="hostInfo">The host which contains the service application [Required]</param>
		public WMIStartServiceTask(string serviceName, HostInfo hostInfo)
		{
			if (Constants.AUDITLOG_ENABLED)
				Utils.Utils.TaskLog.WMIStartServiceTaskCreated("TOKEN", _id.ToString(), this.GetType().ToString(), "", "", DateTime.Now, serviceName, hostInfo.ToString());
			_serviceName = serviceName;
			_hostInfo = hostInfo;
			_failIfNotExist = true;
			_failOnError = true;
			_serviceWasStarted = false;
		}

		/// <summary>
		/// However if these should be different from default use this one...
		/// </summary>
		/// <param name="serviceName">The service name of service to start [Required]</param>
		/// <param name="hostInfo">The host which contains the service application [Required]</param>
		/// <param name="failIfNotExist">if true - will cause the task to fail, if the service is not installed. Default is true</param>
		/// <param name="failOnError">if true - will cause the task to fail, if starting service failed. Default is true</param>
		public WMIStartServiceTask(string serviceName, HostInfo hostInfo, bool failIfNotExist, bool failOnError) :
			this(serviceName, hostInfo)
		{
			_failIfNotExist = failIfNotExist;
			_failOnError = failOnError;
			_serviceWasStarted = false;
		}

		/// <summary>
		/// Get the service name passed in the constructor
		/// </summary>
		public virtual string ServiceName
		{
			get
			{
				return _serviceName;
			}
		}

		/// <summary>
		/// Whether the task fails if the service does not exist
		/// </summary>
		public bool FailIfNotExist
		{
			get
			{
				return _failIfNotExist;
			}
		}

		/// <summary>
		/// Whether the task fails if starting the service failed
		/// </summary>
		public bool FailOnError
		{
			get
			{
				return _failOnError;
			}
		}

		/// <summary>
		/// Whether this task actually had to start the service, if it was already started it's false
		/// </summary>
		public bool ServiceWasStarted
		{
			get
			{
				return _serviceWasStarted;
			}
		}

		/// <summary>
		/// The host info of the host running the given service
		/// </summary>
		public HostInfo HostInfo
		{
			get
			{
				return _hostInfo;
			}
		}

		/// <summary>
		/// The services that were started by this task
		/// </summary>
		public string[] StartedServices
		{
			get
			{
				List<string> l = new List<string>();
				foreach (Task task in _tasks)
				{
					if (task is WMIStartServiceTask)
					{
						l.AddRange(((WMIStartServiceTask)task).StartedServices);
					}
				}
				if (_serviceWasStarted)
				{
					l.Add(_serviceName);
				}
				return l.ToArray();
			}
		}

		/// <summary>
		/// The body of the WMIStartServiceTask
		/// </summary>
		protected override void DoRun()
		{
			var connectionOptions = WMIUtils.GetConnectionOptions(_hostInfo);
			var scope = new ManagementScope(@"\\" + _hostInfo.HostName + "\\root\\cimv2", connectionOptions);

			// Validate
			var query = new ObjectQuery("SELECT * FROM Win32_Service WHERE Name = '" + EscapeWql(_serviceName) + "'");
			var searcher = new ManagementObjectSearcher(scope, query);

			if (searcher.Get().Count == 1)
			{
				// Each dependent service gets its own child task with the same failure settings;
				// base.DoRun runs them first.
				query = new ObjectQuery("ASSOCIATORS OF {Win32_Service.Name='" + EscapeWql(_serviceName) + "'} WHERE AssocClass=Win32_DependentService Role=Dependent");
				searcher = new ManagementObjectSearcher(scope, query);
				foreach (var mo in searcher.Get())
				{
					var name = (string)mo["name"];
					AppendTask(new WMIStartServiceTask(name, _hostInfo, _failIfNotExist, _failOnError));
				}

				while (Paused && !Terminate)
				{
					Thread.Sleep(100);
				}

				if (Terminate)
				{
					return;
				}

				base.DoRun();

				query = new ObjectQuery("SELECT * FROM Win32_Service WHERE Name = '" + EscapeWql(_serviceName) + "'");
				searcher = new ManagementObjectSearcher(scope, query);
				// With 2 tries, a start or resume can be attempted 3 times before an error is
				// raised or stored as a warning.
				var numTries = NUMBER_OF_TRIES;
				// No overall time limit: pending states are polled every 2 seconds until the
				// service reaches another state or the task is terminated.
				while (true)
				{
					foreach (ManagementObject service in searcher.Get())
					{
						while (Paused && !Terminate)
						{
							Thread.Sleep(100);
						}

						if (Terminate)
						{
							return;
						}

						if (string.Equals((string)service["Name"], _serviceName, StringComparison.OrdinalIgnoreCase))
						{
							switch ((string)service["State"])
							{
								case "Stopped":
									var stopErrors = Convert.ToInt32(service.InvokeMethod("StartService", new object[] { }));
									if (stopErrors == 0)
									{
										_serviceWasStarted = true;
										return;
									}
									if (numTries <= 0)
									{
										Exception e = new SoftwareManagerWMIServiceException(stopErrors);
										if (_failOnError)
										{
											throw e;
										}
										else
										{
											LastWarning = e;
											return;
										}
									}
									numTries--;
									break;
								case "Paused":
									var pauseErrors = Convert.ToInt32(service.InvokeMethod("ResumeService", new object[] { }));
									if (pauseErrors == 0)
									{
										_serviceWasStarted = true;
										return;
									}
									if (numTries <= 0)
									{
										Exception e = new SoftwareManagerWMIServiceException(pauseErrors);
										if (_failOnError)
										{
											throw e;
										}
										else
										{
											LastWarning = e;
											return;
										}
									}
									numTries--;
									break;
								case "Start Pending":
								case "Stop Pending":
								case "Pause Pending":
								case "Continue Pending":
									// Other cases: just wait a whiole and try again...
									break;
								default:
									// running or something - whatever is fine...
									return;
							}
							Thread.Sleep(2000);
						}
					}
				}
			}
			else
			{
				// Error code 200 stands for a service that is missing or matched more than once.
				Exception e = new SoftwareManagerWMIServiceException(200);
				if (_failIfNotExist)
				{
					throw e;
				}
				else
				{
					_result = TaskResult.Warning;
					LastWarning = e;
				}
			}
		}

		private static string EscapeWql(string value)
		{
			// Backslashes are escaped first so the backslashes added for quotes are not doubled.
			return value == null ? null : value.Replace("\\", "\\\\").Replace("'", "\\'");
		}

		protected override void PostRun()
		{
		}

		protected override void PreRun()
		{
		}
	}
}
