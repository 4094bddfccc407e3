using VideoOS.SoftwareManager.Core.Host;

namespace VideoOS.SoftwareManager.Core.Task
{
    /// <summary>
    /// Reads the version of the host's operating system.
    /// </summary>
    public abstract class GetOSVersionTask : Task
    {
        protected HostInfo _hostInfo;

        protected GetOSVersionTask(HostInfo hostInfo)
        {
            _hostInfo = hostInfo;
        }
    }
}
