using System.Diagnostics;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// An abstract non-generic type that is the root class for all Vmo Repositories, i.e. all repository classes inherit from this class.
    /// </summary>
    public abstract class RepositoryBaseRoot
    {
        /// <summary>
        /// Every repository keeps the owning repositories object so it can reach the server
        /// connection and the other repositories.
        /// </summary>
        internal RepositoryBaseRoot(IVmoRepositories repository)
        {
            Repository = repository;
        }

        internal IVmoRepositories Repository { get; private set; }

        /// <summary>
        /// Fetched on each access rather than stored, so all repositories share the one protocol
        /// object, which the owner creates lazily.
        /// </summary>
        internal IServer ServerCommunication { [DebuggerStepThrough] get { return Repository.ServerCommunication; } }
    }
}
