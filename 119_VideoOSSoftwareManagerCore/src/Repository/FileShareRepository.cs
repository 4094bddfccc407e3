using System;
using System.IO;

using VideoOS.SoftwareManager.Core.Host;
using VideoOS.SoftwareManager.Core.Package;
using VideoOS.SoftwareManager.Core.Task;
using VideoOS.SoftwareManager.Core.Utils;
using VideoOS.SoftwareManager.Core.Zip;

namespace VideoOS.SoftwareManager.Core.Repository
{
    /// <summary>
    /// Represent a Package Repository residing on a chosen network share and store Packages.
    /// </summary>
    public class FileShareRepository : Repository
    {
        /// <summary>
        /// The network share path exactly as it was given; it is not normalized.
        /// </summary>
        protected string _location;

        /// <summary>
        /// Construct a Software Manager Repository, this represent a Repository Location residing on a dedicated network share where it has write access.
        /// </summary>
        /// <param name="id">Identifyer so that Client can keep track of the Repository.</param>
        /// <param name="location">Location of the physical Repository, and network share where write access is required.</param>
        public FileShareRepository(Guid id, string location) : base(id)
        {
            _location = location;
        }

        public string Location
        {
            get { return _location; }
        }

        /// <summary>
        /// Retrieve a RepositoryBrowser that was created with this FileShareRepository as its base.
        /// </summary>
        public override RepositoryBrowser Browser
        {
            // A new browser is made on each read; none is cached.
            get { return new FileShareRepositoryBrowser(this); }
        }

        /// <summary>
        /// Retrieve a RepositoryUploader that was created with this FileShareRepository as its base.
        /// </summary>
        public override RepositoryUploader Uploader
        {
            // A new uploader is made on each read; none is cached.
            get { return new FileShareRepositoryUploader(this); }
        }

        /// <summary>
        /// Returns a string representation of this Repository, which is suitable for folders and filenames.
        /// </summary>
        /// <returns></returns>
        public override string GetRepositoryLocationIdentifier()
        {
            // Invalid file name and path characters are removed, not replaced, so two different
            // locations can give the same identifier; for example, \\srv\share becomes srvshare.
            string locationIdentifier = _location;
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                locationIdentifier = locationIdentifier.Replace(c.ToString(), "");
            }

            foreach (char c in Path.GetInvalidPathChars())
            {
                locationIdentifier = locationIdentifier.Replace(c.ToString(), "");
            }

            return locationIdentifier;
        }
    }

    /// <summary>
    /// This is the Browser for a FileShareRepository, which provides the method for browsing packages on the Repository.
    /// </summary>
    public class FileShareRepositoryBrowser : RepositoryBrowser
    {
        protected FileShareRepository _repository;

        /// <summary>
        /// Constructs a FileShareRepositoryBrowser.
        /// </summary>
        /// <param name="repository">The FileShareRepository to create this browser for.</param>
        public FileShareRepositoryBrowser(FileShareRepository repository)
        : base(repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// Retrieves a GetPackages Task for the chosen Repository, which returns the Packages on that Repository.
        /// </summary>
        public override GetPackagesTask GetPackages()
        {
            // Uses a default Credentials object; no repository-specific credentials are passed to
            // the listing task.
            return new FileShareGetPackagesTask(new Credentials(), _repository.Location, _repository.GetRepositoryLocationIdentifier());
        }

        /// <summary>
        /// Retrieves an ImportPackage Task for the chosen Repository, which handle the import of a specific Package on that Repository
        /// </summary>
        public override ImportPackageTask ImportPackage(string packagePath, IZipArchiveFactory zipArchiveFactory)
        {
            IVerifyTool verifyTool = new VerifyTool();

            return new FileShareImportPackageTask(_repository.Location, packagePath, zipArchiveFactory, verifyTool);
        }
    }

    /// <summary>
    /// This is the Uploaderfor a FileShareRepository, which provides the methods for uploading a package to the Repository.
    /// </summary>
    public class FileShareRepositoryUploader : RepositoryUploader
    {
        protected FileShareRepository _repository;

        /// <summary>
        /// Constructs a FileShareRepositoryUploader.
        /// </summary>
        /// <param name="repository">The FileShareRepository to create this uploader for.</param>
        public FileShareRepositoryUploader(FileShareRepository repository)
        : base(repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// Retrieves a PackageUploader Task for the chosen Repository, which handle the upload of a specific Package to that Repository
        /// </summary>
        /// <param name="package">The Package to upload.</param>
        /// <param name="host">The Host where the Package should be uploaded to.</param>
        public override PackageUploaderTask PackageUploader(Package.Package package, Host.Host host)
        {
            // Builds a fresh HostInfo with only name, user, password and domain, while the
            // original host.Info is also passed along.
            HostInfo hostInfo = new HostInfo(host.Info.HostName, host.Info.User, host.Info.Password, host.Info.Domain);
            IVerifyTool verifyTool = new VerifyTool();

            return new FileSharePackageUploaderTask(package, hostInfo, host.Info, _repository.Location,
                                                    Path.Combine(host.LocalRepository, _repository.GetRepositoryLocationIdentifier()), verifyTool);
        }
    }
}
