/*
 * Runs every migration from the factory at once under one shared cancellation token, and logs when
 * all of them have finished. Init must run before Start, because Start iterates the sequence that
 * Init stored and that field is null until then. Start, Close and Dispose all go through
 * _tokenSourceLock and CloseTokenSource. A new Start therefore cancels the previous run's token,
 * and Close or Dispose cancels the current one.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.EventServer.Common.Infrastructure.Logging;

namespace VideoOS.Event.Server.DB
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    public class DbMigrationExecuter : IDbMigrationExecuter, IDisposable
    {
        private IEnumerable<IDbMigration> _migrations;
        private IDbMigrationFactory _factory;
        /// <summary>
        /// Null when no run is active; replaced on every Start and only touched under
        /// _tokenSourceLock.
        /// </summary>
        private CancellationTokenSource _tokenSource;
        private bool _disposed;
        private object _tokenSourceLock = new object();

        public DbMigrationExecuter(IDbMigrationFactory factory)
        {
            _factory = factory;
        }

        public void Init()
        {
            _migrations = _factory.CreateMigrations();
        }

        public async void Start()
        {
            CancellationToken token;
            lock (_tokenSourceLock)
            {
                CloseTokenSource();
                _tokenSource = new CancellationTokenSource();
                // The token is read inside the lock, so a later Close cannot leave it unset.
                token = _tokenSource.Token;
            }

            Log.Info("DbMigrationExecuter", "Starting database migration");
            var tasks = new List<Task>();
            // Every migration is started before any is awaited, so they run concurrently.
            foreach (var migration in _migrations)
            {
                tasks.Add(migration.Migrate(token));
            }

            // wait for migrations to complete
            await Task.WhenAll(tasks);

            Log.Info("DbMigrationExecuter", "Database migration done with success");
        }

        public void Close()
        {
            lock (_tokenSourceLock)
            {
                CloseTokenSource();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void CloseTokenSource()
        {
            if (_tokenSource != null)
            {
                // Cancel comes before Dispose so running migrations observe the cancellation;
                // nulling the field makes a second call do nothing.
                _tokenSource.Cancel();
                _tokenSource.Dispose();
                _tokenSource = null;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    lock (_tokenSourceLock)
                    {
                        CloseTokenSource();
                    }
                }

                _disposed = true;
            }
        }
    }
}
