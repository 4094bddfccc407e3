using VideoOS.SoftwareManager.Core.Host;

namespace VideoOS.SoftwareManager.Core.Task
{
    /// <summary>
    /// Checks that the host can be managed: it can be reached with the given credentials and its
    /// local repository can be written.
    /// </summary>
    public abstract class HostTestTask : Task
    {
        protected HostInfo _hostInfo;
        protected string _localRepository;

        protected HostTestTask(HostInfo hostInfo, string localRepository)
        {
            _hostInfo = hostInfo;
            _localRepository = localRepository;
        }
    }
}
