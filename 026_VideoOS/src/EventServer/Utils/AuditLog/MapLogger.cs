using System;
using System.Threading;
using System.Configuration;
using VideoOS.Log;
using VideoOS.EventServer.Common.Infrastructure.Communication;
using VideoOS.EventServer.Shared;
using VideoOS.Common.UserAuthentication;
using VideoOS.Event.Server.Communication;

namespace VideoOS.EventServer.Utils.AuditLog
{
    /// <summary>
    /// Wrapper class of LogClient for tracking use of Event Server Map.
    /// </summary>
    public class MapLogger : VideoOS.Log.EventServerLog_en_US.EventServer.Map, IDisposable
    {
        /// <summary>
        /// Acquired in the constructor and held for this object's whole lifetime, so every audit
        /// write made through this logger is serialized against the other loggers that share the
        /// same lock.
        /// </summary>
        private ReaderWriterLockSlim _lockObject;
        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the MapLogger class.
        /// </summary>
        /// <param name="logClient">The LogClient to be used</param>
        /// <param name="lockObject">A lockObject to ensure thread safe writes</param>
        /// <param name="serverRegisteredServices">Interface for trying to extract Log Service address from if none is present in .config file</param>
        /// <param name="user">User performing action</param>
        /// <exception cref="System.ArgumentNullException">
        ///     Thrown if any argument is null: logClient, lockObject, serverRegisteredServices
        /// </exception>
        public MapLogger(LogClient logClient, ReaderWriterLockSlim lockObject, ServerRegisteredServices serverRegisteredServices, IUser user)
            : base(logClient)
        {
            // The base constructor has already run with logClient by the time these checks
            // execute.
            if (logClient == null)
            {
                throw new ArgumentNullException("logClient");
            }
            if (lockObject == null)
            {
                throw new ArgumentNullException("lockObject");
            }
            if (serverRegisteredServices == null)
            {
                throw new ArgumentNullException("serverRegisteredServices");
            }

            // Check/uppercase user name AND check/lowercase location
            string userName = "";
            string userLocation = "";
            // A null user, or a null or empty name or location, is logged as an empty string
            // rather than rejected.
            if (user != null)
            {
                if (user.Name != null && !string.IsNullOrEmpty(user.Name))
                {
                    userName = user.Name.ToUpperInvariant();
                }
                if (user.Location != null && !string.IsNullOrEmpty(user.Location))
                {
                    userLocation = user.Location.ToLowerInvariant();
                }
            }

            this._lockObject = lockObject;
            // The write lock stays held after the constructor returns. It is released only by
            // Dispose, so create this logger in a using block on one thread and dispose it on that
            // same thread.
            this._lockObject.EnterWriteLock();

            // The server and user are set on the shared LogClient while the lock is held, so two
            // loggers cannot interleave their user settings on it.
            try
            {
                string logServerAddress = GetLogServerAddress(serverRegisteredServices);
                if (logServerAddress != null)
                {
                    logClient.SetServer(logServerAddress);
                }

                logClient.SetUserId(userName);
                logClient.SetUserLocation(userLocation);
            }
            catch (Exception)
            {
                // The lock is released here because a constructor that throws leaves no instance
                // to Dispose.
                this._lockObject.ExitWriteLock();
                throw;
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the logger and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // IsWriteLockHeld is per thread, so Dispose on a thread other than the
                // constructing one leaves the lock held.
                if (disposing && this._lockObject.IsWriteLockHeld)
                {
                    this._lockObject.ExitWriteLock();
                }
                _disposed = true;
            }
        }

        #endregion

        /// <summary>
        /// The LogServerURI app setting takes precedence. Only when it is absent is the first URI
        /// of the first registered log service on the default host used. Returns null when neither
        /// exists.
        /// </summary>
        internal static string GetLogServerAddress(ServerRegisteredServices serverRegisteredServices)
        {
            string logServerAddress = ConfigurationManager.AppSettings.Get("LogServerURI");

            if (logServerAddress == null)
            {
                RegisteredServiceInfo[] logServerServices;
                logServerServices = serverRegisteredServices.GetServiceInfo(ServerConfigManager.Instance.DefaultHostGuid, ServiceTypes.ServiceTypeLogService);

                if (logServerServices != null && logServerServices.Length > 0 && (logServerServices[0].Uris.Count > 0))
                {
                    logServerAddress = logServerServices[0].Uris[0];
                }
            }

            return logServerAddress;
        }
    }
}
