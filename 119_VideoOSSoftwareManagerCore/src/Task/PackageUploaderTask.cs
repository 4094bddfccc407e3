/*
 * A base for tasks that copy a package between hosts, holding the package, the host it is taken
 * from and the host it goes to, for derived tasks.
 */
using VideoOS.SoftwareManager.Core.Host;

namespace VideoOS.SoftwareManager.Core.Task
{
    /// <summary>
    /// Copies a package from one host's repository to another's.
    /// </summary>
    public abstract class PackageUploaderTask : TaskSuite
    {
        protected Package.Package _package;
        protected HostInfo _sourceHostInfo;
        protected HostInfo _destHostInfo;

        protected PackageUploaderTask(Package.Package package, HostInfo sourceHostInfo, HostInfo destHostInfo)
        {
            _package = package;
            _sourceHostInfo = sourceHostInfo;
            _destHostInfo = destHostInfo;
        }
    }
}
