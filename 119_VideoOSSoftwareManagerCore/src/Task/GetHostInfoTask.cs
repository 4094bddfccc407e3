using VideoOS.SoftwareManager.Core.Host;

namespace VideoOS.SoftwareManager.Core.Task
{
    /// <summary>
    /// Reads the host's hardware and system information.
    /// </summary>
    public abstract class GetHostInfoTask : Task
    {
        protected HostInfo _hostInfo;

        protected GetHostInfoTask(HostInfo hostInfo)
        {
            _hostInfo = hostInfo;
        }
    }
}
