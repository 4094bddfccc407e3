using System;
using VideoOS.SoftwareManager.Core.Task;

namespace VideoOS.SoftwareManager.Core.Host
{
    /// <summary>
    /// Abstraction side of a bridge: each Get method passes itself to its HostImp, which decides
    /// how the task runs.
    /// </summary>
    public abstract class Host
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Host"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="imp">The host Imp.</param>
        /// <param name="hostInfo">The host info.</param>
        /// <param name="localRepository">The local repository.</param>
        public Host(Guid id, HostImp imp, HostInfo hostInfo, string localRepository)
        {
            // The values are stored as given and never changed after construction.
            _id = id;
            _imp = imp;
            _hostInfo = hostInfo;
            _localRepository = localRepository;

        }
        #endregion

        #region Protected properties

        /// <summary>
        /// Info carries both the host name and the credentials used by every task built for this
        /// host.
        /// </summary>
        protected HostInfo _hostInfo;
        protected Guid _id;
        protected HostImp _imp;
        protected string _localRepository;
        #endregion
        #region Public properties

        /// <summary>
        /// Gets the ID.
        /// </summary>
        /// <value>The ID.</value>
        public virtual Guid ID
        {
            get { return _id; }
        }

        /// <summary>
        /// Gets the information.
        /// </summary>
        /// <value>The information.</value>
        public virtual HostInfo Info
        {
            get { return _hostInfo; }
        }

        /// <summary>
        /// Gets the local repository.
        /// </summary>
        /// <value>The local repository.</value>
        public virtual string LocalRepository
        {
            get { return _localRepository; }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Returns the delete local package task.
        /// </summary>
        /// <param name="package">The package.</param>
        public virtual DeletePackageTask GetDeleteLocalPackage(VideoOS.SoftwareManager.Core.Package.Package package)
        {
            // Every task factory delegates to the implementation and passes this host for its Info
            // and LocalRepository.
            return _imp.GetDeleteLocalPackage(package, this);
        }

        /// <summary>
        /// Returns the package installer task.
        /// </summary>
        /// <param name="package">The package.</param>
        public virtual PackageInstallerTask GetPackageInstaller(VideoOS.SoftwareManager.Core.Package.Package package)
        {
            return _imp.GetPackageInstaller(package, this);
        }

        /// <summary>
        /// Returns the package uninstaller task.
        /// </summary>
        /// <param name="package">The package.</param>
        public virtual PackageUnInstallerTask GetPackageUnInstaller(VideoOS.SoftwareManager.Core.Package.Package package)
        {
            return _imp.GetPackageUnInstaller(package, this);
        }

        /// <summary>
        /// Gets the local packages task.
        /// </summary>
        public virtual GetPackagesTask GetLocalPackages()
        {
            return _imp.GetLocalPackages(this);
        }

        /// <summary>
        /// Gets the installed packages task.
        /// </summary>
        public virtual GetInstalledPackagesTask GetInstalledPackages()
        {
            return _imp.GetInstalledPackages(this);
        }

        /// <summary>
        /// Gets the rebooter task.
        /// </summary>
        public virtual RebooterTask GetRebooter()
        {
            return _imp.GetRebooter(this);
        }

        /// <summary>
        /// Gets the host info task.
        /// </summary>
        public virtual GetHostInfoTask GetHostInfo()
        {
            return _imp.GetHostInfo(this);
        }

        /// <summary>
        /// Gets the OS version task.
        /// </summary>
        public virtual GetOSVersionTask GetOSVersion()
        {
            return _imp.GetOSVersion(this);
        }

        /// <summary>
        /// Gets the ping task.
        /// </summary>
        public virtual PingTask GetPing()
        {
            return _imp.GetPing(this);
        }

        /// <summary>
        /// Gets the test task.
        /// </summary>
        public virtual HostTestTask GetTest()
        {
            return _imp.GetTest(this);
        }
        #endregion
    }
}
