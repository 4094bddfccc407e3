using System;
using System.Collections.Generic;
using System.Management;
using System.Threading;
using VideoOS.SoftwareManager.Core.Host;
using VideoOS.SoftwareManager.Core.Utils;

namespace VideoOS.SoftwareManager.Core.Task
{
	/// <summary>
	/// This task runs a specified process in the context of the currently used identity.  Unless the task will
	/// be aborted the watcher thread monitors watched processes until a process is terminated that matches
	/// a name in the WatchedProcesses list.
	/// </summary>
	public class WMIProcessTask : Task
	{
		protected HostInfo _hostInfo;
		protected string _commandLine;
		protected List<WMIProcessData> _stoppedProcesses = new List<WMIProcessData>();
		protected volatile uint _processID;
		protected volatile bool _processEnded;
		protected volatile int _exitStatus;
		protected volatile bool _exitStatusValid;
		protected int _watcherTimeout = -1;
		/// <summary>
		/// The field initializer's list is always replaced in the constructor, so by default
		/// nothing is watched.
		/// </summary>
		protected List<string> _watchedProcesses = new List<string>(new string[] {"Run.exe"});
		private ManualResetEvent _watcherThreadStartedEvent;
		protected WMIProcessData _mainProcess;
		protected object _processLock = new object();

		/// <summary>
		/// These params and behavioral information is all that is needed in WMIProcessTask.
		/// The other tasks subclassed from WMIProcessTask do not allow access to these parameters
		/// from the task interface.
		/// </summary>
		/// <param name="hostInfo"></param>
		/// <param name="commandLine"></param>
		public WMIProcessTask(HostInfo hostInfo, string commandLine)
		{
			if (Constants.AUDITLOG_ENABLED)
				Utils.Utils.TaskLog.WMIProcessTaskCreated("TOKEN", _id.ToString(), this.GetType().ToString(), "", "", DateTime.Now, hostInfo.ToString(), commandLine);
			_watcherThreadStartedEvent = new ManualResetEvent(false);
			_hostInfo = hostInfo;
			_commandLine = commandLine;
			// Empty means DoRun waits only for the main process; the overload below replaces this
			// list afterwards.
			_watchedProcesses = new List<string>();
			// by default don't watch any processes
		}

		/// <summary>
		/// Use this version when WatchedProcesses are appliacable
		/// </summary>
		/// <param name="hostInfo"></param>
		/// <param name="commandLine"></param>
		/// <param name="watchedProcesses"></param>
		public WMIProcessTask(HostInfo hostInfo, String commandLine, String[] watchedProcesses)
			: this(hostInfo, commandLine)
		{
			_watchedProcesses = new List<string>(watchedProcesses);
		}

		/// <summary>
		/// Will return the HostInfo passed in the constructor
		/// </summary>
		public HostInfo HostInfo
		{
			get
			{
				return _hostInfo;
			}
		}

		/// <summary>
		/// Returns the command line passed in the constructor.
		/// </summary>
		public string CommandLine
		{
			get
			{
				return _commandLine;
			}
		}

		/// <summary>
		/// Gets the exit status of the process run by this task. Only valid if ExitStatusValid is true.
		/// </summary>
		public int ExitStatus
		{
			get
			{
				return _exitStatus;
			}
		}

		/// <summary>
		/// Whether the ExitStatus property is valid or not
		/// </summary>
		public bool ExitStatusValid
		{
			get
			{
				return _exitStatusValid;
			}
		}

		/// <summary>
		/// The amount of time the watcher thread runs after the process terminates.
		/// It is just used to catch crashes. If set to -1 then the default timeout is used.
		/// The value specified is in milliseconds.
		/// </summary>
		public int WatcherTimeout
		{
			get
			{
				return _watcherTimeout;
			}
			set
			{
				_watcherTimeout = value;
			}
		}

