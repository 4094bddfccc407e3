/*
 * Disposable log manager that records a session's id, user credentials and remote IP address.
 */
using VideoOS.Management.Common;
using System;

namespace VideoOS.Management.Server.Log
{
    public interface IVmoLogManager : IDisposable
    {
        void LogSession(Guid sessionId, string userCredentials, string remoteIPAddress);
    }
}
