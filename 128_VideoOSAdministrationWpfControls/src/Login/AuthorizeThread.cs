/*
 * Runs a connection manager authorization on a named, above-normal-priority AsyncThread and yields
 * its string result as a task. The constructor rejects null arguments. Run packs the event
 * arguments' authorize connection info, user and token cache into one Authorize call.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Administration.Client;
using VideoOS.IdentityServer.Common;

namespace VideoOS.Administration.WpfControls.Login
{
    public class AuthorizeThread : AsyncThread<string>
    {
        private const string ThreadName = "Authorize";
        private ConnectionManager _connectionManager;
        private AuthenticateEventArgs _eventArgs;

        public AuthorizeThread(ConnectionManager connectionManager, AuthenticateEventArgs eventArgs)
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

        public override Task<string> Run()
        {
            // Uses CancellationToken.None, so this overload can't be cancelled.
            return Run(CancellationToken.None);
        }

        public override Task<string> Run(CancellationToken cancellationToken)
        {
            // The lambda reads the event-args fields when the base runs it, not when Run is
            // called.
            return base.Run(() => { return _connectionManager.Authorize(_eventArgs.AuthorizeConnectionInfo, _eventArgs.UserToAuthorize, _eventArgs.AuthorizeTokenCache); }, cancellationToken);
        }
    }
}
