using System;
using System.Management;
using System.Threading;
using VideoOS.SoftwareManager.Core.Host;
using VideoOS.SoftwareManager.Core.Utils;

namespace VideoOS.SoftwareManager.Core.Task
{
	/// <summary>
	/// Reboots a remote host using WMI. The WMI method Win32Shutdown with flags EWX_FORCE and EWX_REBOOT specified is invoked on the remote host:
	/// - EWX_FORCE:		Forces processes to terminate. When this flag is set, the system does not send the 
	///						WM_QUERYENDSESSION and WM_ENDSESSION messages. This can cause the applications to 
	///						lose data. Therefore, you should only use this flag in an emergency. 
	/// - EWX_REBOOT:		Shuts down the system and then restarts the system. 
	/// 
	/// </summary>
	public class WMIRebooterTask : RebooterTask
	{
		protected ConnectionOptions _connectionOptions;
		protected DateTime _initialHostTime;

		public WMIRebooterTask(HostInfo hostInfo)
			: base(hostInfo)
		{
			if (Constants.AUDITLOG_ENABLED)
				Utils.Utils.TaskLog.WMIRebooterTaskCreated("TOKEN", _id.ToString(), this.GetType().ToString(), "", "", DateTime.Now, hostInfo.ToString());
		}

		protected override void DoRun()
		{
			// But only if it's not the local host we are running on!
			if (!NetUtils.IsLocalIPAddress(_hostInfo.HostName))
			{
				_connectionOptions = WMIUtils.GetConnectionOptions(_hostInfo);
				// Captured before the shutdown so WaitForReboot can detect a newer boot time.
				_initialHostTime = GetHostRebootTime();
				var scope = new ManagementScope(@"\\" + _hostInfo.HostName + "\\root\\cimv2", _connectionOptions);
				var query = new ObjectQuery("SELECT * FROM Win32_OperatingSystem");

				var searcher = new ManagementObjectSearcher(scope, query);
				foreach (ManagementObject mo in searcher.Get())
				{
					// EWX_FORCE | EWX_REBOOT = 6
					var inParams = mo.GetMethodParameters("Win32Shutdown");
					// Flags 6 is EWX_FORCE (4) combined with EWX_REBOOT (2).
					inParams["Flags"] = "6";
					inParams["Reserved"] = "0";
					var invokeResult = mo.InvokeMethod("Win32Shutdown", inParams, null)["returnValue"].ToString();
					var WMIResultId = -1;
					if (invokeResult != null)
					{
						WMIResultId = int.Parse(invokeResult);
					}
					if (WMIResultId != 0)
						throw new Exception(string.Format("WMI Win32Shutdown returned error code {0}", WMIResultId));
				}
				WaitForReboot();
			}
			else
			{
				_result = TaskResult.Warning;
				LastWarning = new SoftwareManagerCannotRebootLocalhostException();
			}
		}

		protected DateTime GetHostLocalDateTime()
		{
			var localDateTime = DateTime.MaxValue;
			var scope = new ManagementScope(@"\\" + _hostInfo.HostName + "\\root\\cimv2", _connectionOptions);
			var query = new ObjectQuery("SELECT LocalDateTime FROM Win32_OperatingSystem");
			var searcher = new ManagementObjectSearcher(scope, query);

			foreach (ManagementObject mo in searcher.Get())
			{
				localDateTime = WMIUtils.ParseCIMDateTime((string)mo["LocalDateTime"]);
			}
			// MaxValue doubles as "no row returned".
			if (localDateTime == DateTime.MaxValue)
				throw new Exception("Could not get remote host's local time");
			return localDateTime;
		}

		protected DateTime GetHostRebootTime()
		{
			var lastBootUpTime = DateTime.MaxValue;

			var wqlCmd = string.Format("SELECT LastBootUpTime FROM Win32_OperatingSystem");
			var mscope = string.Format(@"\\{0}\root\cimv2", _hostInfo.HostName);

			var scope = new ManagementScope(mscope, _connectionOptions);
			var query = new ObjectQuery(wqlCmd);
			var searcher = new ManagementObjectSearcher(scope, query);

			foreach (ManagementObject mo in searcher.Get())
			{
				lastBootUpTime = WMIUtils.ParseCIMDateTime((string)mo["LastBootUpTime"]);
			}
			// Returns DateTime.MaxValue when no row is returned; the reboot wait then cannot
			// complete until Terminate is set.
			return lastBootUpTime;
		}

		/// <summary>
		/// Protected method to make sure everything related to ending  one task  is done after this task has been run.
		/// </summary>
		protected override void PostRun()
		{
		}

		/// <summary>
		/// Protected method to make sure that everything needed before running this task is done.
		/// </summary>
		protected override void PreRun()
		{
		}

		protected void WaitForReboot()
		{
			var newHostTime = DateTime.MinValue;
			var wqlCmd = string.Format("SELECT TimeGenerated FROM Win32_NTLogEvent WHERE EventCode = \"{0}\"", 6005);
			var mscope = string.Format(@"\\{0}\root\cimv2", _hostInfo.HostName);
			// Loops until the host reports a boot time later than the one taken before shutdown,
			// or the task is terminated. Query errors while the host is down are retried each
			// second.
			while (newHostTime.CompareTo(_initialHostTime) <= 0 && !Terminate)
			{
				try
				{
					var scope = new ManagementScope(mscope, _connectionOptions);
					var query = new ObjectQuery(wqlCmd);
					var searcher = new ManagementObjectSearcher(scope, query);
					foreach (ManagementObject mo in searcher.Get())
					{
						// The event log rows only gate the check; the boot time itself comes from
						// Win32_OperatingSystem.
						var lastBoot = GetHostRebootTime();
						if (lastBoot.CompareTo(newHostTime) > 0)
						{
							newHostTime = lastBoot;
							break;
						}
					}
				}
				catch (Exception)
				{
					// Couldn't access the information right now, try again...
				}
				if (Terminate) break;
				Thread.Sleep(1000);
			}
		}
	}
}
