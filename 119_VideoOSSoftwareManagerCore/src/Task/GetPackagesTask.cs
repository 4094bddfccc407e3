using System.Collections.Generic;
using VideoOS.SoftwareManager.Core.Host;

namespace VideoOS.SoftwareManager.Core.Task
{
    /// <summary>
    /// Lists the packages of a repository; observers are told as each package is found.
    /// </summary>
    public abstract class GetPackagesTask : Task
    {
        protected Credentials _credentials;
        protected string _repositoryLocationIdentifier;
        protected List<Package.Package> _packages = new List<Package.Package>();

        protected GetPackagesTask(Credentials credentials, string repositoryLocationIdentifier)
        {
            _credentials = credentials;
            _repositoryLocationIdentifier = repositoryLocationIdentifier;
        }

        public Package.Package[] Packages
        {
            get { return _packages.ToArray(); }
        }
    }
}
