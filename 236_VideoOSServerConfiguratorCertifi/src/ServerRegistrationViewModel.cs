/*
 * Backs the registration tab: it shows and edits the management server address, switches between
 * the local and a remote management server, and registers all installed endpoints. Reads go
 * through the query model and writes go through the command model. When the query model reports a
 * server change, the address is read again and passed back through the property setter, which
 * normalizes it. Registration asks the user to confirm and then runs off the UI thread. If any
 * step reports forbidden, it retries once with prompted credentials, persists configuration on
 * success or warning, and then shows status messages.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using VideoOS.Common.EnvironmentServices;
using VideoOS.ServerConfigurator.CertificateConfigurator.UI.Properties;
using VideoOS.ServerConfigurator.Interfaces;

namespace VideoOS.ServerConfigurator.CertificateConfigurator.UI
{
    public class ServerRegistrationViewModel : TabPageViewModel
    {
        private readonly IClientRegistrationQueryModel _queryModel;
        private readonly ICertificateCmdModel _commandModel;
        private readonly ICommonConfigurationProvider _configurationProvider;
        private readonly ILogger _logger;
        private readonly ICredentialsStore _credentialsStore;
        /// <summary>
        /// Holds the text exactly as it was set. The command model receives a normalized URI built
        /// from it instead.
        /// </summary>
        private string _managementServerAddress;
        private readonly IApplicationResources _applicationResources;

        public string ManagementServerAddress
        {
            get => _managementServerAddress;
            set
            {
                if (value == null)
                    throw new ArgumentNullException(nameof(value));

                // The raw text is stored and announced before it is parsed. Only the normalized
                // form is sent to the command model.
                SetProperty(ref _managementServerAddress, value);

                var uir = new Uri(value);
                bool isDefaultPort = uir.IsDefaultPort;

                var secureState = _queryModel.GetServerGroupSecureState();
                var scheme = secureState == null ? uir.Scheme : (secureState.Value ? Uri.UriSchemeHttps : Uri.UriSchemeHttp);
                if (secureState == null)
                {
                    _commandModel.SetPreferredSecureState(uir.Scheme.Equals(Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase));
                }
                var useDefaultPort = isDefaultPort ? new UriBuilder(scheme, "localhost").Uri.Port : uir.Port;
                var currentManagementServer = _queryModel.GetManagementServer();
                var newManagementServer = new UriBuilder(scheme, uir.Host, useDefaultPort).Uri;
                // Uri equality compares by value, so setting the address that is already current
                // sends nothing to the command model. The preferred secure state follows the typed
                // scheme, not the chosen one.
                if (newManagementServer != currentManagementServer)
                {
                    _commandModel.SetManagementServer(newManagementServer);
                    _commandModel.SetPreferredSecureState(uir.Scheme.Equals(Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase));
                }
            }
        }

        public bool UseRemoteManagementServer
        {
            // This is the negation of the query model's use-local flag. The setter writes an
            // override flag, so the getter reflects whatever the query model derives from that
            // override.
            get => !_queryModel.UseLocalManagementServer();
            set
            {
                _commandModel.SetOverrideLocalManagementServer(value);
                OnPropertyChanged(nameof(UseRemoteManagementServer));
            }
        }

        public bool IsLocalManagementServer => _queryModel.IsLocalManagementServerPresent();

        public static string RegisterTabText => Resources.RegisterTabText;

        public ICommand RegisterCommand { get; }
        public ICommand UseRemoteManagementServerCommand { get; }

        /// <summary>
        /// The learn-more option is available only when the link resource is non-blank.
        /// LearnMoreAction passes that link straight to Process.Start.
        /// </summary>
        public bool LearnMoreAvailable => !string.IsNullOrWhiteSpace(_applicationResources.RegisterTabLearnMoreLink);
        
        public ServerRegistrationViewModel(
            IClientRegistrationQueryModel queryModel, ICertificateCmdModel commandModel, 
            ICommonConfigurationProvider configurationProvider,
            ISynchronizationService synchronizationService, ILogger logger, 
            ICredentialsStore credentialsStore,
            Interfaces.IApplicationResources applicationResources)
            :base(synchronizationService)
        {
            _queryModel = queryModel ?? throw new ArgumentNullException(nameof(queryModel));
            _commandModel = commandModel ?? throw new ArgumentNullException(nameof(commandModel));
            _configurationProvider = configurationProvider ?? throw new ArgumentNullException(nameof(configurationProvider));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _credentialsStore = credentialsStore ?? throw new ArgumentNullException(nameof(credentialsStore));
            _applicationResources = applicationResources ?? throw new ArgumentNullException(nameof(applicationResources));
            RegisterCommand = new CommandHandler(() => RegisterAction());
            UseRemoteManagementServerCommand = new CommandHandler(() => UseRemoteManagementServerAction());

            // The event is subscribed before the first read. Any later change from the query model
            // therefore refreshes the address, which also starts out populated.
            _queryModel.ClientRegistrationServerModified += (s, e) => SafeCall(UpdateManagementServerAddress);
            UpdateManagementServerAddress();
            LearnMoreCommand = new CommandHandler(() => LearnMoreAction());
        }
        
        /// <summary>
        /// Success codes show nothing. Warnings and errors are passed to ShowStatus.
        /// </summary>
        public override void ShowErrorOrWarning(int errorMessageCode)
        {
            var result = RegistrationResult.CreateRegistrationResult(errorMessageCode);
            if (result.ResultType != RegistrationResultType.Success)
                ShowStatus(result);
        }

        public void ShowStatus(RegistrationResult registrationResult)
        {
            if (registrationResult == null)
                throw new ArgumentNullException(nameof(registrationResult));

            // A success or warning result fills both the success and the warning text. Any other
            // result sets only the error text, and the other texts keep their previous values.
            if (registrationResult.ResultType.SuccessOrWarning())
            {
                SuccessMessage = StatusMessageProvider.GetMessage(
                    registrationResult, RegisterClientStatus.Ok, RegistrationResultType.Success, _logger, MessageSource.Registration);
                WarningMessage = StatusMessageProvider.GetMessage(
                    registrationResult, null, RegistrationResultType.Warning, _logger, MessageSource.Registration);
            }
            else
            {
                ErrorMessage = StatusMessageProvider.GetMessage(
                    registrationResult, null, RegistrationResultType.Error, _logger, MessageSource.Registration);
            }
        }

        private void UpdateManagementServerAddress()
        {
            // Assigning through the setter normalizes the stored address. The explicit
            // notification refreshes bindings whether or not SetProperty raised one.
            ManagementServerAddress = _queryModel.GetManagementServer().ToString();
            OnPropertyChanged(nameof(ManagementServerAddress));
        }

        /// <summary>
        /// Confirms before enabling editing of the local address. In both branches the address is
        /// refreshed afterwards.
        /// </summary>
        private async void UseRemoteManagementServerAction()
        {
            if (UseRemoteManagementServer)
            {
                // The flag is cleared before the dialog opens. Cancelling or closing the dialog
                // therefore leaves the local server in use, and only OK sets it back to true.
                UseRemoteManagementServer = false;
                var content = string.Format(CultureInfo.CurrentCulture,
                    Resources.MessageBox_ForceEditHostname_Text,
                    _applicationResources.ProductNameWithoutCompany);
                var messageViewModel = new MessageBoxViewModel(Resources.MessageBox_ForceEditHostname_Title, content,
                    Resources.MessageBox_Change, Resources.MessageBox_Cancel, true);
                if (await ShowMessage(messageViewModel) == MessageBoxResult.OK)
                {
                    _logger.LogInfo("Edit local Management Server address confirmed");
                    UseRemoteManagementServer = true;
                }
            }
            else
            {
                _logger.LogInfo($"Revert local Management Server address to original value: {_queryModel.GetManagementServer().ToString()}");
            }

            UpdateManagementServerAddress();
        }

        private async void RegisterAction()
        {
            // All three messages are cleared first, because ShowStatus sets only some of them.
            ErrorMessage = String.Empty;
            SuccessMessage = String.Empty;
            WarningMessage = String.Empty;

            var content = string.Format(CultureInfo.CurrentCulture, 
                Resources.MessageBox_RegisterServers_Text, 
                _applicationResources.ProductNameWithoutCompany);
            var messageViewModel = new MessageBoxViewModel(
                Resources.MessageBox_RegisterServers_Title,
                content, Resources.MessageBox_Register, Resources.MessageBox_Cancel);
            if (await ShowMessage(messageViewModel) == MessageBoxResult.OK)
            {
                RegistrationResult registerResult = null;
                try
                {
                    IsBusy = true;
                    _logger.LogInfo("Registration started");
                    var credentials = _credentialsStore.Credentials;
                    // Registration runs on a thread-pool thread, and the lambda writes the
                    // captured registerResult. This keeps the UI thread free while endpoints are
                    // registered.
                    await System.Threading.Tasks.Task.Run(() =>
                        registerResult = _commandModel.RegisterAllEndpointsInstalled(credentials));
                    registerResult.GetResult<RegisterClientStatus>();
                    registerResult.GetResult<SetServerAddressStatus>();
                    registerResult.GetResult<SystemConfigurationStatus>();
                    // A forbidden or access-denied status in any of these four checks triggers
                    // exactly one retry with prompted credentials. If the prompt returns null, the
                    // first result is kept.
                    if (registerResult.GetResult<RegisterClientStatus>() == RegisterClientStatus.Forbidden ||
                        registerResult.GetResult<SetServerAddressStatus>() == SetServerAddressStatus.ForbiddenOrAccessDenied ||
                        registerResult.GetResult<RegisterServiceStatus>() == RegisterServiceStatus.ForbiddenOrAccessDenied ||
                        registerResult.GetResult<SystemConfigurationStatus>() == SystemConfigurationStatus.Forbidden)
                    {
                        credentials = _credentialsStore.PromptForCredentials();
                        if (credentials != null)
                            await System.Threading.Tasks.Task.Run(() =>
                                registerResult = _commandModel.RegisterAllEndpointsInstalled(credentials));
                    }
                    // Configuration is persisted on a background thread only after success or
                    // warning. The address is then read again so the field matches the query
                    // model.
                    if (registerResult.ResultType.SuccessOrWarning())
                    {
                        await System.Threading.Tasks.Task.Run(() =>
                        {
                            _configurationProvider.PersistCertificateConfiguration(_queryModel);
                        });
                        UpdateManagementServerAddress();
                    }

                    _logger.LogInfo(FormattableString.Invariant($"Registration done with result = {registerResult}"));
                    ShowStatus(registerResult);
                }
                finally
                {
                    // Busy state is cleared even if registration or persistence throws. The
                    // exception itself is not caught here.
                    IsBusy = false;
                }
            }
        }

        public ICommand LearnMoreCommand { get; }

        private void LearnMoreAction()
        {
            Process.Start(_applicationResources.RegisterTabLearnMoreLink);
        }
    }

    /// <summary>
    /// Pairs a display name with a server endpoint id. Both are set only in the constructor.
    /// </summary>
    public class ServerViewModel
    {
        public ServerViewModel(string friendlyName, Guid serverEndpointId)
        {
            DisplayName = friendlyName;
            ServerEndpointId = serverEndpointId;
        }

        public string DisplayName { get; private set; }

        public Guid ServerEndpointId { get; private set; }
    }
}