		/// <summary>
		/// Implements the DoRun body of the WMIProcessTask.
		/// </summary>
		protected override void DoRun()
		{
			var connectionOptions = WMIUtils.GetConnectionOptions(_hostInfo);
			var scope = new ManagementScope("\\\\" + _hostInfo.HostName + "\\root\\cimv2", connectionOptions);
			var classInstance = new ManagementClass(scope, new ManagementPath("Win32_Process"), new ObjectGetOptions());
			var inParams = classInstance.GetMethodParameters("Create");

			inParams["CommandLine"] = _commandLine;

			// start the watcher thread
			var watcherThread = new Thread(ProcessTerminationWatcher);
			watcherThread.Start();
			// Waits until the stop-trace subscription exists before creating the process, so a
			// process that ends at once still raises an event. The watcher also sets this event on
			// failure, so this wait cannot hang.
			_watcherThreadStartedEvent.WaitOne();

			try
			{
				var outParams = classInstance.InvokeMethod("Create", inParams, null);
				var returnValue = (uint)outParams["ReturnValue"];
				if (returnValue == 0)
				{
					// Until this is set the watcher parks stop events in _stoppedProcesses,
					// because it cannot yet tell which event is ours.
					_processID = (uint)outParams["ProcessId"];

					// the watcher thread might have seen the process stop notification 
					// before we got the processID of the created process
					lock (_processLock)
					{
						// verify list of stopped processes to find our own process
						while (_stoppedProcesses.Count > 0)
						{
							var stoppedProcess = _stoppedProcesses[0];
							foreach (var watchedProcess in _watchedProcesses)
							{
								// Names are lowercased before comparison, so watched names only
								// match if they are given in lowercase.
								if (stoppedProcess.Name.ToLower().Equals(watchedProcess))
								{
									// Removing inside foreach is only valid because the loop
									// breaks immediately after.
									_watchedProcesses.Remove(watchedProcess);
									Utils.Utils.TaskLog.ProcessWatchedProcessEnded("TOKEN", _id.ToString(), this.GetType().ToString(), "", "", DateTime.Now, watchedProcess);
									break;
								}
							}
							if (stoppedProcess.ProcessID.Equals(_processID))
							{
								Interlocked.Exchange(ref _mainProcess, stoppedProcess);
							}
							// check if own process stopped and if all watched processes have been verified to be stopped
							if (_mainProcess != null && _watchedProcesses.Count == 0)
							{
								HandleProcessStopped();
							}
							_stoppedProcesses.RemoveAt(0);
						}
					}
					var aborted = false;
					while (!_processEnded && !aborted)
					{
						// Polling fallback: every second the full process list is read in case the
						// event watcher missed events or died.
						Thread.Sleep(1000);

						// In case the watcher thread died not signalling _processEnded
						// I.e. forget the REALLY cool detection mechanism and do it the obvious way (the default way):
						var query = new ObjectQuery("SELECT * FROM Win32_Process");
						var searcher = new ManagementObjectSearcher(scope, query);
						var queryCollection = searcher.Get();

						//Iterate through all processes and determine, if watched processes are still running.
						bool watchedProcessFound = false;
						foreach (ManagementObject mo in queryCollection)
						{
							string name = (string)mo["Name"];
							lock (_processLock)
							{
								foreach (var watchedProcess in _watchedProcesses)
								{
									if (name.ToLower().Equals(watchedProcess))
									{
										watchedProcessFound = true;
										break;
									}
								}
							}
							if (watchedProcessFound) break;
						}

						//Iterate through all processes and determine, if own process is still running.
						bool setProcessEnded = true;
						foreach (ManagementObject mo in queryCollection)
						{
							if (((uint)mo["ProcessId"]).Equals(_processID))
							{
								setProcessEnded = false;
								break;
							}
						}

						// Watcher thread died!
						if (setProcessEnded && !watchedProcessFound)
						{
							aborted = true;
						}
						else if (Terminate)
						{
							// this is the constructors way to end the task without a failure / Not good BUT!!! Watchers will generate no events if problemms on target host....
							aborted = false;
							// On Terminate the loop ends without a failure; the exit status stays
							// whatever was last set, 0 if no stop was handled.
							break;
						}
					}

					if (aborted)
					{
						// in a last "final" attempt to get the correct exit code
						// from the process wait a short time as we can't be sure
						// what our watcher thread has done by now
						if (_watcherTimeout == -1)
						{
							_watcherTimeout = Constants.DEFAULT_PROCESS_WATCHER_TIMEOUT;
						}
						// Grace period in 100 ms steps for the watcher to deliver the exit code;
						// for example 5000 ms gives at most 50 checks.
						for (var i = 0; i < _watcherTimeout; i += 100)
						{
							Thread.Sleep(100);
							if (_processEnded)
								break;
						}
					}
				}
				else
				{
					throw new SoftwareManagerWMIProcessException(Convert.ToInt32(returnValue));
				}
			}
			finally
			{
				// Set before Join so the watcher loop ends; its WaitForNextEvent has a 5-second
				// timeout, so Join returns within about that time.
				_processEnded = true;
				watcherThread.Join();
			}

			// check for proper exit code after process has terminated
			if ((_exitStatus != 0) && (_exitStatus != 3010) && (_exitStatus != 3011))
			{
				// Here we do NOT distinguish between 3010 and 3011 -> both mentioned to onyl be warnings by MSI-SDK - therefore handle here by having both 
				throw new SoftwareManagerException("Non zero exit code returned: " + Convert.ToString(_exitStatus));
			}
		}

