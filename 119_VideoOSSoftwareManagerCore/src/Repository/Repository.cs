using System;

using VideoOS.SoftwareManager.Core.Package;
using VideoOS.SoftwareManager.Core.Task;
using VideoOS.SoftwareManager.Core.Zip;

namespace VideoOS.SoftwareManager.Core.Repository
{
    /// <summary>
    /// Represents a Repository, such as a local network share, CD-ROM/DVD-ROM or something else.
    /// </summary>
    public abstract class Repository
    {
        /// <summary>
        /// Set once by the constructor; the factory gives each new repository a random id.
        /// </summary>
        protected Guid _id;

        /// <summary>
        /// Retrieve the Browser for this repository, which provides the means for browsing all packages of this Repository.
        /// </summary>
        public abstract RepositoryBrowser Browser { get; }

        /// <summary>
        /// Retrieve the Uploader for this repository, which provides the means for uploading one package to a Host of this Repository.
        /// </summary>
        public abstract RepositoryUploader Uploader { get; }

        /// <summary>
        /// Constructs a Repository object.
        /// </summary>
        /// <param name="id">Unique identifier of the Repository, so that the client can keep track of the Repository.</param>
        public Repository(Guid id)
        {
            _id = id;
        }

        /// <summary>
        /// Returns the Id of the repository.
        /// </summary>
        public virtual Guid ID
        {
            get { return _id; }
        }

        /// <summary>
        /// Returns a string representation of the Repository, which is suitable for folders and filenames.
        /// </summary>
        public abstract string GetRepositoryLocationIdentifier();
    }

    /// <summary>
    /// This is the Browser for a Repository.
    /// </summary>
    public abstract class RepositoryBrowser
    {
        protected Repository _parentRepository;

        public RepositoryBrowser(Repository repository)
        {
            _parentRepository = repository;
        }

        /// <summary>
        /// Retrieves a GetPackages Task for the chosen Repository, which returns the Packages on that Repository.
        /// </summary>
        public abstract GetPackagesTask GetPackages();

        /// <summary>
        /// Retrieves an ImportPackage Task for the chosen Repository, which handle the import of a specific Package on that Repository
        /// </summary>
        public abstract ImportPackageTask ImportPackage(string packagePath, IZipArchiveFactory zipArchiveFactory);
    }

    /// <summary>
    /// This is the factory which constructs Repository objects.
    /// </summary>
    public static class RepositoryFactory
    {
        /// <summary>
        /// Constructs a FileShareRepository.
        /// </summary>
        /// <param name="location">The location of the fileshare repository, which the object should represent.</param>
        public static FileShareRepository FileShareRepository(string location)
        {
            // A new Guid on each call, so calling this twice for the same location gives two
            // repositories with different ids.
            return new FileShareRepository(Guid.NewGuid(), location);
        }
    }

    /// <summary>
    /// This is the Uploader for a Repository.
    /// </summary>
    public abstract class RepositoryUploader
    {
        protected Repository _parentRepository;

        public RepositoryUploader(Repository repository)
        {
            _parentRepository = repository;
        }

        /// <summary>
        /// Retrieves a PackageUploader Task for the chosen Repository, which handle the upload of a specific Package to that Repository
        /// </summary>
        /// <param name="package">The Package to upload.</param>
        /// <param name="host">The Host where the Package should be uploaded to.</param>
        public abstract PackageUploaderTask PackageUploader(Package.Package package, Host.Host host);
    }
}
