/*
 * Builds and refreshes the encryption tab: it reads certificate groups and server endpoints from
 * the query model and splits each group's servers into installed and to-be-installed sets. Each
 * set is wrapped in group view models held in two observable collections. UpdateViewModel runs
 * once in the constructor and again whenever the query model raises either modification event,
 * merging the new view models into the existing ones by group id and recomputing the apply and
 * pending-validity flags. Presenters are created per group id through the activator and cached,
 * and they supply localized titles; a key-echoing FakePresenter replaces any that fail to load.
 * The apply command asks for confirmation, then runs the apply-and-register call on a worker
 * thread, persists both query models on success or warning, and reports the outcome through the
 * status messages.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using VideoOS.Common.EnvironmentServices;
using VideoOS.ServerConfigurator.Common;
using VideoOS.ServerConfigurator.CertificateRegistration;
using VideoOS.ServerConfigurator.Interfaces;
using ILogger = VideoOS.ServerConfigurator.Interfaces.ILogger;

namespace VideoOS.ServerConfigurator.CertificateConfigurator.UI
{
    /// <summary>
    /// View model for ServerEncryption tab
    /// </summary>
    public class ServerEncryptionViewModel : TabPageViewModel
    {
        private readonly IServerCertificateQueryModel _queryModel;
        private readonly IClientRegistrationQueryModel _registrationQueryModel;
        private readonly ICertificateCmdModel _commandModel;
        private readonly ICommonConfigurationProvider _configurationProvider;
        private readonly IApplicationResources _applicationResources;
        private readonly IActivator _activator;
        private readonly ILogger _logger;
        private readonly ICredentialsStore _credentialsStore;

        /// <summary>
        /// Backing value for IsServerGroupsToBeInstalledValid, recomputed on every UpdateViewModel
        /// as whether every pending group holds a valid certificate.
        /// </summary>
        private bool _isServerGroupsToBeInstalledValid;
        private CommandHandler _applyCommand;
        /// <summary>
        /// Keyed by certificate group id, and entries are never removed, so each group's presenter
        /// is created at most once per view model, including a cached FakePresenter after a
        /// failure.
        /// </summary>
        private Dictionary<Guid, IPresenter> _presenterCache = new Dictionary<Guid, IPresenter>();

        private IPresenter GetPresenter(Guid id, ImplementationDefinition presenterDefinition)
        {
            // Creation is attempted only on the first request for an id; later rebuilds reuse the
            // cached instance.
            if (!_presenterCache.ContainsKey(id))
            {
                IPresenter presenter;
                try
                {
                    presenter = _activator.CreateInstance<IPresenter>(presenterDefinition.AssemblyQualifiedName, presenterDefinition.FileLocation, _logger, out var isRailClaimAware, DefaultCompatibilityProvider.Instance);
                    // Application resources are handed over only when the activator reports the
                    // flag and the presenter also implements IRequireApplicationResources;
                    // otherwise the null-conditional call does nothing.
                    if (isRailClaimAware)
                    {
                        (presenter as IRequireApplicationResources)?.SetApplicationResources(_applicationResources);
                    }
                }
                catch (Exception e)
                {
                    // Any activation failure is logged and replaced by a FakePresenter, so a
                    // broken presenter assembly shows raw keys instead of stopping the tab from
                    // loading.
                    _logger.LogError(FormattableString.Invariant($"Could not create presenter Fake presenter is used. Exception: {e}"));
                    presenter = new FakePresenter();
                }
                _presenterCache[id] = presenter;
            }
            return _presenterCache[id];
        }

        /// <summary>
        /// The server certificate groups with installed servers
        /// </summary>
        public ObservableCollection<CertificateGroupViewModel> CertificateGroups { get; } = new ObservableCollection<CertificateGroupViewModel>();

        /// <summary>
        /// Holds the certificates for the servers that were not yet enabled on the server
        /// </summary>
        public ObservableCollection<CertificateGroupViewModel> CertificateGroupsToBeInstalled { get; } = new ObservableCollection<CertificateGroupViewModel>();

        /// <inheritdoc cref="TabPageViewModel"/>
        public override Visibility Visibility => _queryModel.ServerEndpointsInstalled.Any() ? Visibility.Visible : Visibility.Collapsed;

        /// <summary>
        /// Create a new ServerEncryptionViewModel
        /// </summary>
        public ServerEncryptionViewModel(
            IServerCertificateQueryModel queryModel,
            IClientRegistrationQueryModel registrationQueryModel,
            ICertificateCmdModel commandModel,
            ICommonConfigurationProvider configurationProvider,
            ISynchronizationService synchronizationService,
            IApplicationResources applicationResources,
            IActivator activator,
            ILogger logger,
            ICredentialsStore credentialsStore)
            : base (synchronizationService)
        {
            _queryModel = queryModel ?? throw new ArgumentNullException(nameof(queryModel));
            _registrationQueryModel = registrationQueryModel ?? throw new ArgumentNullException(nameof(registrationQueryModel));
            _commandModel = commandModel ?? throw new ArgumentNullException(nameof(commandModel));
            _applicationResources = applicationResources ?? throw new ArgumentNullException(nameof(applicationResources));
            _configurationProvider = configurationProvider;
            _activator = activator ?? throw new ArgumentNullException(nameof(activator));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _credentialsStore = credentialsStore ?? throw new ArgumentNullException(nameof(credentialsStore));

            // Subscriptions are made before the first build, and both events lead to the same full
            // rebuild.
            _queryModel.CertificateGroupsModified += QueryModel_CertificateGroupsModified;
            _queryModel.ServerEndpointsModified += QueryModel_ServerEndpointsModified;

            // The first build populates both collections and sets CanApply, which also creates the
            // apply command through LocalApplyCommand.
            UpdateViewModel();

            LearnMoreCommand = new CommandHandler(() =>
            {
                LearnMoreAction();
            });
        }

        /// <inheritdoc cref="TabPageViewModel"/>
        public override void ShowErrorOrWarning(int errorMessageCode)
        {
            // The numeric code is turned into a registration result, and success codes show
            // nothing.
            var result = RegistrationResult.CreateRegistrationResult(errorMessageCode);
            if (result.ResultType != RegistrationResultType.Success)
            {
                ShowStatus(result);
            }
        }

        /// <summary>
        /// Show the status of the registration result
        /// </summary>
        /// <param name="registrationResult">The results of the apply command</param>
        public void ShowStatus(RegistrationResult registrationResult)
        {
            if (registrationResult == null)
            {
                throw new ArgumentNullException(nameof(registrationResult));
            }
            // Success and warning both set the success and warning texts, with CertificateApplied
            // as the success status; the error branch sets only ErrorMessage and leaves the other
            // two texts as they were.
            if (registrationResult.ResultType.SuccessOrWarning())
            {   // Show success or warning
                SuccessMessage = StatusMessageProvider.GetMessage(registrationResult, ApplyStatus.CertificateApplied, RegistrationResultType.Success, _logger, MessageSource.Encryption);
                WarningMessage = StatusMessageProvider.GetMessage(registrationResult, null, RegistrationResultType.Warning, _logger, MessageSource.Encryption);
            }
            else
            {
                ErrorMessage = StatusMessageProvider.GetMessage(registrationResult, null, RegistrationResultType.Error, _logger, MessageSource.Encryption);
            }
        }

        /// <summary>
        /// Recreate view model
        /// </summary>
        private void QueryModel_ServerEndpointsModified(object sender, EventArgs e)
        {
            SafeCall(UpdateViewModel);
        }

        /// <summary>
        /// Recreate view model
        /// </summary>
        private void QueryModel_CertificateGroupsModified(object sender, EventArgs e)
        {
            SafeCall(UpdateViewModel);
        }
        
        /// <summary>
        /// Create a new CertificateGroups and CertificateGroupsToBeInstalled based on query model information
        /// </summary>
        private void UpdateViewModel()
        {
            // Fresh lists are built on each call and then merged into the bound collections, so
            // the collection instances the view binds to are kept.
            var certificateGroups = new List<CertificateGroupViewModel>();
            var certificateGroupsToBeInstalled = new List<CertificateGroupViewModel>();
            
            // A null group list is treated as empty, which leaves both collections with no new
            // items.
            foreach (var certificateGroup in _queryModel.CertificateGroups ?? new List<CertificateGroup>())
            {
                // Endpoints are matched to the group by CertificateGroupId, and a null endpoint
                // list becomes an empty sequence; the Where query is lazy and is evaluated inside
                // AddCertificateGroup.
                var serversInGroup = _queryModel.ServerEndpointsInstalled?.Where(x => x.CertificateGroupId == certificateGroup.Id) ?? new List<ServerEndpointConfiguration>();
                var serversInGroupToBeInstalled = _queryModel.ServerEndpointsToBeInstalled?.Where(x => x.CertificateGroupId == certificateGroup.Id) ?? new List<ServerEndpointConfiguration>();

                // A group enters each list only if it has matching servers there; for example, a
                // group with two installed and no pending servers appears only in
                // CertificateGroups.
                AddCertificateGroup(certificateGroups, certificateGroup, serversInGroup);
                AddCertificateGroup(certificateGroupsToBeInstalled, certificateGroup, serversInGroupToBeInstalled);
            }

            // Items are keyed by GroupId, and an existing item with the same key receives Update
            // with its newly built counterpart.
            CertificateGroups.UpdateKeyedItems(certificateGroups, vm => vm.GroupId, (current, updated) => current.Update(updated));
            CertificateGroupsToBeInstalled.UpdateKeyedItems(certificateGroupsToBeInstalled, vm => vm.GroupId, (current, updated) => current.Update(updated));

            // All returns true on an empty collection, so with no installed groups Apply is
            // enabled.
            CanApply = CertificateGroups.All(x => x.CertificateIsValid);
            IsServerGroupsToBeInstalledValid = CertificateGroupsToBeInstalled.All(x => x.CertificateIsValid);
        }

        private void AddCertificateGroup(List<CertificateGroupViewModel> certificateGroups, CertificateGroup certificateGroup, IEnumerable<ServerEndpointConfiguration> servers)
        {
            // Groups without servers for this list are skipped entirely.
            if (servers.Any())
            {
                var selectedCertificate = new CertificateViewModel(certificateGroup.SelectedCertificate);
                var availableCertificates = GetAvailableCertificates(certificateGroup, selectedCertificate);
                var presenter = GetPresenter(certificateGroup.Id, certificateGroup.Presenter);
                // With a FakePresenter the title and subtitle are the raw keys.
                var title = presenter.LocalizedString(certificateGroup.TitleKey, CultureInfo.CurrentUICulture);
                var subtitle = presenter.LocalizedString(certificateGroup.SubtitleKey, CultureInfo.CurrentUICulture);

                // The validity argument is true when the selected certificate is valid or
                // encryption is off, so a group with encryption disabled never blocks Apply.
                var certificateGroupVM = new CertificateGroupViewModel(
                    title,
                    subtitle,
                    _commandModel,
                    certificateGroup.Id,
                    certificateGroup.UseEncryption,
                    servers.Select(x => new ServerViewModel(x.DisplayName, x.Id)),
                    availableCertificates,
                    selectedCertificate,
                    certificateGroup.SelectedCertificateIsValid || (certificateGroup.UseEncryption == false),
                    certificateGroup.Locked,
                    certificateGroup.LockEncryption);

                certificateGroups.Add(certificateGroupVM);
            }
        }

        private static IEnumerable<CertificateViewModel> GetAvailableCertificates(CertificateGroup certificateGroup, CertificateViewModel selectedCertificate)
        {
            var certificateVms = certificateGroup.ValidCertificates?.Select(x => new CertificateViewModel(x));
            // Add an empty <none> selection at the top
            var noneCertificate = new CertificateViewModel(null);
            certificateVms = certificateVms == null ? new [] { noneCertificate } : new [] { noneCertificate }.Concat(certificateVms);

            // Ensure selected certificate is always in list of available certificates
            if (certificateVms == null)
            {
                certificateVms = new List<CertificateViewModel> {selectedCertificate};
            }
            else if(!certificateVms.Any(x => x == selectedCertificate))
            {
                // When no entry compares equal with == to the selection, it goes at the end; for
                // example, [none, A, B] with C selected becomes [none, A, B, C].
                certificateVms = certificateVms.Concat(new List<CertificateViewModel> {selectedCertificate});
            }

            return certificateVms;
        }

        /// <summary>
        /// Has no field of its own: it reads and writes the apply command's CanExecute, so this
        /// flag enables or disables the Apply button, and it raises a notification only on change.
        /// </summary>
        private bool CanApply
        {
            get => LocalApplyCommand.CanExecute;
            set
            {
                if (LocalApplyCommand.CanExecute != value)
                {
                    LocalApplyCommand.CanExecute = value;
                    OnPropertyChanged(nameof(CanApply));
                }
            }
        }

        /// <summary>
        /// All certificates in the groups are possible to install when operator applies
        /// </summary>
        public bool IsServerGroupsToBeInstalledValid
        {
            set
            {
                // Raises a notification only when the value actually changes.
                if(_isServerGroupsToBeInstalledValid != value)
                {
                    _isServerGroupsToBeInstalledValid = value;
                    OnPropertyChanged(nameof(IsServerGroupsToBeInstalledValid));
                }
            }
            get => _isServerGroupsToBeInstalledValid;
        }

        /// <summary>
        /// Learn more hyperlink available
        /// </summary>
        public bool LearnMoreAvailable => !string.IsNullOrWhiteSpace(_applicationResources.CertificateGuideUri);

        /// <summary>
        /// Created lazily on first access, and the handler runs ApplyAction.
        /// </summary>
        private CommandHandler LocalApplyCommand => _applyCommand ?? (_applyCommand = new CommandHandler(() => { ApplyAction(); }));
        /// <summary>
        /// Command used to apply certificates to server and then register with management server.
        /// </summary>
        public ICommand ApplyCommand => LocalApplyCommand;

        /// <summary>
        /// Rechecks CanApply because the action can be invoked while the command is disabled.
        /// </summary>
        private async void ApplyAction()
        {
            if (CanApply)
            {
                // Earlier status texts are cleared so that only this run's outcome is shown.
                ErrorMessage = String.Empty;
                SuccessMessage = String.Empty;
                WarningMessage = String.Empty;
                var applyMessage = string.Format(CultureInfo.CurrentCulture, Properties.Resources.MessageBox_ApplyCertificate_Text, _applicationResources.ProductNameWithoutCompany);
                var applyMessageBoxViewModel = new MessageBoxViewModel(
                    Properties.Resources.MessageBox_ApplyCertificates_Title,
                    applyMessage,
                    Properties.Resources.MessageBox_Apply,
                    Properties.Resources.MessageBox_Cancel,
                    false);
                // Nothing happens unless the user confirms with OK.
                var result = await ShowMessage(applyMessageBoxViewModel);
                if (result == MessageBoxResult.OK)
                {
                    try
                    {
                        _logger.LogInfo("Applying certificates started");
                        // IsBusy is reset in the finally block, so the busy state ends even if the
                        // apply call or persistence throws.
                        IsBusy = true;

                        RegistrationResult applyResult = null;
                        // Credentials are read before switching threads and then captured by the
                        // worker delegate.
                        var credentials = _credentialsStore.Credentials;
                        // The apply-and-register call and the persistence run on a thread-pool
                        // thread to keep the UI responsive.
                        await Task.Run(() =>
                        {
                            applyResult = _commandModel.ApplyCertificatesAndRegisterAllEndpointsInstalled(credentials);

                            // Persist configuration (current as well as queryModel will contain next 
                            // configuration, as they are the one being applied now).
                            if (applyResult.ResultType.SuccessOrWarning())
                            {
                                // Both query models are persisted only when the apply succeeded or
                                // produced a warning, and an error leaves the stored configuration
                                // untouched.
                                _configurationProvider.PersistCertificateConfiguration(_queryModel);
                                _configurationProvider.PersistCertificateConfiguration(_registrationQueryModel);
                            }
                        });

                        _logger.LogInfo(FormattableString.Invariant($"Applying certificates done with result = {applyResult}"));

                        // Runs after the await resumes, which sets the status texts from the
                        // result.
                        ShowStatus(applyResult);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                }
            }
        }

        /// <summary>
        /// Learn more about certification hyperlink command
        /// </summary>
        public ICommand LearnMoreCommand { get; }

        private void LearnMoreAction()
        {
            // The guide URI is passed straight to Process.Start; the command exists even when
            // LearnMoreAvailable is false.
            Process.Start(_applicationResources.CertificateGuideUri);
        }
    }

    /// <summary>
    /// Fallback presenter that returns keys unchanged when a real presenter cannot be created.
    /// </summary>
    internal class FakePresenter : IPresenter
    {
        public string LocalizedFormattableString(string key, CultureInfo uiCulture, params object[] args)
        {
            try
            {
                // The key itself is used as the format string; for example, key "{0} servers" with
                // argument 3 gives "3 servers".
                return string.Format(CultureInfo.CurrentCulture, key, args);
            }
            catch (FormatException)
            {
                // A key that does not fit its arguments, such as "x {1}" with one argument "a",
                // yields "x {1} args: a".
                return key + " args: " + string.Join(", ", args);
            }
        }

        public string LocalizedString(string key, CultureInfo uiCulture)
        {
            return key;
        }
    }
}
