/*
 * A base for tasks that delete a package from a host's repository, holding the package, the
 * repository location and the host for derived tasks to use.
 */
using VideoOS.SoftwareManager.Core.Host;

namespace VideoOS.SoftwareManager.Core.Task
{
    /// <summary>
    /// Deletes a package from a host's repository.
    /// </summary>
    public abstract class DeletePackageTask : TaskSuite
    {
        protected Package.Package _package;
        protected string _repositoryLocation;
        protected HostInfo _hostInfo;

        protected DeletePackageTask(Package.Package package, string repositoryLocation, HostInfo hostInfo)
        {
            _package = package;
            _repositoryLocation = repositoryLocation;
            _hostInfo = hostInfo;
        }
    }
}
