/*
 * Queries Win32_OperatingSystem on the host through WMIUtils' scope and parses its Version text
 * into OSVersion, which is read after the task has run.
 */
using System;
using System.Management;
using VideoOS.SoftwareManager.Core.Host;
using VideoOS.SoftwareManager.Core.Utils;

namespace VideoOS.SoftwareManager.Core.Task
{
    /// <summary>
    /// Reads the version of the host's operating system (Win32_OperatingSystem.Version).
    /// </summary>
    public class WMIGetOSVersionTask : GetOSVersionTask
    {
        public WMIGetOSVersionTask(HostInfo hostInfo)
            : base(hostInfo)
        {
            if (Constants.AUDITLOG_ENABLED)
                Utils.Utils.TaskLog.WMIGetOSVersionTaskCreated("TOKEN", _id.ToString(), this.GetType().ToString(), "", "", DateTime.Now, hostInfo.ToString());
        }

        public Version OSVersion { get; private set; }

        protected override void DoRun()
        {
            var searcher = new ManagementObjectSearcher(WMIUtils.GetScope(_hostInfo), new ObjectQuery("SELECT Version FROM Win32_OperatingSystem"));
            foreach (ManagementObject mo in searcher.Get())
            {
                // A text such as "6.1.7601" gives Major 6, Minor 1 and Build 7601. Text that is
                // not a version makes the constructor throw, which fails the task. If several
                // results arrive, the last one wins.
                OSVersion = new Version((string)mo["Version"]);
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
