namespace VideoOS.EventServer.Common.Infrastructure.Communication
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using VideoOS.Management.VmoClient;

    /// <summary>
    /// The child sites of the management server's site tree, by server id, as the management
    /// server's status session last read them.
    /// </summary>
    public class ServerChildSites : IChildSitesProvider
    {
        private Dictionary<Guid, ISite> _childSites = new Dictionary<Guid, ISite>();
        private readonly ReaderWriterLockSlim _lock = new ReaderWriterLockSlim();

        /// <summary>
        /// Replaces the known child sites with the ones given.
        /// </summary>
        public void UpdateChildSites(Dictionary<Guid, ISite> childSites)
        {
            _lock.EnterWriteLock();
            try
            {
                _childSites = childSites;
            }
            finally
            {
                _lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// The child site of the server, or null where no child site has that id.
        /// </summary>
        public ISite GetGhildSite(Guid serverId)
        {
            _lock.EnterReadLock();
            try
            {
                return _childSites.TryGetValue(serverId, out var site) ? site : null;
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }
    }
}
