/*
 * A WPF window that asks the event server to fetch an access control system's configuration again,
 * shows progress as status events arrive, and lets the user apply what was received. On load it
 * subscribes to the configuration manager's status event and starts the fetch. The handler moves
 * onto the window's dispatcher, keeps only events for this system, and shows progress, an error,
 * or a summary comparing the current and received configurations. Apply installs the new
 * configuration, enables some doors within the licence count, and saves, restoring the old
 * configuration if saving fails. Closing unsubscribes and cancels a fetch still running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using VideoOS.AccessControl.Plugin.Resources;
using Strings = VideoOS.AccessControl.Plugin.Resources.Strings;
using VideoOS.AccessControl.Plugin.UI.AddAccessControlSystemWizard;
using VideoOS.EventServer.Communication.AccessControl;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Elements;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Platform.AccessControl.Plugin;
using VideoOS.Platform.UI;

namespace VideoOS.AccessControl.Plugin.UI.DetailUserControls.GeneralTab
{
    public partial class RefreshConfigurationWindow
    {
        /// <summary>
        /// Set to true only after a successful save in Apply, so the caller can read it once the
        /// window has closed.
        /// </summary>
        public bool ConfigurationUpdated { get; private set; }
        public AccessControlSystemManager AccessControlSystemManager { get; set; }

        /// <summary>
        /// True from a successful fetch start until a final outcome (configuration, error or door
        /// limit). Status events are ignored while it is false, and Closing uses it to decide
        /// whether to cancel the fetch.
        /// </summary>
        private bool _configurationUpdateInProgress = false;
        /// <summary>
        /// Parsed result of the last completed fetch; Apply hands it to the manager.
        /// </summary>
        private ACConfiguration _newACConfiguration;
        private AccessControlClient accessControlClient;

        public RefreshConfigurationWindow(AccessControlClient accessControlClient)
        {
            InitializeComponent();

            this.accessControlClient = accessControlClient;
            ConfigurationUpdated = false;
        }

        /// <summary>
        /// AccessControlSystemManager must be set before the window loads, because its Id is read
        /// here.
        /// </summary>
        private void RefreshConfigurationWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Apply stays disabled until a received configuration differs from the current one.
            _applyButton.IsEnabled = false;

            // Without a messaging connection it shows the error at full progress and returns
            // before subscribing or starting a fetch.
            if(!AccessControlSystemConfigurationManager.Instance.IsDrarivelMessagingConnected)
            {
                SetStatus(1.0, true, Strings.StringResources.EventServerCommunicationError, null);
                return;
            }

            // Subscribing before the start request means status events raised right after the
            // request are still handled.
            AccessControlSystemConfigurationManager.Instance.ConfigurationUpdateStatusChanged += AccessControlSystemConfigurationManager_ConfigurationUpdateStatusChanged;

            var param = new StartFetchAccessControlSystemConfigurationParams
            {
                AccessControlSystemId = AccessControlSystemManager.Id
            };
            try
            {
                // Result blocks the UI thread until the start call completes; a failure arrives
                // here wrapped in an AggregateException.
                var resp = accessControlClient.StartFetchAccessControlSystemConfigurationAsync(param).Result;
                _configurationUpdateInProgress = true;
                if (resp == null)
                {
                    _configurationUpdateInProgress = false;
                    SetStatus(1.0, true, Strings.StringResources.UnknownEventServerCommunicationError, null);
                    EnvironmentManager.Instance.Log(true, nameof(RefreshConfigurationWindow), "AccessControlClient.StartFetchAccessControlSystemConfiguration() return null response. System id: " + AccessControlSystemManager.Id);
                    return;
                }
            }
            catch(Exception ex)
            {
                _configurationUpdateInProgress = false;
                // Exceptions that HandleException does not accept are rethrown; accepted ones end
                // in a communication error status.
                if(!AccessControlClientExceptionHandler.HandleException(ex, nameof(RefreshConfigurationWindow), "AccessControlClient.StartFetchAccessControlSystemConfiguration() exception. System id: " + AccessControlSystemManager.Id))
                {
                    throw;
                }

                SetStatus(1.0, true, Strings.StringResources.EventServerCommunicationError, null);
                return;
            }

            // Progress starts at zero; later status events replace this message.
            SetStatus(0.0, false, Strings.StringResources.Message_InitiatingConfiguration, null);
        }

        /// <summary>
        /// No e.Cancel is set, so the window closes at once and the awaited cancel request finishes
        /// afterwards.
        /// </summary>
        private async void RefreshConfigurationWindow_OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            AccessControlSystemConfigurationManager.Instance.ConfigurationUpdateStatusChanged -= AccessControlSystemConfigurationManager_ConfigurationUpdateStatusChanged;

            if (_configurationUpdateInProgress)
            {
                // Cleared before awaiting, so status events that arrive during or after the cancel
                // are dropped.
                _configurationUpdateInProgress = false;
                try
                {
                    var resp = await accessControlClient.CancelFetchAccessControlSystemConfigurationAsync(new CancelFetchAccessControlSystemConfigurationParams
                    {
                        AccessControlSystemId = AccessControlSystemManager.Id
                    });
                }
                catch(Exception ex)
                {
                    if (!AccessControlClientExceptionHandler.HandleException(ex, nameof(RefreshConfigurationWindow), "AccessControlClient.CancelFetchAccessControlSystemConfigurationAsync() exception. System id: " + AccessControlSystemManager.Id))
                    {
                        throw;
                    }
                }
            }
        }

        private void AccessControlSystemConfigurationManager_ConfigurationUpdateStatusChanged(object sender, AccessControlSystemConfigurationManager.ConfigurationUpdateStatusChangedEventArgs e)
        {
            // The event can be raised off the UI thread; the handler re-posts itself with the same
            // arguments to the window's dispatcher and returns, so the code below touches controls
            // only on the UI thread.
            if (Dispatcher.CurrentDispatcher != Dispatcher)
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => AccessControlSystemConfigurationManager_ConfigurationUpdateStatusChanged(sender, e)));
                return;
            }

            // Events for other systems, or arriving after the fetch has ended, are ignored.
            if (_configurationUpdateInProgress && e.FetchConfigurationStatusChangedData.AccessControlSystemId == AccessControlSystemManager.Id)
            {
                // A serialized configuration takes precedence over an error message, which takes
                // precedence over a plain progress update.
                if (!string.IsNullOrWhiteSpace(e.FetchConfigurationStatusChangedData.SerializedACConfiguration))
                {
                    _newACConfiguration = ACConfigurationHelper.CreateACConfiguration(e.FetchConfigurationStatusChangedData.SerializedACConfiguration);
                    if (_newACConfiguration != null)
                    {
                        // The door limit is checked for every server type except "XPCO".
                        if (EnvironmentManager.Instance.CurrentSite.ServerId.ServerType != "XPCO")
                        {
                            // Ids of unit types in the Door category; a unit whose InstanceTypeId
                            // is in this set counts as a door.
                            var allDoorCategories = new HashSet<string>(_newACConfiguration.ACElements.OfType<ACUnitType>().Where(elem => elem.Categories.Contains(VideoOS.Platform.AccessControl.TypeCategories.ACBuiltInUnitTypeCategories.Door)).Select(elem => elem.Id));
                            // Skip(1000).Any() is true only for more than 1000 doors and stops at
                            // the first one past that: 1000 doors pass, 1001 fail.
                            if (_newACConfiguration.ACElements.OfType<ACUnit>().Where(unit => allDoorCategories.Contains(unit.InstanceTypeId)).Skip(1000).Any())
                            {
                                SetStatus(1.0, true, string.Format(System.Globalization.CultureInfo.CurrentUICulture, Strings.StringResources.Message_MaximumDoorCountExceeded, 1000), null);
                                _configurationUpdateInProgress = false;
                                return;
                            }
                        }

                        SetStatus(1.0, false, Strings.StringResources.Message_ConfigurationSuccessfullyReceived, _newACConfiguration);
                        // SetStatus has just set the summary as DataContext; with no changes Apply
                        // stays off and the cancel button reads as Close.
                        if (_systemSummary.DataContext != null && !((SystemSummaryViewModel)_systemSummary.DataContext).HasChanged)
                        {
                            _applyButton.IsEnabled = false;
                            _cancelButton.Content = Strings.StringResources.RefreshConfigurationWindow_Close;
                        }
                        else
                        {
                            _applyButton.IsEnabled = true;
                        }
                        _configurationUpdateInProgress = false;
                    }
                    else
                    {
                        SetStatus(1.0, true, Strings.StringResources.Message_InvalidConfigurationReceived, null);
                        _configurationUpdateInProgress = false;
                    }
                }
                else if (!string.IsNullOrWhiteSpace(e.FetchConfigurationStatusChangedData.ErrorMessage))
                {
                    // The server's error text is inserted into the localized failure message.
                    SetStatus(1.0, true, string.Format(Strings.StringResources.Message_FailedToReceiveConfigrationWithErrorMessage, e.FetchConfigurationStatusChangedData.ErrorMessage), null);
                    _configurationUpdateInProgress = false;
                }
                else
                {
                    // Intermediate update: the event's progress value and message go straight to
                    // the bar and text.
                    SetStatus(e.FetchConfigurationStatusChangedData.Progress, false, e.FetchConfigurationStatusChangedData.ProgressMessage, null);
                }
            }
        }

        private void _applyButton_OnClick(object sender, RoutedEventArgs e)
        {
            _applyButton.IsEnabled = false;
            // Kept so the manager can be restored if saving fails.
            var oldConfig = AccessControlSystemManager.GetAcConfiguration();
            var oldConfigurationDisabledDoors = DoorHelper.GetDoorUnits(AccessControlSystemManager).Where(d => !d.Enabled);
            
            AccessControlSystemManager.SetAcConfiguration(_newACConfiguration);

            // Candidate doors are disabled doors whose ids are absent from
            // oldConfigurationDisabledDoors.
            var enabledDoors = DoorHelper.GetDoorUnits(AccessControlSystemManager).Where(d => !d.Enabled).Where(nd => oldConfigurationDisabledDoors.All(od => od.Id != nd.Id));
            var availableLicenses = AccessControlSystemConfigurationManager.Instance.AccessControlLicenseManager.AvailableLicenses(AccessControlSystemManager);
            // At most availableLicenses doors are enabled; with 5 candidates and 3 licences, the
            // first 3 are enabled and 2 stay disabled.
            foreach (var door in enabledDoors.Take(availableLicenses))
            {
                door.Enabled = true;
            }

            var saveRes = false;
            using (new WaitCursor())
            {
                // The enabled flags are pushed into the elements before the save reads them.
                AccessControlSystemManager.UpdateACElementsWithEnabledState();
                saveRes = AccessControlPluginItemManager.SaveAccessControlConfiguration(accessControlClient, AccessControlSystemManager, false);
            }
            if (saveRes)
            {
                ConfigurationUpdated = true;
                Close();
            }
            else
            {
                // The old configuration goes back first so SetStatus compares it with the new one
                // again, and Apply is re-enabled for a retry.
                AccessControlSystemManager.SetAcConfiguration(oldConfig);
                SetStatus(1.0, true, Strings.StringResources.Message_FailedToApplyConfiguration, _newACConfiguration);
                _applyButton.IsEnabled = true;
            }
        }

        private void _cancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Progress is shown in the bar; error messages are red, others black. With a configuration
        /// it builds a summary of the manager's current configuration against the given one and
        /// shows the no-changes notice when HasChanged is false; without one it hides the summary
        /// and clears its DataContext.
        /// </summary>
        private void SetStatus(double progress, bool error, string message, ACConfiguration acConfiguration)
        {
            _progressBar.Value = progress;
            _statusTextBlock.Text = message;
            _statusTextBlock.Foreground = error ? new SolidColorBrush(Colors.Red) : new SolidColorBrush(Colors.Black);

            if (acConfiguration != null)
            {
                _systemSummary.Visibility = Visibility.Visible;
                // The baseline is whatever the manager holds now, so callers must restore the old
                // configuration before calling this after a failed apply.
                var systemSummaryViewModel = WizardStepGetConfiguration.BuildSystemSummary(AccessControlSystemManager.GetAcConfiguration(), acConfiguration);
                _systemSummary.DataContext = systemSummaryViewModel;
                _noChangesText.Visibility = systemSummaryViewModel.HasChanged ? Visibility.Hidden : Visibility.Visible;
                _noChangesBorder.Visibility = systemSummaryViewModel.HasChanged ? Visibility.Hidden : Visibility.Visible;
            }
            else
            {
                _systemSummary.Visibility = Visibility.Hidden;
                _systemSummary.DataContext = null;
                _noChangesText.Visibility = Visibility.Hidden;
                _noChangesBorder.Visibility = Visibility.Hidden;
            }
        }
    }
}
