/*
 * View model for a dialog in which a second user enters credentials so the server can confirm they
 * may lift removable privacy masks. The constructor shows the signed-in user's name as the
 * requesting user. The authorize command sends the permission query from a thread-pool task and
 * reports back on the UI thread. A refusal or failure becomes an error message, and a grant closes
 * the window with a true dialog result. The busy flag is copied onto the credentials model, and
 * Dispose releases the cancellation source of the latest query.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using VideoOS.UI.Common.WPF.Frontpage.ServerLogin;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.Common.Login;
using VideoOS.Utilities.Validation;
using VideoOS.RemoteClient.Application.UI.PrivacyProtection.resources;
using VideoOS.UI.Common.WPF.Frontpage;

namespace VideoOS.RemoteClient.Application.UI.Settings
{
    internal sealed class AuthorizeLiftRemovableMasksDialogViewModel : ViewModelBase, IDisposable
    {
        #region Private variables

        [NotNull] private readonly IControllerManager _controllerManager;
        /// <summary>
        /// A new source is made on each Authorize call; the previous one is disposed first, and
        /// Dispose releases the last one.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        private AuthorizeCredentialsModel __authorizeCredentialsModel;
        private bool __autorizationInProgress;

        private string __requestingUser = string.Empty;
        private string __errorMessage = string.Empty;

        #endregion

        #region Constructor

        public AuthorizeLiftRemovableMasksDialogViewModel([NotNull] IControllerManager controllerManager)
        {
            controllerManager.NullCheck(nameof(controllerManager));

            _controllerManager = controllerManager;

            AuthorizeCredentialsModel = new AuthorizeCredentialsModel();
            // Strips the "[BASIC]\" prefix that marks basic users, so "[BASIC]\operator" is shown
            // as "operator".
            RequestingUser = _controllerManager.ApplicationController.SystemInformation.LoginSettings.UserName.Replace("[BASIC]\\", "");
            AutorizationInProgress = false;

            // The command parameter must be the dialog's Window, because the cast throws on
            // anything else.
            AuthorizeCommand = new DelegateCommand(window => Authorize((Window)window));
            CancelCommand = new DelegateCommand(window => ((Window)window).Close());
        }

        #endregion

        /// <summary>The dialog's title, which its window binds statically.</summary>
        public static string DIALOG_TITLE => Strings.AuthorizeLiftRemovableMasksDialogTitle;

        #region Commands

        public DelegateCommand AuthorizeCommand { get; }
        public DelegateCommand CancelCommand { get; }

        #endregion

        #region Properties

        public AuthorizeCredentialsModel AuthorizeCredentialsModel
        {
            get => __authorizeCredentialsModel;
            set => SetProperty(ref __authorizeCredentialsModel, value);
        }
        public string RequestingUser
        {
            get => __requestingUser;
            set => SetProperty(ref __requestingUser, value);
        }
        public string ErrorMessage
        {
            get => __errorMessage;
            set => SetProperty(ref __errorMessage, value);
        }

        public bool AutorizationInProgress
        {
            get => __autorizationInProgress;
            set
            {
                // The value reaches the credentials model only when SetProperty reports a real
                // change, so setting the same value twice pushes nothing.
                if (SetProperty(ref __autorizationInProgress, value))
                {
                    AuthorizeCredentialsModel.AutorizationInProgress = value;
                }
            }
        }

        #endregion

        #region Public functions

        public void Authorize(Window window)
        {
            AutorizationInProgress = true;
            ErrorMessage = string.Empty;

            // Disposes any source left from an earlier click before the new query gets its own
            // token.
            _cancellationTokenSource?.Dispose();
            _cancellationTokenSource = new CancellationTokenSource();

            // Three states shared by both lambdas: null means the request failed, false means
            // missing credentials or no permission, and true means granted.
            bool? hasLiftPermission = null;

            Task queryTask = Task.Run(async () =>
            {
                try
                {
                    // An empty or whitespace user name, or a null password, gives false without
                    // contacting the server, which shows the insufficient-rights message.
                    if (string.IsNullOrWhiteSpace(AuthorizeCredentialsModel.UserName) || AuthorizeCredentialsModel.Password == null)
                    {
                        hasLiftPermission = false;
                        return;
                    }

                    var fullUsername = AuthorizeCredentialsModel.UserName;
                    // Simple authentication needs the same "[BASIC]\" prefix that the constructor
                    // strips for display.
                    if (AuthorizeCredentialsModel.SelectedAuthenticationInfo.Type == VideoOS.Common.AuthenticationType.Simple)
                    {
                        fullUsername = "[BASIC]\\" + AuthorizeCredentialsModel.UserName;
                    }

                    hasLiftPermission = await _controllerManager.ServerCommandController.HasLiftPrivacyMaskPermission(fullUsername, AuthorizeCredentialsModel.Password, Managers.LoginManager.ToServerAuthenticationType(AuthorizeCredentialsModel.SelectedAuthenticationInfo.Type), _cancellationTokenSource.Token).ConfigureAwait(false);
                }
                catch (Exception)
                {
                    // Any exception, including cancellation, maps to null and so to the
                    // server-request-failed message.
                    hasLiftPermission = null;
                }
            });

            // Scheduling on the captured synchronization context lets ErrorMessage and the window
            // calls run on the UI thread, so Authorize must be called from that thread.
            queryTask.ContinueWith(_ =>
                {
                    // Check if the window is open
                    if (window.IsLoaded)
                    {
                        // When the window is no longer loaded, the result is dropped, but the busy
                        // flag below is still cleared.
                        if (hasLiftPermission == null)
                        {
                            ErrorMessage = Strings.AuthorizeLiftRemovableMasksDialogErrorServerRequestFailed;
                        }
                        else if (hasLiftPermission == false)
                        {
                            ErrorMessage = Strings.AuthorizeLiftRemovableMasksDialogErrorInsufficientUserRights;
                        }
                        else
                        {
                            window.DialogResult = true;
                            window.Close();
                        }
                    }

                    AutorizationInProgress = false;
                }, TaskScheduler.FromCurrentSynchronizationContext()
            );
        }

        #endregion

        #region Destructor

        /// <summary>
        /// Releases the cancellation source; Authorize can still create a fresh one afterwards.
        /// </summary>
        public void Dispose()
        {
            _cancellationTokenSource?.Dispose();
            _cancellationTokenSource = null;
        }

        #endregion
    }
}
