/*
 * Final wizard step that activates the new access control system and pushes its configuration to
 * the event server when it is shown. Shown enables the system, updates the license, refreshes
 * element enabled states, rebuilds each event type's categories from the event mapping choices,
 * then serializes the system and sends it asynchronously. The outcome switches the view from its
 * progress grid to a success or failure grid; only a non-null response saves the license and marks
 * the model as activated. Validity starts Invalid in Init and is set to Valid once the call
 * finishes, whatever the result, unless an unhandled exception is rethrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using VideoOS.AccessControl.Plugin.Resources;
using VideoOS.AccessControl.Plugin.Resources.Strings;
using VideoOS.AccessControl.Plugin.UI.DetailUserControls.EventMappingTab;
using VideoOS.EventServer.Communication.AccessControl;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Platform.UI;

namespace VideoOS.AccessControl.Plugin.UI.AddAccessControlSystemWizard
{
    /// <summary>
    /// Code behind for WizardStepComplete
    /// </summary>
    public partial class WizardStepComplete : UserControl, IWizardStep
    {
        private Model _model;
        /// <summary>
        /// Client used for the configuration call; supplied by the constructor.
        /// </summary>
        private AccessControlClient _accessControlClient;

        public WizardStepComplete(AccessControlClient accessControlClient)
        {
            InitializeComponent();
            _eventAvailableTextBlock.Text = string.Format(CultureInfo.CurrentCulture,
                StringResources.WizardStepComplete_EventAvailable,
                OemResources.SmartClientProductName);
            _accessControlClient = accessControlClient;
        }

        public void Init(Model model)
        {
            _model = model;
            SettingsValidity = SettingsValidity.Invalid;
        }

        public async Task Shown(bool forwardNavigation)
        {
            // The wait cursor lasts across the awaited call, until the whole step completes.
            using (new WaitCursor())
            {
                _model.AccessControlSystemManager.Enabled = true;
                AccessControlSystemConfigurationManager.Instance.AccessControlLicenseManager.UpdateLicense(_model.AccessControlSystemManager);

                _model.AccessControlSystemManager.UpdateACElementsWithEnabledState();

                // Restructure the category mapping to just use the selected event types
                RebuildCategoryMapping();

                // The mapping is rebuilt before serializing so the sent configuration carries the
                // new categories.
                var setAcsConfigParams = new SetAccessControlSystemConfigurationParams
                {
                    AccessControlSystemId = _model.AccessControlSystemManager.Id,
                    SerializedConfiguration = _model.AccessControlSystemManager.SerializeAccessControlSystem()
                };

                try
                {
                    var resp = await _accessControlClient.SetAccessControlSystemConfigurationAsync(setAcsConfigParams);
                    _progressGrid.Visibility = Visibility.Collapsed;
                    // A null response counts as a failure: the error is shown and logged, and
                    // neither is the license saved nor the system marked activated.
                    if (resp is null)
                    {
                        _errorTextBlock.Text = StringResources.UnknownEventServerCommunicationError;
                        EnvironmentManager.Instance.Log(true, nameof(WizardStepComplete), $"AccessControlClient.SetAccessControlSystemConfiguration() returned null reponse. System id: {_model.AccessControlSystemManager.Id.ToString()}");
                        _failedGrid.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        AccessControlSystemConfigurationManager.Instance.AccessControlLicenseManager.SaveLicense();
                        _successGrid.Visibility = Visibility.Visible;
                        _model.AccessControlSystemActivated = true;
                    }
                }
                catch (Exception ex)
                {
                    // The handler decides whether the exception is an expected communication
                    // failure; if it returns false, the exception is rethrown and validity stays
                    // Invalid.
                    if (!AccessControlClientExceptionHandler.HandleException(ex, nameof(WizardStepComplete), $"AccessControlClient.SetAccessControlSystemConfiguration() exception. System id: {_model.AccessControlSystemManager.Id}"))
                    {
                        throw;
                    }

                    _errorTextBlock.Text = StringResources.EventServerCommunicationError;
                    _progressGrid.Visibility = Visibility.Collapsed;
                    _failedGrid.Visibility = Visibility.Visible;
                }

                // Reached after success or a handled failure, raising SettingsValidityChanged if
                // the state changes.
                SetSettingsValidity(SettingsValidity.Valid);
            }
        }

        /// <summary>
        /// Replaces each event type's CustomCategories with the categories chosen in its
        /// EventMappingInfo; does nothing without a model or system manager.
        /// </summary>
        private void RebuildCategoryMapping()
        {
            if (_model?.AccessControlSystemManager is null)
            {
                return;
            }

            // Create a dictionary keyed by event type Ids - and add operationable types to it.
            var eventOperatonMap = new Dictionary<Guid, List<AccessControlOperationableType>>();
            var operationableTypes = _model.AccessControlSystemManager.GetAccessControlElements(typeof(AccessControlOperationableType));

            // Inverts operationable types into an index by event type id; e.g. type A listing
            // events E1 and E2 plus type B listing E1 give E1 -> [A, B] and E2 -> [A].
            foreach (AccessControlOperationableType op in operationableTypes)
            {
                foreach (AccessControlEventType eventType in op.AccessControlEventTypes)
                {
                    if (eventOperatonMap.ContainsKey(eventType.Id))
                    {
                        eventOperatonMap[eventType.Id].Add(op);
                    }
                    else
                    {
                        eventOperatonMap.Add(eventType.Id, new List<AccessControlOperationableType>() { op });
                    }
                }
            }

            // Create the EventMappingInfo list
            var eventMappingInfoList = new List<EventMappingInfo>();
            var eventTypes = _model.AccessControlSystemManager.GetAccessControlElements(typeof(AccessControlEventType));
            foreach (AccessControlEventType accessControlEventType in eventTypes)
            {
                var operations = new List<AccessControlOperationableType>();
                // When no operationable type references the event type, TryGetValue sets
                // operations to null, replacing the empty list made above.
                eventOperatonMap.TryGetValue(accessControlEventType.Id, out operations);
                var eventMappingInfo = new EventMappingInfo(accessControlEventType, operations);
                eventMappingInfoList.Add(eventMappingInfo);
            }

            // Loop through the EventInfo list - if event type is not selected, assign it to CategoryEventTypeIgnore
            // Then assign it to each selected category
            foreach (EventMappingInfo eventMappingInfo in eventMappingInfoList)
            {
                List<Category> selectedCategories = new List<Category>();
                // An unselected event type gets the ignore category first; any selected category
                // items still follow it.
                if (eventMappingInfo.Selected is false)
                {
                    selectedCategories.Add(CategoryHandler.CategoryEventTypeIgnore);
                }

                foreach (var item in eventMappingInfo.CategoryItems)
                {
                    if (item.IsSelected is false)
                    {
                        continue;
                    }
                    else
                    {
                        // Each selection item's Tag holds its Category.
                        selectedCategories.Add((Category)item.Tag);
                    }
                }
                // The new list replaces any earlier categories rather than adding to them.
                eventMappingInfo.AccessControlEventType.CustomCategories = selectedCategories;
            }
        }

        public void Hided(bool forwardNavigation)
        {
        }

        public bool ValidateSettings()
        {
            return true;
        }

        /// <summary>
        /// Nothing is saved here; the configuration was already sent in Shown.
        /// </summary>
        public void SaveSettings()
        {
        }

        public SettingsValidity SettingsValidity { get; set; }

        public event EventHandler SettingsValidityChanged = (a, b) => { };

        /// <summary>
        /// Raises the event only on an actual change, so repeating the same value is silent.
        /// </summary>
        private void SetSettingsValidity(SettingsValidity settingsValidity)
        {
            if (SettingsValidity != settingsValidity)
            {
                SettingsValidity = settingsValidity;
                SettingsValidityChanged(this, new EventArgs());
            }
        }
    }
}
