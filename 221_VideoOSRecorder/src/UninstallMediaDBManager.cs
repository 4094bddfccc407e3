/*
 * Wraps a MediaDbManager built from the configuration, recorder id and database config, and
 * forwards its Initialize, Start, Stop and database removal calls. A singleton factory creates a
 * new instance on each call.
 */
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Recorder
{
    internal sealed class UninstallMediaDbManager : IUninstallMediaDbManager, System.IDisposable
    {
        private MediaDbManager _mediaDbManager;

        /// <summary>
        /// Makes Dispose idempotent, so repeated calls dispose the inner manager only once.
        /// </summary>
        private bool _disposed;

        public UninstallMediaDbManager(ConfigurationDataSet configurationDataSet, System.Guid recorderId, IDatabaseConfig databaseConfig)
        {
            _mediaDbManager = new MediaDbManager(configurationDataSet, recorderId, databaseConfig);
        }


        public void Initialize()
        {
            _mediaDbManager.Initialize();
        }

        public void Start()
        {
            _mediaDbManager.Start();
        }

        public void Stop()
        {
            _mediaDbManager.Stop();
        }

        public void RemoveDatabase(System.Guid storageId, string storagePath, string folderName)
        {
            // Goes through the wrapped manager's `MediaDb`, so it depends on whatever state
            // Initialize and Start left it in.
            _mediaDbManager.MediaDb.RemoveDatabase(storageId, storagePath, folderName, true);
        }

        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _mediaDbManager.Dispose();
                }

                _disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// This UninstallMediaDbManagerFactory class is responsible for creating an instances of
    /// IUninstallMediaDbManager.
    /// </summary>
    public sealed class UninstallMediaDbManagerFactory
    {
        /// <summary>
        /// Created eagerly when the type is initialized. It holds no state, so sharing it across
        /// callers changes nothing.
        /// </summary>
        private static UninstallMediaDbManagerFactory _instance = new UninstallMediaDbManagerFactory();

        public static UninstallMediaDbManagerFactory Instance => _instance;

        public IUninstallMediaDbManager CreateUninstallMediaDbManager(ConfigurationDataSet configurationDataSet,
            System.Guid recorderId, IDatabaseConfig databaseConfig)
        {
            return new UninstallMediaDbManager(configurationDataSet, recorderId, databaseConfig);
        }
    }
}
