using VideoOS.SoftwareManager.Core.Host;

namespace VideoOS.SoftwareManager.Core.Task
{
    /// <summary>
    /// Lists the packages installed on a host.
    /// </summary>
    public abstract class GetInstalledPackagesTask : Task
    {
        protected HostInfo _hostInfo;

        protected GetInstalledPackagesTask(HostInfo hostInfo)
        {
            _hostInfo = hostInfo;
        }
    }
}
