using System;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Provides functionality for logging sessions to the database.
    /// 
    /// <para>
    /// Implementations of this interface must be thread-safe.
    /// </para>
    /// </summary>
    public interface ISqlLogProcessor : IDisposable
    {
        /// <summary>
        /// Log a new session.
        /// </summary>
        /// <param name="sessionId">Id of session to log.</param>
        /// <param name="userCredentials">User credentials.</param>
        /// <param name="remoteIPAddress">IP address of remote user.</param>
        void LogSession(Guid sessionId, string userCredentials, string remoteIPAddress);
    }
}
