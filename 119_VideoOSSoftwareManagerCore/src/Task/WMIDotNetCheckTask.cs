/*
 * Checks that the host's .NET Framework 4 Full Release registry value reaches the minimum for the
 * required version, reading the remote registry through WMIUtils. The constructor only stores the
 * host and the version. DoRun maps the version to a minimum, reads the value and throws
 * SoftwareManagerException when the value is absent or lower, so a passing check simply returns.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using VideoOS.SoftwareManager.Core.Host;
using VideoOS.SoftwareManager.Core.Utils;

namespace VideoOS.SoftwareManager.Core.Task
{
    /// <summary>
    /// Fails unless the host has the required .NET Framework, read from its registry through WMI.
    /// .NET Framework 4.5 and later are told apart by the Release value of the v4 Full key.
    /// </summary>
    public class WMIDotNetCheckTask : Task
    {
        private const string NetFramework4FullKey = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full";

        protected HostInfo _hostInfo;
        protected DotNetVersions _requiredVersion;

        public WMIDotNetCheckTask(HostInfo hostInfo, DotNetVersions requiredVersion)
        {
            if (Constants.AUDITLOG_ENABLED)
                Utils.Utils.TaskLog.WMIDotNetCheckTaskCreated("TOKEN", _id.ToString(), this.GetType().ToString(), "", "", DateTime.Now, hostInfo.ToString());
            _hostInfo = hostInfo;
            _requiredVersion = requiredVersion;
        }

        protected override void DoRun()
        {
            uint minimumRelease;
            // Only version45 and version451 have a minimum; any other value throws
            // NotSupportedException before the host is contacted.
            switch (_requiredVersion)
            {
                case DotNetVersions.version45:
                    minimumRelease = 378389;
                    break;
                case DotNetVersions.version451:
                    minimumRelease = 378675;
                    break;
                default:
                    throw new NotSupportedException(_requiredVersion.ToString());
            }

            uint? release = WMIUtils.GetLocalMachineDWORD(WMIUtils.GetRegistry(_hostInfo), NetFramework4FullKey, "Release");
            // A missing value counts as not installed. For example, with version451 required, a
            // Release of 378389 fails while 378675 or more passes.
            if (release == null || release.Value < minimumRelease)
            {
                // The message names the version by the Description attribute of its enum field,
                // looked up by the enum's name.
                var description = (DescriptionAttribute)typeof(DotNetVersions).GetField(_requiredVersion.ToString()).GetCustomAttribute(typeof(DescriptionAttribute));
                throw new SoftwareManagerException(string.Format("{0} is not installed on {1}", description.Description, _hostInfo.HostName));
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
