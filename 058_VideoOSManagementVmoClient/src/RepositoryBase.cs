namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// An abstract root class to all VMO repositories.
    /// </summary>
    public abstract class RepositoryBase<T> : RepositoryBaseRoot where T : VmoObject
    {
        internal RepositoryBase(IVmoRepositories repositories) : base(repositories)
        {
            // Looks up the shared repository for T; this is null when T has no entry in the
            // repository map.
            GenericRepository = Repository.GetGenericRepository<T>();
        }

        internal GenericRepository<T> GenericRepository { get; private set; }
    }
}
