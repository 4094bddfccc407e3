/*
 * Queries Win32_OperatingSystem on the host through the WMI scope WMIUtils builds for it, and
 * stores in Architecture whether the system is 64 or 32 bit; callers read it after the task has
 * run.
 */
using System;
using System.Management;
using VideoOS.SoftwareManager.Core.Host;
using VideoOS.SoftwareManager.Core.Utils;

namespace VideoOS.SoftwareManager.Core.Task
{
    /// <summary>
    /// Reads whether the host's operating system is 32 or 64 bit
    /// (Win32_OperatingSystem.OSArchitecture, such as "64-bit").
    /// </summary>
    public class WMIGetHostInfoTask : GetHostInfoTask
    {
        public WMIGetHostInfoTask(HostInfo hostInfo)
            : base(hostInfo)
        {
            if (Constants.AUDITLOG_ENABLED)
                Utils.Utils.TaskLog.WMIGetHostInfoTaskCreated("TOKEN", _id.ToString(), this.GetType().ToString(), "", "", DateTime.Now, hostInfo.ToString());
        }

        public ArchictureBits Architecture { get; private set; }

        protected override void DoRun()
        {
            var searcher = new ManagementObjectSearcher(WMIUtils.GetScope(_hostInfo), new ObjectQuery("SELECT OSArchitecture FROM Win32_OperatingSystem"));
            foreach (ManagementObject mo in searcher.Get())
            {
                // Only a leading "64" is tested, so any other text counts as 32 bit. With several
                // results the last one wins, and with none Architecture keeps its default.
                Architecture = ((string)mo["OSArchitecture"]).StartsWith("64") ? ArchictureBits.bit64 : ArchictureBits.bit32;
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
