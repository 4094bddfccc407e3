/*
 * Wizard step that creates an access control system on the event server and then waits while the
 * event server collects that system's configuration. Shown sends the create request once and keeps
 * the result as the model's AccessControlSystemManager. It then subscribes to the shared
 * configuration manager's update event and requests the fetch. The event handler, moved onto the
 * UI thread, shows progress until a configuration or an error message arrives. The
 * _configurationUpdateInProgress flag and the subscription go together: StopListening clears both,
 * and Hided cancels a fetch that is still running. Init must run before Shown, since Shown, Hided
 * and the handler all read _model.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using VideoOS.AccessControl.Plugin.Resources.Strings;
using VideoOS.EventServer.Communication.AccessControl;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Platform.AccessControl.Plugin;

namespace VideoOS.AccessControl.Plugin.UI.AddAccessControlSystemWizard
{
    /// <summary>
    /// Step of AddAccessControlSystemWizard.
    /// Creates the access control system on the event server from the name, plug-in and
    /// connection settings of the first step, has the event server collect its configuration from
    /// the access control system, and shows what was found. Valid once a configuration is in.
    /// </summary>
    public class WizardStepGetConfiguration : UserControl, IWizardStep
    {
        private readonly AccessControlClient _accessControlClient;
        /// <summary>
        /// Progress runs from 0 to 1. SetStatus writes 0.0 while waiting and 1.0 once a result or
        /// error is final, and the fetch's own progress values go in unchanged.
        /// </summary>
        private readonly ProgressBar _progressBar = new ProgressBar { Height = 20, Minimum = 0, Maximum = 1 };
        private readonly TextBlock _statusTextBlock = new TextBlock { Margin = new Thickness(0, 5, 0, 5), TextWrapping = TextWrapping.Wrap };
        /// <summary>
        /// Stays hidden until SetStatus is given a summary, which happens only when a configuration
        /// has been received.
        /// </summary>
        private readonly SystemSummaryUserControl _systemSummary = new SystemSummaryUserControl { Visibility = Visibility.Hidden };
        private Model _model;
        /// <summary>
        /// True from just before the fetch request until a final status arrives, the request fails,
        /// or the step is left. The handler ignores events while it is false.
        /// </summary>
        private bool _configurationUpdateInProgress;
        /// <summary>
        /// Starts Invalid and becomes Valid only when a configuration is received.
        /// </summary>
        private SettingsValidity _settingsValidity = SettingsValidity.Invalid;

        /// <summary>
        /// Status text goes in row 1 and the summary in row 2, which takes the remaining height;
        /// the progress bar stays in row 0 by default.
        /// </summary>
        public WizardStepGetConfiguration(AccessControlClient accessControlClient)
        {
            _accessControlClient = accessControlClient;
            Grid grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            Grid.SetRow(_statusTextBlock, 1);
            Grid.SetRow(_systemSummary, 2);
            grid.Children.Add(_progressBar);
            grid.Children.Add(_statusTextBlock);
            grid.Children.Add(_systemSummary);
            Content = grid;
        }

        /// <summary>
        /// An empty handler is attached, so the setter can raise the event without a null check.
        /// </summary>
        public event EventHandler SettingsValidityChanged = (sender, e) => { };

        public SettingsValidity SettingsValidity
        {
            get { return _settingsValidity; }
            private set
            {
                // Raises only on a real change, so setting Invalid again on each Shown stays
                // silent when the step is already Invalid.
                if (_settingsValidity != value)
                {
                    _settingsValidity = value;
                    SettingsValidityChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Must be called before Shown or Hided, which dereference _model without checks.
        /// </summary>
        public void Init(Model model)
        {
            _model = model;
        }

        /// <summary>
        /// Going forward creates the system (once) and fetches its configuration; coming back from
        /// a later step keeps what was fetched.
        /// </summary>
        public async Task Shown(bool forwardNavigation)
        {
            // Coming back with a system already created leaves both status and validity untouched.
            // Going forward with one already created skips creation below but fetches again.
            if (!forwardNavigation && _model.AccessControlSystemManager != null)
            {
                return;
            }

            // Reset to Invalid first, so ValidateSettings fails while the fetch runs, even if an
            // earlier fetch had succeeded.
            SettingsValidity = SettingsValidity.Invalid;
            SetStatus(0.0, false, StringResources.WizardStepGetConfiguration_Connecting, null);

            // Without the messaging connection no status events could arrive, so the step stops
            // with an error before creating anything.
            if (!AccessControlSystemConfigurationManager.Instance.IsDrarivelMessagingConnected)
            {
                SetStatus(1.0, true, StringResources.EventServerCommunicationError, null);
                return;
            }

            try
            {
                // The system is created only once per model; a later forward visit reuses the
                // system already on the event server.
                if (_model.AccessControlSystemManager == null)
                {
                    CreateAccessControlSystemResp createResponse = await _accessControlClient.CreateAccessControlSystemAsync(new CreateAccessControlSystemParams
                    {
                        AccessControlPluginId = _model.AccessControlPlugin.Id,
                        Name = _model.Name,
                        Properties = _model.Properties.ToArray()
                    });
                    // A reply without a system counts as an unknown error. The model keeps no
                    // manager, so the next forward visit tries to create the system again.
                    if (createResponse?.AccessControlSystem == null)
                    {
                        SetStatus(1.0, true, StringResources.UnknownEventServerCommunicationError, null);
                        EnvironmentManager.Instance.Log(true, nameof(WizardStepGetConfiguration), "AccessControlClient.CreateAccessControlSystem() returned null response. Plugin id: " + _model.AccessControlPlugin.Id);
                        return;
                    }

                    // The manager starts from the serialized configuration carried by the create
                    // reply; the handler later compares it with the fetched one.
                    _model.AccessControlSystemManager = new AccessControlSystemManager(createResponse.AccessControlSystem.Id, createResponse.SerializedConfiguration,
                        AccessControlSystemConfigurationManager.Instance.AccessControlLicenseManager);
                }

                // Subscribing and setting the flag before the fetch request means no status event
                // sent during the await is dropped by the handler's checks.
                AccessControlSystemConfigurationManager.Instance.ConfigurationUpdateStatusChanged += AccessControlSystemConfigurationManager_ConfigurationUpdateStatusChanged;
                _configurationUpdateInProgress = true;
                StartFetchAccessControlSystemConfigurationResp fetchResponse = await _accessControlClient.StartFetchAccessControlSystemConfigurationAsync(
                    new StartFetchAccessControlSystemConfigurationParams { AccessControlSystemId = _model.AccessControlSystemManager.Id });
                // A null reply ends the wait at once. The subscription is dropped, so stray events
                // cannot change the status afterwards.
                if (fetchResponse == null)
                {
                    StopListening();
                    SetStatus(1.0, true, StringResources.UnknownEventServerCommunicationError, null);
                    return;
                }
            }
            catch (Exception ex)
            {
                // Listening is stopped whichever request failed, so the flag never stays set
                // without a pending fetch.
                StopListening();
                // Exceptions the handler does not accept are rethrown with their stack trace kept;
                // accepted ones become an error status.
                if (!AccessControlClientExceptionHandler.HandleException(ex, nameof(WizardStepGetConfiguration), "AccessControlClient exception while creating the system or starting its configuration fetch."))
                {
                    throw;
                }
                SetStatus(1.0, true, StringResources.EventServerCommunicationError, null);
                return;
            }

            // The handler may already have received the final result during the await and cleared
            // the flag. Checking the flag keeps the Collecting text from overwriting that result.
            if (_configurationUpdateInProgress)
            {
                SetStatus(0.0, false, StringResources.WizardStepGetConfiguration_Collecting, null);
            }
        }

        /// <summary>
        /// Leaving while the fetch runs cancels it.
        /// </summary>
        public void Hided(bool forwardNavigation)
        {
            // The cancel is sent only while a fetch is pending, and the id is captured now, so the
            // continuation does not read the model later.
            if (_configurationUpdateInProgress && _model.AccessControlSystemManager != null)
            {
                Guid systemId = _model.AccessControlSystemManager.Id;
                // Not awaited. The continuation runs only when the task faults, so its exception
                // is observed and logged rather than left unobserved.
                _accessControlClient.CancelFetchAccessControlSystemConfigurationAsync(new CancelFetchAccessControlSystemConfigurationParams { AccessControlSystemId = systemId })
                    .ContinueWith(task => AccessControlClientExceptionHandler.HandleException(task.Exception, nameof(WizardStepGetConfiguration),
                        "AccessControlClient.CancelFetchAccessControlSystemConfiguration() exception. System id: " + systemId), TaskContinuationOptions.OnlyOnFaulted);
            }
            // Unsubscribes on every exit, so a step that is left gets no later events.
            StopListening();
        }

        public bool ValidateSettings()
        {
            return SettingsValidity == SettingsValidity.Valid;
        }

        /// <summary>
        /// Nothing to write here: Shown created the system on the event server, and the handler
        /// stored its configuration in the model's manager.
        /// </summary>
        public void SaveSettings()
        {
        }

        /// <summary>
        /// The summary of a configuration against the one held before (null for a new system).
        /// </summary>
        public static SystemSummaryViewModel BuildSystemSummary(ACConfiguration oldAcConfiguration, ACConfiguration newAcConfiguration)
        {
            return new SystemSummaryViewModel(oldAcConfiguration, newAcConfiguration);
        }

        private void StopListening()
        {
            _configurationUpdateInProgress = false;
            AccessControlSystemConfigurationManager.Instance.ConfigurationUpdateStatusChanged -= AccessControlSystemConfigurationManager_ConfigurationUpdateStatusChanged;
        }

        /// <summary>
        /// Can be raised from any thread. A call from another thread is re-posted to this control's
        /// dispatcher and handled again there.
        /// </summary>
        private void AccessControlSystemConfigurationManager_ConfigurationUpdateStatusChanged(object sender, AccessControlSystemConfigurationManager.ConfigurationUpdateStatusChangedEventArgs e)
        {
            // Dispatcher.CurrentDispatcher is the calling thread's dispatcher, so it differs from
            // the control's whenever the event comes from a background thread.
            if (Dispatcher.CurrentDispatcher != Dispatcher)
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => AccessControlSystemConfigurationManager_ConfigurationUpdateStatusChanged(sender, e)));
                return;
            }

            // Ignores events that arrive after listening stopped, including ones queued by
            // BeginInvoke before that, and ignores status for other systems, since the
            // configuration manager is shared.
            if (!_configurationUpdateInProgress || _model.AccessControlSystemManager == null
                || e.FetchConfigurationStatusChangedData.AccessControlSystemId != _model.AccessControlSystemManager.Id)
            {
                return;
            }

            // A serialized configuration means the fetch is done, and it takes precedence over an
            // error message sent in the same event.
            if (!string.IsNullOrWhiteSpace(e.FetchConfigurationStatusChangedData.SerializedACConfiguration))
            {
                // Listening stops before parsing, so a configuration that fails to parse still
                // ends the wait.
                StopListening();
                ACConfiguration acConfiguration = ACConfigurationHelper.CreateACConfiguration(e.FetchConfigurationStatusChangedData.SerializedACConfiguration);
                if (acConfiguration == null)
                {
                    SetStatus(1.0, true, StringResources.Message_InvalidConfigurationReceived, null);
                    return;
                }

                // The summary is built before SetAcConfiguration, so it compares the manager's
                // previous configuration with the new one.
                SetStatus(1.0, false, StringResources.Message_ConfigurationSuccessfullyReceived, BuildSystemSummary(_model.AccessControlSystemManager.GetAcConfiguration(), acConfiguration));
                _model.AccessControlSystemManager.SetAcConfiguration(acConfiguration);
                // The only place where the step becomes Valid.
                SettingsValidity = SettingsValidity.Valid;
            }
            else if (!string.IsNullOrWhiteSpace(e.FetchConfigurationStatusChangedData.ErrorMessage))
            {
                StopListening();
                // An error message ends the fetch, and validity stays Invalid.
                SetStatus(1.0, true, string.Format(StringResources.Message_FailedToReceiveConfigrationWithErrorMessage, e.FetchConfigurationStatusChangedData.ErrorMessage), null);
            }
            else
            {
                // With neither a result nor an error, this is an intermediate update and is shown
                // as is; the progress bar clamps values outside 0 to 1.
                SetStatus(e.FetchConfigurationStatusChangedData.Progress, false, e.FetchConfigurationStatusChangedData.ProgressMessage, null);
            }
        }

        /// <summary>
        /// Sets the whole display at once. Passing null hides the summary, so every status without
        /// one also clears an earlier summary.
        /// </summary>
        private void SetStatus(double progress, bool error, string message, SystemSummaryViewModel systemSummaryViewModel)
        {
            _progressBar.Value = progress;
            _statusTextBlock.Text = message;
            _statusTextBlock.Foreground = error ? Brushes.Red : Brushes.Black;
            _systemSummary.DataContext = systemSummaryViewModel;
            _systemSummary.Visibility = systemSummaryViewModel != null ? Visibility.Visible : Visibility.Hidden;
        }
    }
}
