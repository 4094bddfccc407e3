/*
 * Runs Win32_PingStatus in this machine's own root\cimv2 namespace with the host name as the
 * address. It throws SoftwareManagerException when a reply carries no status or a nonzero one.
 */
using System;
using System.Management;
using VideoOS.SoftwareManager.Core.Host;
using VideoOS.SoftwareManager.Core.Utils;

namespace VideoOS.SoftwareManager.Core.Task
{
    /// <summary>
    /// Pings the host from this machine (Win32_PingStatus); fails when it does not answer.
    /// </summary>
    public class WMIPingTask : PingTask
    {
        public WMIPingTask(HostInfo hostInfo)
            : base(hostInfo)
        {
            if (Constants.AUDITLOG_ENABLED)
                Utils.Utils.TaskLog.WMIPingTaskCreated("TOKEN", _id.ToString(), this.GetType().ToString(), "", "", DateTime.Now, hostInfo.ToString());
        }

        protected override void DoRun()
        {
            // Single quotes are removed from the host name so that it cannot close the WQL string
            // literal around it.
            var query = new ObjectQuery("SELECT StatusCode FROM Win32_PingStatus WHERE Address = '" + _hostInfo.HostName.Replace("'", "") + "'");
            var searcher = new ManagementObjectSearcher(new ManagementScope(@"root\cimv2"), query);
            foreach (ManagementObject mo in searcher.Get())
            {
                object statusCode = mo["StatusCode"];
                // StatusCode arrives boxed as a uint. Zero is the only status that passes, and a
                // null status is reported as "none".
                if (statusCode == null || (uint)statusCode != 0)
                {
                    throw new SoftwareManagerException(string.Format("{0} does not answer (status {1})", _hostInfo.HostName, statusCode ?? "none"));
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
