/*
 * Runs a connection manager logon on a named, above-normal-priority AsyncThread and exposes it as
 * a task with no meaningful result. The constructor rejects null arguments, and Run passes the
 * event arguments' ConnectionInfo to LogOn.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Administration.Client;
using VideoOS.IdentityServer.Common;

namespace VideoOS.Administration.WpfControls.Login
{
    public class LogOnThread : AsyncThread<object>
    {
        private const string ThreadName = "LogOn";
        private ConnectionManager _connectionManager;
        private AuthenticateEventArgs _eventArgs;

        public LogOnThread(ConnectionManager connectionManager, AuthenticateEventArgs eventArgs)
            : base(ThreadPriority.AboveNormal, ThreadName)
        {
            if (connectionManager == null)
            {
                throw new ArgumentNullException(nameof(connectionManager));
            }

            if (eventArgs == null)
            {
                throw new ArgumentNullException(nameof(eventArgs));
            }

            _connectionManager = connectionManager;
            _eventArgs = eventArgs;
        }

        public override Task<object> Run()
        {
            // Uses CancellationToken.None, so this overload can't be cancelled.
            return Run(CancellationToken.None);
        }

        public override Task<object> Run(CancellationToken cancellationToken)
        {
            return base.Run(() => 
            {
                // Uses ConnectionInfo, not the AuthorizeConnectionInfo that AuthorizeThread reads.
                _connectionManager.LogOn(_eventArgs.ConnectionInfo);
                // LogOn's outcome is not returned; the task's object value is always null.
                return null;
            },
             cancellationToken);
        }
    }
}
