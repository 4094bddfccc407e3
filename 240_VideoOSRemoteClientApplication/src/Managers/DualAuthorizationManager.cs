using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common;
using VideoOS.Common.CommandApi;
using VideoOS.Common.Definition;
using VideoOS.Common.Login;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Managers.Resources;
using VideoOS.UI.Common.WPF.Frontpage;
using DialogLoginResult = VideoOS.Common.Login.DialogLoginResult;

namespace VideoOS.RemoteClient.Application.Managers
{
    /// <summary>
    /// Has a second user authorize a login that needs dual authorization: the front page shows its dual authentication
    /// view, whose login asks the server for an authorization of the requesting user with the authorizer's credentials
    /// (ServerCommandController.AuthorizeUserAsync). Wait blocks until the authorizer is accepted or the view is cancelled.
    /// </summary>
    internal sealed class DualAuthorizationManager : IDisposable
    {
        private readonly string _requestingUser;
        private readonly Uri _serverUri;
        private readonly IAllowUnsecureConnectionManager _allowUnsecureConnectionManager;
        private readonly ManualResetEventSlim _done = new ManualResetEventSlim();
        private DualAuthenticationModel _dualAuthenticationModel;

        public DualAuthorizationManager(string requestingUser, Uri serverUri, IAllowUnsecureConnectionManager allowUnsecureConnectionManager)
        {
            _requestingUser = requestingUser;
            _serverUri = serverUri;
            _allowUnsecureConnectionManager = allowUnsecureConnectionManager;
        }

        public bool IsCanceled { get; private set; }

        /// <summary>
        /// The accepted authorizer's credentials.
        /// </summary>
        public NetworkCredential Credentials { get; private set; }

        /// <summary>
        /// The authorization id the server gave for the requesting user.
        /// </summary>
        public string MasterServerAuthorizationId { get; private set; }

        public DualAuthenticationModel GetDualAuthenticationModel()
        {
            _dualAuthenticationModel = new DualAuthenticationModel(new UIConnectionInfo(AuthorizeAsync), _requestingUser);
            _dualAuthenticationModel.ConnectCompleted += (sender, e) => _done.Set();
            _dualAuthenticationModel.CancelRequested += (sender, e) =>
            {
                IsCanceled = true;
                _done.Set();
            };
            return _dualAuthenticationModel;
        }

        /// <summary>
        /// The cancellation check runs while waiting; it throws when the login is cancelled.
        /// </summary>
        public void Wait(Action cancellationCheck)
        {
            while (!_done.Wait(100))
            {
                cancellationCheck();
            }
        }

        private async Task<DialogLoginResult> AuthorizeAsync(IOnlineConnectionInfo connectionInfo, CancellationToken cancellationToken)
        {
            // The server command controller reads a basic user from the domain "[BASIC]".
            var credential = new NetworkCredential(connectionInfo.UserName, connectionInfo.Password,
                connectionInfo.AuthenticationType == AuthenticationType.Simple ? "[BASIC]" : connectionInfo.DomainName ?? string.Empty);
            try
            {
                MasterServerAuthorizationId = await ServerCommandController.AuthorizeUserAsync(_requestingUser, _serverUri, credential,
                    _allowUnsecureConnectionManager.DetermineUserAllowsUnsecureConnection(), cancellationToken);
            }
            catch (CommandApiDualAuthorizationRejectedException e)
            {
                var message = e.Reason == DualAuthorizationRejectReasonType.SelfAuthorization ? Strings.DualAuthorizationErrorSelf
                    : e.Reason == DualAuthorizationRejectReasonType.NotMemberOfAuthorizationRole ? Strings.DualAuthorizationErrorNotMember
                    : Strings.DualAuthorizationErrorUsernamePassword;
                return new DialogLoginResult(LoginResults.Failed, message, WpfMessageBoxImage.Error);
            }
            Credentials = credential;
            return new DialogLoginResult(LoginResults.Connected);
        }

        public void Dispose()
        {
            _dualAuthenticationModel?.Dispose();
            _done.Dispose();
        }
    }
}