		/// <summary>
		/// Called when own process and watched processes have stopped and sets exit status accordingly.
		/// </summary>
		private void HandleProcessStopped()
		{
			_exitStatus = 0;
			var processData = _mainProcess;
			// WMI reports the exit status as uint. Values above Int32.MaxValue are mapped to the
			// same bit pattern as a signed int, for example 0xFFFFFFFF becomes -1 and 0x80000000
			// becomes Int32.MinValue.
			if (processData.ExitStatus > Int32.MaxValue)
			{
				//convert unsigned to signed
				_exitStatus = -Convert.ToInt32(UInt32.MaxValue - processData.ExitStatus) - 1;
			}
			else
			{
				_exitStatus = Convert.ToInt32(processData.ExitStatus);
			}
			if (!processData.ExitStatusValid)
			{
				Utils.Utils.TaskLog.ProcessExitCodeMissing("TOKEN", _id.ToString(), this.GetType().ToString(), "", "", DateTime.Now, _commandLine, _hostInfo.HostName);
			}
			_exitStatusValid = processData.ExitStatusValid;

			// signal to end the watcher thread
			_processEnded = true;
		}

		/// <summary>
		/// Watches watched processes until they all stopped. Handles lifetime of watcher thread.
		/// </summary>
		private void ProcessTerminationWatcher()
		{
			var connectionOptions = WMIUtils.GetConnectionOptions(_hostInfo);
			try
			{
				var scope = new ManagementScope("\\\\" + _hostInfo.HostName + "\\root\\cimv2", connectionOptions);
				var query = new WqlEventQuery("SELECT * FROM Win32_ProcessStopTrace");
				var options = new EventWatcherOptions();
				// The 5-second timeout makes WaitForNextEvent throw periodically, so the loop can
				// re-check _processEnded; those timeouts are swallowed below.
				options.Timeout = new TimeSpan(0, 0, 5);
				var watcher = new ManagementEventWatcher(scope, query, options);

				try
				{
					// signal that our watcher has been started
					_watcherThreadStartedEvent.Set();
					while (!_processEnded)
					{
						try
						{
							var stopEvent = watcher.WaitForNextEvent();
							uint processExitStatus = 0;
							var exitSet = false;
							try
							{
								// Reading ExitStatus can throw; the event is still recorded, but
								// flagged as having no valid exit status.
								processExitStatus = (uint)stopEvent["ExitStatus"];
								exitSet = true;
							}
							catch (ManagementException)
							{
							}

							var processData = new WMIProcessData((string)stopEvent["ProcessName"], (uint)stopEvent["ProcessID"], processExitStatus, exitSet);
							// if watchedProcesses have been terminated but ProcessID has not been assigned put in queue for later assignment in Dorun()
							if (_processID == 0)
							{
								lock (_processLock)
								{
									_stoppedProcesses.Add(processData);
								}
							}
							else
							{
								// we need to check, if one of our watched processes has been changed.
								foreach (var watchedProcess in _watchedProcesses)
								{
									if (processData.Name.ToLower().Equals(watchedProcess))
									{
										lock (_processLock)
										{
											_watchedProcesses.Remove(watchedProcess);
										}
										Utils.Utils.TaskLog.ProcessWatchedProcessEnded("TOKEN", _id.ToString(), this.GetType().ToString(), "", "", DateTime.Now, watchedProcess);
										break;
									}
								}
								if (processData.ProcessID.Equals(_processID))
								{
									_mainProcess = processData;
								}
								int numOfRemainingWatchedProcesses;
								lock (_processLock)
								{
									numOfRemainingWatchedProcesses = _watchedProcesses.Count;
								}
								// check if own process stopped and if all watched processes have been verified to be stopped
								if (_mainProcess != null && numOfRemainingWatchedProcesses == 0)
								{
									HandleProcessStopped();
								}
							}
						}
						catch (ManagementException)
						{
						}
					}
				}
				finally
				{
					watcher.Stop();
					watcher.Dispose();
				}
			}
			catch (Exception)
			{
				// make sure our watcher thread was started..
				_watcherThreadStartedEvent.Set();
			}
		}

		/// <summary>
		/// Protected virtual method to make sure everything related to ending  one task  is done after this task has been run.
		/// This M does nothing
		/// </summary>
		protected override void PostRun()
		{
		}

		/// <summary>
		/// Protected virtual method to make sure that everything needed before running this task is done.
		/// This M does nothing
		/// </summary>
		protected override void PreRun()
		{
		}
	}
}
