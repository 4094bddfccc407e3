using VideoOS.SoftwareManager.Core.Host;

namespace VideoOS.SoftwareManager.Core.Task
{
    /// <summary>
    /// Reboots a host and waits until it is back.
    /// </summary>
    public abstract class RebooterTask : Task
    {
        protected HostInfo _hostInfo;

        protected RebooterTask(HostInfo hostInfo)
        {
            _hostInfo = hostInfo;
        }
    }
}
