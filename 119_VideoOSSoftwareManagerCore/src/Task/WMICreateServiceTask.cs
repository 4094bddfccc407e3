/*
 * Creates a Windows service over WMI on the host this task was given: it finds any service of the
 * same name, stops it, waits for it to stop and deletes it, then calls Win32_Service.Create with
 * the stored name, executable and optional account. Any nonzero WMI return code becomes a
 * SoftwareManagerWMIServiceException carrying that code. The constructor only stores its arguments
 * (and logs when audit logging is on); all work happens in DoRun.
 */
using System;
using System.Management;
using System.Threading;
using VideoOS.SoftwareManager.Core.Host;
using VideoOS.SoftwareManager.Core.Utils;

namespace VideoOS.SoftwareManager.Core.Task
{
    /// <summary>
    /// Creates a service on the host (Win32_Service.Create) that runs the given executable,
    /// started on demand. It runs as the given account, or as LocalSystem when none is given. A
    /// service of that name that already exists is stopped and deleted first.
    /// </summary>
    public class WMICreateServiceTask : Task
    {
        /// <summary>
        /// Win32_Service ServiceType value for a service that runs in its own process.
        /// </summary>
        private const int OwnProcess = 16;
        /// <summary>
        /// Win32_Service ErrorControl value for normal error handling.
        /// </summary>
        private const int ErrorControlNormal = 1;

        protected string _serviceName;
        protected string _executable;
        protected HostInfo _hostInfo;
        protected Credentials _serviceAccount;

        public WMICreateServiceTask(string serviceName, string executable, HostInfo hostInfo, Credentials serviceAccount)
        {
            if (Constants.AUDITLOG_ENABLED)
                Utils.Utils.TaskLog.WMICreateServiceTaskCreated("TOKEN", _id.ToString(), this.GetType().ToString(), "", "", DateTime.Now, serviceName, hostInfo.ToString());
            _serviceName = serviceName;
            _executable = executable;
            _hostInfo = hostInfo;
            _serviceAccount = serviceAccount;
        }

        protected override void DoRun()
        {
            var scope = WMIUtils.GetScope(_hostInfo);
            // Backslashes are doubled before quotes are escaped, so the backslash added in front
            // of a quote is not doubled again; e.g. a'b becomes a\'b inside the WQL string.
            var query = new ObjectQuery("SELECT * FROM Win32_Service WHERE Name = '" + _serviceName.Replace("\\", "\\\\").Replace("'", "\\'") + "'");
            foreach (ManagementObject existing in new ManagementObjectSearcher(scope, query).Get())
            {
                existing.InvokeMethod("StopService", null);
                // Polls once a second for up to 30 seconds, refreshing the object with Get; delete
                // is tried after that whether or not the service reached Stopped.
                for (int i = 0; i < 30 && (string)existing["State"] != "Stopped"; i++)
                {
                    Thread.Sleep(1000);
                    existing.Get();
                }
                // Win32_Service Delete returns 0 on success; any other code stops the task before
                // a new service is created.
                int deleteResult = Convert.ToInt32(existing.InvokeMethod("Delete", null));
                if (deleteResult != 0)
                {
                    throw new SoftwareManagerWMIServiceException(deleteResult);
                }
            }

            var serviceClass = new ManagementClass(scope, new ManagementPath("Win32_Service"), null);
            var inParams = serviceClass.GetMethodParameters("Create");
            inParams["Name"] = _serviceName;
            inParams["DisplayName"] = _serviceName;
            inParams["PathName"] = _executable;
            inParams["ServiceType"] = OwnProcess;
            inParams["ErrorControl"] = ErrorControlNormal;
            inParams["StartMode"] = "Manual";
            inParams["DesktopInteract"] = false;
            // With no account, StartName and StartPassword stay unset, which Create takes as
            // LocalSystem.
            if (_serviceAccount != null)
            {
                inParams["StartName"] = _serviceAccount.AccountName;
                inParams["StartPassword"] = _serviceAccount.Password;
            }
            // Create returns its status in ReturnValue; 0 means created.
            int result = Convert.ToInt32(serviceClass.InvokeMethod("Create", inParams, null)["ReturnValue"]);
            if (result != 0)
            {
                throw new SoftwareManagerWMIServiceException(result);
            }
        }

        /// <summary>
        /// No steps after the run; DoRun does all the work.
        /// </summary>
        protected override void PostRun()
        {
        }

        /// <summary>
        /// No steps before the run either.
        /// </summary>
        protected override void PreRun()
        {
        }
    }
}
