/*
 * Drives a four-step WPF wizard that adds an access control system: connection settings, getting
 * the configuration, camera mapping, then completion. All step controls are built up front, share
 * one Model and sit hidden in one grid, and only the current step is made visible. Moving between
 * steps closes the current step, optionally validating and saving it, before showing the next. The
 * current step's validity event decides whether Next, Finish and Close are enabled. On closing, a
 * system the model holds that was not activated is deleted again.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using VideoOS.AccessControl.Plugin.UI.AddAccessControlSystemWizard;
using VideoOS.EventServer.Communication.AccessControl;
using VideoOS.Platform.AccessControl.Internal.Data;

namespace VideoOS.AccessControl.Plugin.UI.AddAccessControlSystemWizard
{
    /// <summary>
    /// Interaction logic for AddAccessControlSystemWizardWindow.xaml
    /// </summary>
    public partial class AddAccessControlSystemWizardWindow
    {
        /// <summary>
        /// Built at field initialization because its constructor takes no client. It is still
        /// hidden, initialized and added to the grid in the constructor like the other steps.
        /// </summary>
        private WizardStepCameraMapping _wizardStepCameraMapping = new WizardStepCameraMapping();
        private WizardStepConnectionSettings _wizardStepConnectionSettings;
        private WizardStepGetConfiguration _wizardStepGetConfiguration;
        private WizardStepComplete _wizardStepComplete;
        /// <summary>
        /// The step on screen. It is null between closing one step and showing the next, and after
        /// the closing handler ran. SetCurrentStep subscribes to its SettingsValidityChanged and
        /// CloseCurrentStep unsubscribes.
        /// </summary>
        private IWizardStep _currentWizardStep;
        private Model _model = new Model();

        private AccessControlClient _accessControlClient;
        /// <summary>
        /// Given to the configuration and completion steps. The connection settings step and the
        /// delete on closing use the other client.
        /// </summary>
        private AccessControlClient _accessControlClientExtendedTimeout;


        public AddAccessControlSystemWizardWindow(AccessControlClient accessControlClient, AccessControlClient accessControlClientExtendedTimeout)
        {
            InitializeComponent();

            _accessControlClient = accessControlClient;
            _accessControlClientExtendedTimeout = accessControlClientExtendedTimeout;


            // Every step is initialized with the same Model instance, so all steps work on shared
            // state.
            _wizardStepConnectionSettings = new WizardStepConnectionSettings(_accessControlClient)
            {
                Visibility = Visibility.Hidden
            };
            _wizardStepConnectionSettings.Init(_model);
            _wizardStepContentGrid.Children.Add(_wizardStepConnectionSettings);

            _wizardStepGetConfiguration = new WizardStepGetConfiguration(_accessControlClientExtendedTimeout)
            {
                Visibility = Visibility.Hidden
            };
            _wizardStepGetConfiguration.Init(_model);
            _wizardStepContentGrid.Children.Add(_wizardStepGetConfiguration);

            _wizardStepCameraMapping.Visibility = Visibility.Hidden;
            _wizardStepCameraMapping.Init(_model);
            _wizardStepContentGrid.Children.Add(_wizardStepCameraMapping);

            _wizardStepComplete = new WizardStepComplete(_accessControlClientExtendedTimeout)
            {
                Visibility = Visibility.Hidden
            };
            _wizardStepComplete.Init(_model);
            _wizardStepContentGrid.Children.Add(_wizardStepComplete);
        }

        private void _closeButton_OnClick(object sender, RoutedEventArgs e)
        {
            // On the completion step, the step must validate and save before the window closes. If
            // that fails, Cancel replaces Close so the user can still leave.
            var result = CloseCurrentStep(validateAndSave: true, false);
            if (result)
            {
                Close();
            }
            else
            {
                _cancelButton.Visibility = Visibility.Visible;
                _closeButton.Visibility = Visibility.Collapsed;
            }
        }

        private void _cancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private async void _nextButton_OnClick(object sender, RoutedEventArgs e)
        {
            await SetNextStep();
        }

        private async void _finishButton_OnClick(object sender, RoutedEventArgs e)
        {
            await SetNextStep();
        }

        private async void _previousButton_OnClick(object sender, RoutedEventArgs e)
        {
            await SetPreviousStep();
        }

        /// <summary>
        /// Attached only to the current step. Any validity other than Invalid enables the three
        /// buttons.
        /// </summary>
        private void _currentWizardStep_SettingsValidityChanged(object sender, EventArgs e)
        {
            _nextButton.IsEnabled = (_currentWizardStep.SettingsValidity != SettingsValidity.Invalid);
            _finishButton.IsEnabled = (_currentWizardStep.SettingsValidity != SettingsValidity.Invalid);
            _closeButton.IsEnabled = (_currentWizardStep.SettingsValidity != SettingsValidity.Invalid);
        }

        private async void AddAccessControlSystemWizardWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            await SetCurrentStep(_wizardStepConnectionSettings, true);
            UpdateButtonVisibilities();
        }

        private void AddAccessControlSystemWizardWindow_OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Hides the step without validating. If no step is current, this does nothing.
            CloseCurrentStep(false, false);

            // Deletes the system only when the model holds a system manager and the system was not
            // activated.
            if (_model.AccessControlSystemManager != null && !_model.AccessControlSystemActivated)
            {
                var parameters = new DeleteAccessControlSystemParams()
                {
                    AccessControlSystemId = _model.AccessControlSystemManager.Id
                };
                try
                {
                    // Wait blocks the closing handler until the delete finishes. Failures reach
                    // the handler wrapped in an AggregateException.
                    _accessControlClient.DeleteAccessControlSystemAsync(parameters).Wait();
                }
                catch (Exception ex)
                {
                    if (!AccessControlClientExceptionHandler.HandleException(ex, "AddAccessControlSystemWizardWindow", $"AccessControlClient.DeleteAccessControlSystem() exception. System id: {_model.AccessControlSystemManager.Id}"))
                    {
                        // Exceptions the handler does not accept propagate out of the closing
                        // handler.
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Maps the current step to its successor; the completion step has none, so the call does
        /// nothing there. If the current step fails validation, it stays shown and only the buttons
        /// are refreshed.
        /// </summary>
        private async Task SetNextStep()
        {
            IWizardStep nextStep = null;

            if (_currentWizardStep.Equals(_wizardStepConnectionSettings))
            {
                nextStep = _wizardStepGetConfiguration;
            }
            else if (_currentWizardStep.Equals(_wizardStepGetConfiguration))
            {
                nextStep = _wizardStepCameraMapping;
            }
            else if (_currentWizardStep.Equals(_wizardStepCameraMapping))
            {
                nextStep = _wizardStepComplete;
            }

            if (nextStep != null)
            {
                var result = CloseCurrentStep(validateAndSave: true, forwardNavigation: true);
                if (result)
                {
                    await SetCurrentStep(nextStep, true);
                }

                UpdateButtonVisibilities();
            }
        }

        /// <summary>
        /// Goes back without validating or saving the step being left. From the connection settings
        /// or completion step there is no previous step, so nothing happens.
        /// </summary>
        private async Task SetPreviousStep()
        {
            IWizardStep nextStep = null;

            if (_currentWizardStep.Equals(_wizardStepCameraMapping))
            {
                nextStep = _wizardStepGetConfiguration;
            }
            else if (_currentWizardStep.Equals(_wizardStepGetConfiguration))
            {
                nextStep = _wizardStepConnectionSettings;
            }

            if (nextStep != null)
            {
                var result = CloseCurrentStep(validateAndSave: false, forwardNavigation: false);
                if (result)
                {
                    await SetCurrentStep(nextStep, false);
                }

                UpdateButtonVisibilities();
            }
        }

        /// <summary>
        /// Hides all five buttons, then shows the set for the current step. With no current step,
        /// all five stay hidden.
        /// </summary>
        private void UpdateButtonVisibilities()
        {
            _previousButton.Visibility = Visibility.Collapsed;
            _nextButton.Visibility = Visibility.Collapsed;
            _finishButton.Visibility = Visibility.Collapsed;
            _cancelButton.Visibility = Visibility.Collapsed;
            _closeButton.Visibility = Visibility.Collapsed;

            if (_currentWizardStep == null)
            {
                return;
            }

            if (_currentWizardStep.Equals(_wizardStepConnectionSettings))
            {
                _nextButton.Visibility = Visibility.Visible;
                _cancelButton.Visibility = Visibility.Visible;
            }
            else if (_currentWizardStep.Equals(_wizardStepGetConfiguration))
            {
                _previousButton.Visibility = Visibility.Visible;
                _nextButton.Visibility = Visibility.Visible;
                _cancelButton.Visibility = Visibility.Visible;
            }
            else if (_currentWizardStep.Equals(_wizardStepCameraMapping))
            {
                _previousButton.Visibility = Visibility.Visible;
                _nextButton.Visibility = Visibility.Visible;
                _cancelButton.Visibility = Visibility.Visible;
            }
            else if (_currentWizardStep.Equals(_wizardStepComplete))
            {
                _closeButton.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Returns false, leaving the step current and visible, only when validation was requested
        /// and failed. Otherwise it notifies the step, detaches the validity handler, hides the
        /// step and clears the field. SetCurrentStep relies on this, because it never detaches a
        /// previous step itself.
        /// </summary>
        private bool CloseCurrentStep(bool validateAndSave, bool forwardNavigation)
        {
            if (_currentWizardStep == null)
            {
                return true;
            }

            if (validateAndSave)
            {
                var valid = _currentWizardStep.ValidateSettings();
                if (!valid)
                {
                    return false;
                }
                _currentWizardStep.SaveSettings();
            }

            _currentWizardStep.Hided(forwardNavigation);
            _currentWizardStep.SettingsValidityChanged -= _currentWizardStep_SettingsValidityChanged;
            ((UIElement)_currentWizardStep).Visibility = Visibility.Hidden;
            _currentWizardStep = null;
            return true;
        }

        /// <summary>
        /// The completion step is shown before Shown runs, with Cancel and Previous disabled so it
        /// cannot be left. Other steps appear only after Shown completes. Next is disabled while
        /// Shown is awaited.
        /// </summary>
        private async Task SetCurrentStep(IWizardStep wizardStep, bool forwardNavigation)
        {
            _currentWizardStep = wizardStep;
            _currentWizardStep.SettingsValidityChanged += _currentWizardStep_SettingsValidityChanged;
            if (_currentWizardStep is WizardStepComplete)
            {
                _cancelButton.IsEnabled = false;
                _previousButton.IsEnabled = false;
                ((UIElement)_currentWizardStep).Visibility = Visibility.Visible;
            }
            _nextButton.IsEnabled = false;
            await _currentWizardStep.Shown(forwardNavigation);
            // Closing the window during the await clears the current step, leaving nothing to
            // enable or show.
            if (_currentWizardStep == null)
            {
                return;
            }
            _nextButton.IsEnabled = (_currentWizardStep.SettingsValidity != SettingsValidity.Invalid);
            _finishButton.IsEnabled = (_currentWizardStep.SettingsValidity != SettingsValidity.Invalid);
            _closeButton.IsEnabled = (_currentWizardStep.SettingsValidity != SettingsValidity.Invalid);
            ((UIElement)_currentWizardStep).Visibility = Visibility.Visible;
        }
    }
}
