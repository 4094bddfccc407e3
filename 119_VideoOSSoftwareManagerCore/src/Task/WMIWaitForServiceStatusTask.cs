using System;
using System.Management;
using System.Threading;
using VideoOS.SoftwareManager.Core.Host;
using VideoOS.SoftwareManager.Core.Utils;

namespace VideoOS.SoftwareManager.Core.Task
{
    /// <summary>
    /// Waits until the host's service is in the given state, such as "Stopped"; the state
    /// "Deleted" waits until the service no longer exists. The state is read every second until
    /// the task is stopped.
    /// </summary>
    public class WMIWaitForServiceStatusTask : Task
    {
        public const string Deleted = "Deleted";

        protected string _serviceName;
        protected HostInfo _hostInfo;
        protected string _status;

        public WMIWaitForServiceStatusTask(string serviceName, HostInfo hostInfo, string status)
        {
            if (Constants.AUDITLOG_ENABLED)
                Utils.Utils.TaskLog.WMIWaitForServiceStatusTaskCreated("TOKEN", _id.ToString(), this.GetType().ToString(), "", "", DateTime.Now, serviceName, hostInfo.ToString());
            _serviceName = serviceName;
            _hostInfo = hostInfo;
            _status = status;
        }

        protected override void DoRun()
        {
            var scope = WMIUtils.GetScope(_hostInfo);
            var query = new ObjectQuery("SELECT State FROM Win32_Service WHERE Name = '" + _serviceName.Replace("\\", "\\\\").Replace("'", "\\'") + "'");
            while (!Terminate)
            {
                string state = Deleted;
                foreach (ManagementObject service in new ManagementObjectSearcher(scope, query).Get())
                {
                    state = (string)service["State"];
                }
                if (state == _status)
                {
                    return;
                }
                Thread.Sleep(1000);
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
