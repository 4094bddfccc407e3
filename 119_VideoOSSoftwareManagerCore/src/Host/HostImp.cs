using VideoOS.SoftwareManager.Core.Task;

namespace VideoOS.SoftwareManager.Core.Host
{
    /// <summary>
    /// Implementation side of the host bridge: each method builds a task for the given host, for
    /// example over WMI.
    /// </summary>
    public abstract class HostImp
    {
        #region Public methods

        /// <summary>
        /// Gets the delete local package task.
        /// </summary>
        /// <param name="package">The package.</param>
        /// <param name="host">The host.</param>
        public abstract DeletePackageTask GetDeleteLocalPackage(Package.Package package, Host host);

        /// <summary>
        /// Gets the package installer task.
        /// </summary>
        /// <param name="package">The package.</param>
        /// <param name="host">The host.</param>
        public abstract PackageInstallerTask GetPackageInstaller(Package.Package package, Host host);

        /// <summary>
        /// Gets the package unistaller task.
        /// </summary>
        /// <param name="package">The package.</param>
        /// <param name="host">The host.</param>
        public abstract PackageUnInstallerTask GetPackageUnInstaller(Package.Package package, Host host);

        /// <summary>
        /// Gets the local packages task.
        /// </summary>
        /// <param name="host">The host.</param>
        public abstract GetPackagesTask GetLocalPackages(Host host);

        /// <summary>
        /// Gets the installed packages task.
        /// </summary>
        /// <param name="host">The host.</param>
        public abstract GetInstalledPackagesTask GetInstalledPackages(Host host);

        /// <summary>
        /// Gets the rebooter task.
        /// </summary>
        /// <param name="host">The host.</param>
        public abstract RebooterTask GetRebooter(Host host);

        /// <summary>
        /// Gets the host info task.
        /// </summary>
        /// <param name="host">The host.</param>
        public abstract GetHostInfoTask GetHostInfo(Host host);

        /// <summary>
        /// Gets the OS version task.
        /// </summary>
        /// <param name="host">The host.</param>
        public abstract GetOSVersionTask GetOSVersion(Host host);

        /// <summary>
        /// Gets the ping task.
        /// </summary>
        /// <param name="host">The host.</param>
        public abstract PingTask GetPing(Host host);

        /// <summary>
        /// Gets the test task.
        /// </summary>
        /// <param name="host">The host.</param>
        public abstract HostTestTask GetTest(Host host);
        #endregion
    }
}
