using System;
using System.IO;
using VideoOS.SoftwareManager.Core.Host;
using VideoOS.SoftwareManager.Core.Utils;

namespace VideoOS.SoftwareManager.Core.Task
{
    /// <summary>
    /// Checks that the host's WMI service accepts the credentials and that a file can be written
    /// to and deleted from the host's local repository.
    /// </summary>
    public class WMIHostTestTask : HostTestTask
    {
        public WMIHostTestTask(HostInfo hostInfo, string localRepository)
            : base(hostInfo, localRepository)
        {
            if (Constants.AUDITLOG_ENABLED)
                Utils.Utils.TaskLog.WMIHostTestTaskCreated("TOKEN", _id.ToString(), this.GetType().ToString(), "", "", DateTime.Now, hostInfo.ToString());
        }

        protected override void DoRun()
        {
            WMIUtils.GetScope(_hostInfo).Connect();

            string repository = Win32Utils.CreateRealFilePath(_hostInfo.HostName, _localRepository);
            if (!Directory.Exists(repository))
            {
                Win32Utils.CreateDirectory(repository);
            }
            string testFile = Path.Combine(repository, Guid.NewGuid() + ".tmp");
            File.WriteAllText(testFile, string.Empty);
            File.Delete(testFile);
        }

        protected override void PostRun()
        {
        }

        protected override void PreRun()
        {
        }
    }
}
