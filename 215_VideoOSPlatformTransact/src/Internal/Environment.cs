using System;
using VideoOS.Platform.Transact.Internal.Logging;

// ReSharper disable once CheckNamespace
namespace VideoOS.Platform.Transact.Internal
{
    /// <summary>
    /// Internal access to the environment of the connector.
    /// </summary>
    public static class Environment
    {
        /// <summary>
        /// Stays null until the host assigns it once; every read before that returns null, so
        /// callers that log early fail.
        /// </summary>
        private static IPlatformLog _log;

        /// <summary>
        /// Access to the plattform log.
        /// Note that this log variable can only be set once,
        /// and will throw an exception if it is attempted to be set a second time.
        /// </summary>
        public static IPlatformLog Log
        {
            get
            {
                return _log;
            }

            set
            {
                // A second assignment throws even when the new value is the same instance or null,
                // so the first non-null value stays for the process.
                if (_log != null)
                {
                    throw new InvalidOperationException("Log instance has already been set.");
                }

                _log = value;
            }
        }
    }
}
