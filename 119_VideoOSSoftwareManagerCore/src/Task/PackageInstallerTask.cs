using System.Collections.Generic;
using VideoOS.SoftwareManager.Core.Host;

namespace VideoOS.SoftwareManager.Core.Task
{
    /// <summary>
    /// Installs a package on a host: the pre-actions, the installer, then the post-actions.
    /// </summary>
    public abstract class PackageInstallerTask : TaskSuite
    {
        protected Package.Package _package;
        protected HostInfo _hostInfo;
        protected List<Task> _preActions;
        protected List<Task> _postActions;

        protected PackageInstallerTask(Package.Package package, HostInfo hostInfo, List<Task> preActions, List<Task> postActions)
        {
            _package = package;
            _hostInfo = hostInfo;
            _preActions = preActions;
            _postActions = postActions;
        }

        /// <summary>
        /// The folder on the host where the installer writes its log.
        /// </summary>
        public string RemoteLogDirectoryFullName { get; protected set; }

        /// <summary>
        /// The local folder where the installer's log is copied back to.
        /// </summary>
        public string LocalLogDirectoryFullName { get; protected set; }

        /// <summary>
        /// The file name of the installer's log.
        /// </summary>
        public abstract string LogFileName { get; }
    }
}
