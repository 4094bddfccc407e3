namespace VideoOS.Server.CommandHandler
{
    using System;
    using System.Collections.Generic;
    using VideoOS.Management.VmoClient;

    /// <summary>
    /// Contains methods to get object by id
    /// </summary>
    internal sealed class VmoCache : IDisposable, IVmoCache
    {
        #region Private Fields

        /// <summary>
        /// Vmo client
        /// </summary>
        private readonly VmoClient _client;

        /// <summary>
        /// Cache
        /// </summary>
        private readonly Dictionary<Guid, TimeProfile> _cache;

        /// <summary>
        /// Is disposed flag
        /// </summary>
        private bool _disposed;
        private readonly ServerConnection _connection;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="VmoCache"/> class.
        /// </summary>
        /// <param name="config">The config.</param>
        public VmoCache(IServerConfig config)
        {
            _connection = new ServerConnection(config.VmoCommunicationConfiguration.ServerName);
            _connection.ServerPort = config.VmoCommunicationConfiguration.Port;
            _client = new VmoClient(_connection);

            _cache = new Dictionary<Guid, TimeProfile>();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the name of the time profile.
        /// </summary>
        /// <param name="profileId">The profile id.</param>
        public string GetTimeProfileName(Guid profileId)
        {
            // A cached profile's name is served from memory, so renames made on the management
            // server after the first lookup are not picked up for the life of this instance.
            if (_cache.ContainsKey(profileId))
            {
                return _cache[profileId].Name;
            }
            else
            {
                TimeProfile timeProfile;
                try
                {
                    // A failed lookup is not cached, so an unknown or unreachable id is queried
                    // again on every call.
                    timeProfile = _client.ManagementServer.TimeProfiles[profileId];
                }
                catch (VmoException)
                {
                    // On a management client error the id's string form stands in for the name, so
                    // callers always get a non-null value to show.
                    return profileId.ToString();
                }

                // Add would throw on a duplicate key; no locking is shown, so two threads missing
                // on the same id at once could both reach this line.
                _cache.Add(profileId, timeProfile);
                return timeProfile.Name;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Implementation of Dispose pattern.
        /// </summary>
        /// <param name="disposing">True if disposing</param>
        private void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            // The client is disposed before the connection it was built on.
            if (disposing)
            {
                _client.Dispose();
                _connection.Dispose();
            }

            // Marking disposed makes repeated Dispose calls a no-op.
            _disposed = true;
        }

        #endregion
    }
}
