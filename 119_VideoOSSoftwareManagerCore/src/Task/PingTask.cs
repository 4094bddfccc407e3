using VideoOS.SoftwareManager.Core.Host;

namespace VideoOS.SoftwareManager.Core.Task
{
    /// <summary>
    /// Checks that the host answers.
    /// </summary>
    public abstract class PingTask : Task
    {
        protected HostInfo _hostInfo;

        protected PingTask(HostInfo hostInfo)
        {
            _hostInfo = hostInfo;
        }
    }
}
