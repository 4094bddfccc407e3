/*
 * Re-reads an existing hardware unit from the device and compares it with the stored
 * configuration, then lets the user confirm applying the result through a single-page wizard. On
 * load it builds setup settings from the stored driver, address and credentials and hands
 * Parameters and _locals to ReplaceHardwareTools for an asynchronous fetch. When the result event
 * fires, UpdateHardware rejects a different MAC address, matches old devices to new ones, and
 * records inherited, removed and event changes in _locals. WriteConfirmationText then summarises
 * those changes. Confirm passes the same Parameters and _locals to the static
 * ReplaceHardwareTools.ExecuteReplaceHardware and closes with OK only when that returns true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTabControl;

using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.HardwareSetup;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Definition.Schema;
using VideoOS.Management.VmoClient;
using Device = VideoOS.Common.Integration.Configuration.Device;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Help topics follow the active tab through the GetHelpTopic override, and all wizard state
    /// lives in the fields below, which are shared between the fetch result handler and the confirm
    /// step.
    /// </summary>
    public class DialogUpdateHardwareWizard : HelpForm
    {
        /// <summary>
        /// These keys must equal the UltraTab Key values assigned in InitializeComponent, because
        /// PrepareAndSelectTab indexes Wizard.Tabs with them and NavigateNext compares them with
        /// the active tab's key.
        /// </summary>
        private static class TabNames
        {
            public const string Hardware = "Hardware";
        }

        /// <summary>
        /// ProgressBar.MarqueeAnimationSpeed is measured in milliseconds per animation update, so a
        /// smaller value makes the marquee move faster.
        /// </summary>
        private const int ProgressBarMarqueeAnimationSpeed = 35;

        /// <summary>
        /// Non-null only while a fetch is pending: it is created in ExecuteGetNewReplaceHardware,
        /// and disposed and set to null by the result handler and by Dispose. Cancel therefore
        /// checks it for null before signalling.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Number of matched devices whose settings compared equal. It is written at the end of
        /// UpdateHardware and subtracted from the matched count when the summary text is built.
        /// </summary>
        private int _unchangedDeviceCount;
        /// <summary>
        /// For ICP hardware this reflects only event definitions. Otherwise it is also true when
        /// the firmware version text differs.
        /// </summary>
        private bool _hardwareChanged;
        /// <summary>
        /// Selects how device identities are read for matching in UpdateHardware and which of the
        /// two summaries WriteConfirmationText produces.
        /// </summary>
        private readonly bool _isIcpHardware;
        /// <summary>
        /// Both firmware strings are filled only for non-ICP hardware. They are shown only in the
        /// non-ICP summary.
        /// </summary>
        private string _oldFirmwareVersion;
        private string _newFirmwareVersion;

        private System.ComponentModel.IContainer components;
        private UltraTabControl Wizard;
        private UltraTabSharedControlsPage TabSharedControlsPage;
        private Label label1;
        private UltraButton btnHelp;
        private UltraTabPageControl TabPageControlSelectHardware;
        private Label lblDetection;
        private ProgressBar detectionProgressBar;
        private UltraButton btnBackHardware;
        private UltraButton btnConfirmHardware;
        private UltraButton btnCancelHardware;
        private Panel pnlHeader3;
        private UltraLabel lblHeaderHardware;
        private PictureBox logoPictureBox3;
        private RichTextBox rtbConfirmation;

        /// <summary>
        /// Must be assigned before the form loads, because the Load handler and every later step
        /// dereference it without checking it.
        /// </summary>
        public ReplaceHardwareParameters Parameters { get; set; }

        /// <summary>
        /// Working data shared with ReplaceHardwareTools. It is handed to both the asynchronous
        /// fetch and the final replace call, and UpdateHardware fills its device and event lists in
        /// between.
        /// </summary>
        private ReplaceHardwareLocals _locals = new ReplaceHardwareLocals();
        private ReplaceHardwareTools replaceHardwareTools = new ReplaceHardwareTools();

        /// <summary>
        /// The result-event subscription made here is removed in Dispose.
        /// </summary>
        public DialogUpdateHardwareWizard(bool isIcpHardware)
        {
            InitializeComponent();

            rtbConfirmation.LanguageOption = RichTextBoxLanguageOptions.DualFont;

            logoPictureBox3.Image = OemResources.Instance.Manager.WizardSmallLogo;
            pnlHeader3.BackgroundImage = OemResources.Instance.Manager.WizardSmallTopBar;

            replaceHardwareTools.GetNewReplaceHardwareResultEvent += ReplaceHardwareTools_GetNewReplaceHardwareResultEvent;

            _isIcpHardware = isIcpHardware;
        }

        /// <summary>
        /// First throws InvalidOperationException if no driver in HardwareDrivers has
        /// OldSelectedDriverId. The new settings reuse the old driver, URI, login and password, so
        /// the fetch targets the same unit. NewHardwareName and NewHardwareInfo.Address are later
        /// read by GetNewAuditDeviceName. The fetch is started before the tab is prepared, so the
        /// marquee is set up while the request is already pending.
        /// </summary>
        private void DialogUpdateHardwareWizard_Load(object sender, EventArgs e)
        {
            var oldDriver = Parameters.HardwareDrivers.First(x => x.Id == Parameters.OldSelectedDriverId);
            _locals.NewHardwareInfo = new HardwareSetupSettings(oldDriver.Id, oldDriver.DriverNumber, "", Parameters.OldIPHardware.Uri, Parameters.OldIPHardware.LoginID, Parameters.OldIPHardware.Password, "", "", "", null);
            _locals.NewHardwareName = oldDriver.Name;
            _locals.NewAuditHardwareName = string.Format(System.Globalization.CultureInfo.InvariantCulture, ReplaceHardwareResources.AuditHardwareNameFormat, oldDriver.Name, Parameters.OldIPHardware.Uri.DnsSafeHost);
            ExecuteGetNewReplaceHardware();
            PrepareAndSelectTab(TabNames.Hardware);
        }

        private void btnBackHardware_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Wired to btnConfirmHardware in InitializeComponent, so this is the confirm action.
        /// </summary>
        private void btnNextHardware_Click(object sender, EventArgs e)
        {
            NavigateNext(Wizard.ActiveTab.Key);
        }

        private void btnCancelHardware_Click(object sender, EventArgs e)
        {
            Cancel();
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }

        /// <summary>
        /// With the single tab this yields "UpdateHardwareWizard_Page_Hardware".
        /// </summary>
        protected override string GetHelpTopic()
        {
            return "UpdateHardwareWizard_Page_" + Wizard.ActiveTab.Key;
        }

        /// <summary>
        /// Signals cancellation only while a fetch is pending, then closes with DialogResult.Cancel
        /// whether or not a fetch was running.
        /// </summary>
        private void Cancel()
        {
            if (_cancellationTokenSource != null)
            {
                _cancellationTokenSource.Cancel();
            }
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// If ExecuteReplaceHardware returns false, the form stays open. Its finally block has
        /// already re-enabled the confirm button, so the user can retry or cancel.
        /// </summary>
        private void NavigateNext(string currentTabKey)
        {
            if (currentTabKey == TabNames.Hardware)
            {
                if (ExecuteReplaceHardware())
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        /// <summary>
        /// Unknown keys do nothing. For the hardware key the progress bar is reset before the tab
        /// is shown, and focus goes to the confirm button.
        /// </summary>
        private void PrepareAndSelectTab(string newTabKey)
        {
            if (newTabKey == TabNames.Hardware)
            {
                InitializeHardwarePage();
                Wizard.SelectedTab = Wizard.Tabs[newTabKey];
                btnConfirmHardware.Focus();
            }
        }

        /// <summary>
        /// Returns the bar to a running marquee. The result handler later switches it to Blocks at
        /// 100 to show that detection has finished.
        /// </summary>
        private void InitializeHardwarePage()
        {
            detectionProgressBar.Value = 0;
            detectionProgressBar.MarqueeAnimationSpeed = ProgressBarMarqueeAnimationSpeed;
            detectionProgressBar.Style = ProgressBarStyle.Marquee;
        }

        /// <summary>
        /// Non-ICP hardware gets a firmware-version report and returns early. ICP hardware gets
        /// device counts instead. Example: InheritedDevices holds 5 entries, 4 with an old ID and 1
        /// with Guid.Empty, and _unchangedDeviceCount is 3. The text then reports 1 updated, 1
        /// added and 3 unchanged, followed by the names of any removed devices.
        /// </summary>
        private void WriteConfirmationText()
        {
            rtbConfirmation.Clear();

            var sb = new StringBuilder();
            if (!_isIcpHardware)
            {


                if (_hardwareChanged)
                {
                    sb.AppendLine(ReplaceHardwareResources.HardwareDataUpdated);
                    sb.AppendLine();
                    sb.AppendLine(ReplaceHardwareResources.PreviousFWVersion + " " + _oldFirmwareVersion);
                    sb.AppendLine(ReplaceHardwareResources.CurrentFWVersion + " " + _newFirmwareVersion);
                    sb.AppendLine();
                    sb.AppendLine(ReplaceHardwareResources.CheckForChanges);
                }
                else
                {
                    sb.AppendLine(ReplaceHardwareResources.NoChanges);
                }

                rtbConfirmation.Text = sb.ToString();
                return;
            }



            if (_hardwareChanged)
            {
                sb.AppendLine(ReplaceHardwareResources.HardwareChanged);
            }
            else
            {
                sb.AppendLine(ReplaceHardwareResources.HardwareUnchanged);
            }

            sb.AppendLine();

            // Updated devices
            if (_locals.InheritedDevices.Count > 0)
            {
                // Matched devices carry the stored device ID, and added ones carry Guid.Empty (see
                // UpdateHardware). Subtracting the unchanged count leaves only the matched devices
                // whose settings differ.
                var deviceUpdatedCount = _locals.InheritedDevices.Count(x => x.OldDeviceID != Guid.Empty) - _unchangedDeviceCount;
                if (deviceUpdatedCount > 0)
                {
                    sb.AppendLine(string.Format(System.Globalization.CultureInfo.CurrentUICulture, ReplaceHardwareResources.DeviceUpdatedCount, deviceUpdatedCount));
                    sb.AppendLine();
                }

                // Added devices
                var deviceAddedCount = _locals.InheritedDevices.Count(x => x.OldDeviceID == Guid.Empty);
                if (deviceAddedCount > 0)
                {
                    sb.AppendLine(string.Format(System.Globalization.CultureInfo.CurrentUICulture, ReplaceHardwareResources.DeviceAddedCount, deviceAddedCount));
                    sb.AppendLine();
                }
            }
            // Unchanged devices
            if (_unchangedDeviceCount > 0)
            {
                sb.AppendLine(string.Format(System.Globalization.CultureInfo.CurrentUICulture, ReplaceHardwareResources.DeviceUnchangedCount, _unchangedDeviceCount));
                sb.AppendLine();
            }

            // Removed devices
            if (_locals.RemovedDevices.Count > 0)
            {
                sb.AppendLine(ReplaceHardwareResources.DevicesRemoved);
                foreach (Guid deviceId in _locals.RemovedDevices)
                {
                    // Removed IDs are resolved to names from the stored hardware's devices. An ID
                    // with no matching device is skipped without output.
                    Device device = Parameters.OldIPHardware.Devices.FirstOrDefault(x => x.ID == deviceId);
                    if (device != null)
                    {
                        sb.AppendLine(device.Name);
                    }
                }
            }

            rtbConfirmation.Text = sb.ToString();
        }

        /// <summary>
        /// Confirm stays disabled until the result handler finds a usable result. The wait cursor
        /// is reset in that handler, not here. The token lets Cancel abort the pending fetch.
        /// </summary>
        private void ExecuteGetNewReplaceHardware()
        {
            Cursor = Cursors.WaitCursor;
            btnConfirmHardware.Enabled = false;

            btnCancelHardware.Focus();

            _cancellationTokenSource = new CancellationTokenSource();
            replaceHardwareTools.ExecuteGetNewReplaceHardwareAsync(this, Parameters, _locals, _cancellationTokenSource.Token);
        }

        /// <summary>
        /// Returns false, after showing an error, when the MAC address read from the unit differs
        /// from the stored one, compared case-insensitively. In that case nothing in _locals is
        /// changed and confirm stays disabled. Otherwise it rebuilds _locals.InheritedDevices,
        /// RemovedDevices and RemovedEvents and sets _hardwareChanged and _unchangedDeviceCount.
        /// </summary>
        private bool UpdateHardware()
        {
            // Compare MAC address
            string oldMacAddress = DefinitionUtility.GetCapabilityDisplayValue(Parameters.OldIPHardware.Definition, Parameters.OldIPHardware.Settings, TypeReferenceIds.MacAddress);
            var statusDriverSettings = new DriverSettings(_locals.NewHardwareSetupInformation.SettingsXml);
            var allSettings = new List<string> { _locals.NewHardwareSetupInformation.SettingsXml };
            allSettings.AddRange(_locals.NewHardwareSetupInformation.Devices.Select(d => d.SettingsXml));
            // The new definition is loaded with the hardware settings plus every device's settings
            // XML, so capabilities can be resolved against all of them.
            var statusHardwareDefinition = new HardwareDefinition(VideoOS.Common.Integration.Definition.MainDefinition.LoadXml(_locals.NewHardwareSetupInformation.DefinitionXml, allSettings));
            string newMacAddress = DefinitionUtility.GetCapabilityDisplayValue(statusHardwareDefinition, statusDriverSettings, TypeReferenceIds.MacAddress);
            if (!oldMacAddress.Equals(newMacAddress.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ReplaceHardwareResources.MsgBoxUpdateHardwareNotIdentical, this);
                return false;
            }

            // Compare devices by matching device ID from connected hardware against addin device ID stored in configuration
            var newDevicesLookup = new Dictionary<string, DeviceSetupInformation>();
            foreach (DeviceSetupInformation deviceSetupInformation in _locals.NewHardwareSetupInformation.Devices)
            {
                var newDriverSettings = new DriverSettings(deviceSetupInformation.SettingsXml);
                var newHardwareDeviceId = !_isIcpHardware ? deviceSetupInformation.DeviceHwid : newDriverSettings.GetValueByTypeId(deviceSetupInformation.DeviceHwid, TypeReferenceIds.DeviceId.ToString());

                newDevicesLookup.Add(newHardwareDeviceId, deviceSetupInformation);
            }

            var matchedDevices = new Dictionary<Guid, DeviceSetupInformation>();
            var notMatchedDevices = new HashSet<Guid>();
            var oldDevicesLookup = new Dictionary<Guid, Device>();
            int unchangedDeviceCount = 0;

            // Each stored device is looked up by the same kind of key. Removing a found entry from
            // the lookup leaves only unmatched new devices in it, and those become additions. A
            // stored device without a match is recorded as removed.
            foreach (Device oldDevice in Parameters.OldIPHardware.Devices)
            {
                var oldDriverSettings = new DriverSettings(oldDevice.SettingsAsXml);

                var oldHardwareDeviceId = !_isIcpHardware ? oldDevice.Hwid.ToString() : oldDriverSettings.GetValueByTypeId(oldDevice.Hwid.ToString(), TypeReferenceIds.DeviceId.ToString());
                if (newDevicesLookup.TryGetValue(oldHardwareDeviceId, out var newDevice))
                {
                    newDevicesLookup.Remove(oldHardwareDeviceId);
                    var newDriverSettings = new DriverSettings(newDevice.SettingsXml);


                    // Count unchanged devices to use unchanged device count in confirmation text
                    if (IsDeviceSettingsEqual(oldDriverSettings, newDriverSettings))
                    {
                        unchangedDeviceCount++;
                    }

                    matchedDevices.Add(oldDevice.ID, newDevice);
                }
                else
                {
                    newDevicesLookup.Remove(oldHardwareDeviceId);
                    notMatchedDevices.Add(oldDevice.ID); // New hardware does not contain this device
                }

                // Stored device IDs must be unique, otherwise Add throws.
                oldDevicesLookup.Add(oldDevice.ID, oldDevice);
            }

            // The list is rebuilt on every call. Matched devices come first, keeping the stored
            // name and ID, with true as the final argument.
            _locals.InheritedDevices = new List<RHInheritedDevice>();
            foreach (var matchedDevice in matchedDevices)
            {
                var oldDevice = oldDevicesLookup[matchedDevice.Key];

                var driverSettings = new DriverSettings(oldDevice.SettingsAsXml);
                var auditDeviceName = GetNewAuditDeviceName(oldDevice.Hwid, driverSettings);

                _locals.InheritedDevices.Add(new RHInheritedDevice(matchedDevice.Value.DeviceHwid, oldDevice.Name, auditDeviceName, matchedDevice.Value.SettingsXml, matchedDevice.Value.PresetsXml, matchedDevice.Key, true)); // FirmwareMigration setting
            }

            // Add devices that are not matched
            foreach (DeviceSetupInformation newDevice in newDevicesLookup.Values)
            {
                var deviceHwid = new DeviceHwid(newDevice.DeviceHwid);

                var newDriverSettings = new DriverSettings(newDevice.SettingsXml);
                var newName = NamingScheme.FindDeviceName(DeviceNameTemplate.Default, _locals.NewHardwareInfo, _locals.GetNewDeviceSetupInfo(deviceHwid));
                var auditDeviceName = GetNewAuditDeviceName(deviceHwid, newDriverSettings);

                _locals.InheritedDevices.Add(new RHInheritedDevice(newDevice.DeviceHwid, newName, auditDeviceName, newDevice.SettingsXml, newDevice.PresetsXml, Guid.Empty, false)); // FirmwareMigration setting
            }

            _locals.RemovedDevices = notMatchedDevices.ToList();

            // ICP hardware is treated as changed only when event definitions differ. Other
            // hardware is also changed when the firmware display values differ, compared
            // case-insensitively.
            if (_isIcpHardware)
            {
                _hardwareChanged = !IsHardwareEventEqual(Parameters.OldIPHardware.Definition.Events, statusHardwareDefinition.Events);
            }
            else
            {
                _oldFirmwareVersion = DefinitionUtility.GetCapabilityDisplayValue(Parameters.OldIPHardware.Definition, Parameters.OldIPHardware.Settings, TypeReferenceIds.FirmwareVersion);
                _newFirmwareVersion = DefinitionUtility.GetCapabilityDisplayValue(statusHardwareDefinition, statusDriverSettings, TypeReferenceIds.FirmwareVersion);
                _hardwareChanged = (!_oldFirmwareVersion.Equals(_newFirmwareVersion.ToString(), StringComparison.OrdinalIgnoreCase)) || !IsHardwareEventEqual(Parameters.OldIPHardware.Definition.Events, statusHardwareDefinition.Events);
            }

            // Event reference IDs present in the stored definition but absent from the new one are
            // mapped to configured event types whose GeneratorId equals the ID text, ignoring
            // case. IDs with no such event type are dropped.
            List<Guid> eventsOnSavedDevice = Parameters.OldIPHardware.Definition.Events.ToList().ConvertAll(x => x.ReferenceId);
            List<Guid> eventsOnNewDevice = statusHardwareDefinition.Events.ToList().ConvertAll(x => x.ReferenceId);
            IEnumerable<Guid> removedEventIds = eventsOnSavedDevice.Except(eventsOnNewDevice);
            _locals.RemovedEvents = new List<Guid>();
            var eventTypeValues = ((IServerConfiguration)StaticApp.App.ServerManager).OfflineConfigurationManager.EventTypes.Values.Cast<VideoOS.Common.Integration.Configuration.EventType>();

            foreach (Guid removedEventId in removedEventIds)
            {
                var removedEvent = eventTypeValues.FirstOrDefault(x => x.GeneratorId.Equals(removedEventId.ToString(), StringComparison.OrdinalIgnoreCase));
                if (removedEvent != null)
                {
                    _locals.RemovedEvents.Add(removedEvent.ID);
                }
            }

            // Stored only after all matching is done, so the summary and the inherited list always
            // come from the same pass.
            _unchangedDeviceCount = unchangedDeviceCount;
            return true;
        }

        /// <summary>
        /// The finally block restores the cursor and re-enables confirm even when the call throws
        /// or returns false.
        /// </summary>
        private bool ExecuteReplaceHardware()
        {
            Cursor = Cursors.WaitCursor;
            btnConfirmHardware.Enabled = false;

            try
            {
                return ReplaceHardwareTools.ExecuteReplaceHardware(this, Parameters, _locals);
            }
            finally
            {
                Cursor = Cursors.Default;
                btnConfirmHardware.Enabled = true;
            }
        }

        /// <summary>
        /// Sections are keyed by names with the device index masked, so the same section under
        /// different indexes still matches. Both sides must have the same masked names, the same
        /// setting names per section, and ordinally equal values. Any ArgumentException, including
        /// duplicate masked names from ToDictionary, yields false.
        /// </summary>
        private static bool IsDeviceSettingsEqual(DriverSettings oldDriverSettings, DriverSettings newDriverSettings)
        {
            try
            {
                var oldSectionNamesDictionary = new Dictionary<string, string>(oldDriverSettings.GetSectionNames().ToDictionary(MaskDeviceIndex, x => x));
                var newSectionNamesDictionary = new Dictionary<string, string>(newDriverSettings.GetSectionNames().ToDictionary(MaskDeviceIndex, x => x));
                // Compare number of sections
                if (oldSectionNamesDictionary.Count != newSectionNamesDictionary.Count)
                {
                    return false;
                }
                // No symmetric difference
                var symmetricDifference = new HashSet<string>(oldSectionNamesDictionary.Keys);
                symmetricDifference.SymmetricExceptWith(newSectionNamesDictionary.Keys);
                if (symmetricDifference.Count > 0)
                {
                    return false;
                }
                // Compare contents
                foreach (var sectionName in oldSectionNamesDictionary.Keys)
                {
                    // Copy old section settings to dictionary
                    var oldSettingsDictionary = new List<string>(oldDriverSettings.GetSectionSettingNames(oldSectionNamesDictionary[sectionName])).ToDictionary(x => x, x => oldDriverSettings.Get(oldSectionNamesDictionary[sectionName], x));
                    var newSettingsDictionary = new List<string>(newDriverSettings.GetSectionSettingNames(newSectionNamesDictionary[sectionName])).ToDictionary(x => x, x => newDriverSettings.Get(newSectionNamesDictionary[sectionName], x));
                    // Compare number of settings
                    if (oldSettingsDictionary.Count != newSettingsDictionary.Count)
                    {
                        return false;
                    }
                    // No symmetric difference
                    var symmetricDifferenceInner = new HashSet<string>(oldSettingsDictionary.Keys);
                    symmetricDifferenceInner.SymmetricExceptWith(newSettingsDictionary.Keys);
                    if (symmetricDifferenceInner.Count > 0)
                    {
                        return false;
                    }
                    // Compare settings
                    foreach (var setting in oldSettingsDictionary)
                    {
                        if (!newSettingsDictionary[setting.Key].Equals(setting.Value, StringComparison.Ordinal))
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
            catch (ArgumentException)
            {
                // thrown by driverSettings.Get()
                return false;
            }
        }

        // Returns a copy of the string where the index digit is masked
        private static string MaskDeviceIndex(string x)
        {
            // Only the single character after the first '.' is replaced: "cam.3.video" becomes
            // "cam.x.video", and "cam.12" becomes "cam.x2". Without a '.', IndexOf gives -1 and
            // the first character is replaced. A trailing '.' makes the indexer throw
            // ArgumentOutOfRangeException, which IsDeviceSettingsEqual catches as an
            // ArgumentException.
            var returnString = new StringBuilder(x);
            int index = x.IndexOf('.');
            returnString[index + 1] = 'x';

            return returnString.ToString();
        }

        /// <summary>
        /// Equal when both collections have the same count and the same set of reference IDs, and
        /// each pair looked up by reference ID passes IsEventDefinitionEqual.
        /// </summary>
        private static bool IsHardwareEventEqual(EventDefinitionCollection oldEvents, EventDefinitionCollection newEvents)
        {
            // Same number of events
            if (oldEvents.Count != newEvents.Count)
            {
                return false;
            }

            // No symmetric difference
            var symmetricDifference = new HashSet<Guid>(oldEvents.ToList().ConvertAll(x => x.ReferenceId));
            symmetricDifference.SymmetricExceptWith(newEvents.ToList().ConvertAll(x => x.ReferenceId));
            if (symmetricDifference.Count > 0)
            {
                return false;
            }

            // Compare events
            foreach (EventDefinition oldEvent in oldEvents)
            {
                var newEvent = newEvents[oldEvent.ReferenceId];
                if (!IsEventDefinitionEqual(oldEvent, newEvent))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Compares name, display name, capability hwid and the capabilities keyed by name. A null
        /// display name or null capabilities counts as empty on either side, so two events that
        /// both lack them are equal. Capability names must be unique within an event, because they
        /// key the dictionaries.
        /// </summary>
        private static bool IsEventDefinitionEqual(EventDefinition oldEventDefinition, EventDefinition newEventDefinition)
        {
            if (!oldEventDefinition.Base.name.Equals(newEventDefinition.Base.name, StringComparison.Ordinal))
            {
                return false;
            }

            string oldEventDisplayName = string.Empty;
            if (oldEventDefinition.Base.displayname != null)
            {
                oldEventDisplayName = oldEventDefinition.Base.displayname.Value;
            }

            string newEventDisplayName = string.Empty;
            if (newEventDefinition.Base.displayname != null)
            {
                newEventDisplayName = newEventDefinition.Base.displayname.Value;
            }

            if (!oldEventDisplayName.Equals(newEventDisplayName, StringComparison.Ordinal))
            {
                return false;
            }

            string oldCapabilityHwId = string.Empty;
            var oldCapabilities = new Dictionary<string, CapabilityDefinition>();
            if (oldEventDefinition.Capabilities != null)
            {
                oldCapabilityHwId = oldEventDefinition.Capabilities.Hwid.ToString();
                oldCapabilities = oldEventDefinition.Capabilities.ToDictionary(x => x.Name, x => x);
            }

            string newCapabilityHwId = string.Empty;
            var newCapabilities = new Dictionary<string, CapabilityDefinition>();
            if (newEventDefinition.Capabilities != null)
            {
                newCapabilityHwId = newEventDefinition.Capabilities.Hwid.ToString();
                newCapabilities = newEventDefinition.Capabilities.ToDictionary(x => x.Name, x => x);
            }

            if (!oldCapabilityHwId.Equals(newCapabilityHwId, StringComparison.Ordinal))
            {
                return false;
            }

            // Same number of capabilities
            if (oldCapabilities.Count != newCapabilities.Count)
            {
                return false;
            }

            // No symmetric difference
            var symmetricDifference = new HashSet<string>(oldCapabilities.Keys);
            symmetricDifference.SymmetricExceptWith(newCapabilities.Keys);
            if (symmetricDifference.Count > 0)
            {
                return false;
            }

            // Compare capabilities
            foreach (var oldCapability in oldCapabilities.Values)
            {
                var newCapability = newCapabilities[oldCapability.Name];
                // Besides hwid text and ResetFeedRequired, each capability's type definition must
                // match via IsTypeDefinitionEqual.
                if (!oldCapability.Hwid.Text.Equals(newCapability.Hwid.Text, StringComparison.Ordinal) ||
                    oldCapability.ResetFeedRequired != newCapability.ResetFeedRequired)
                {
                    return false;
                }

                if (!IsTypeDefinitionEqual(oldCapability.TypeDefinition, newCapability.TypeDefinition))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Compares access, visibility, name, reference ID and resolved display name first. A
        /// missing active data type or type name, signalled by
        /// ActiveTypeDefinitionMissingException, is treated as absent. Two absent values are equal,
        /// while one absent and one present are not.
        /// </summary>
        private static bool IsTypeDefinitionEqual(TypeDefinition oldTypeDefinition, TypeDefinition newTypeDefinition)
        {
            if (oldTypeDefinition.Access != newTypeDefinition.Access
                || oldTypeDefinition.Visible != newTypeDefinition.Visible
                || !oldTypeDefinition.Name.Equals(newTypeDefinition.Name, StringComparison.Ordinal)
                || oldTypeDefinition.ReferenceId != newTypeDefinition.ReferenceId
                || !oldTypeDefinition.DisplayNameResolved.Equals(newTypeDefinition.DisplayNameResolved, StringComparison.Ordinal))
            {
                return false;
            }

            datatype? oldActiveDataType = null;
            try
            {
                oldActiveDataType = oldTypeDefinition.ActiveDataType;
            }
            catch (ActiveTypeDefinitionMissingException)
            {
                // NOT CARE, JUST CONTINUE
            }
            datatype? newActiveDataType = null;
            try
            {
                newActiveDataType = newTypeDefinition.ActiveDataType;
            }
            catch (ActiveTypeDefinitionMissingException)
            {
                // JUST CONTINUE
            }
            if (oldActiveDataType.HasValue != newActiveDataType.HasValue)
            {
                return false;
            }
            if (oldActiveDataType.HasValue && newActiveDataType.HasValue && oldActiveDataType.Value != newActiveDataType.Value)
            {
                return false;
            }

            typename? oldActiveTypeName = null;
            try
            {
                oldActiveTypeName = oldTypeDefinition.ActiveTypeName;
            }
            catch (ActiveTypeDefinitionMissingException)
            {
                // JUST CONTINUE
            }
            typename? newActiveTypeName = null;
            try
            {
                newActiveTypeName = newTypeDefinition.ActiveTypeName;
            }
            catch (ActiveTypeDefinitionMissingException)
            {
                // JUST CONTINUE
            }
            if (oldActiveTypeName.HasValue != newActiveTypeName.HasValue)
            {
                return false;
            }
            if (oldActiveTypeName.HasValue && newActiveTypeName.HasValue && oldActiveTypeName.Value != newActiveTypeName.Value)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The token source is released first, since the fetch is over. The summary is written and
        /// confirm enabled only when the fetch reported success and the MAC check in UpdateHardware
        /// passed. Otherwise the bar still shows completion, but the user can only cancel.
        /// </summary>
        private void ReplaceHardwareTools_GetNewReplaceHardwareResultEvent(object sender, ExecuteGetNewReplaceHardwareResultEventArgs e)
        {
            Cursor = Cursors.Default;

            if (_cancellationTokenSource != null)
            {
                _cancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            detectionProgressBar.Value = 100;
            detectionProgressBar.Style = ProgressBarStyle.Blocks;

            if (e.Result && UpdateHardware())
            {
                WriteConfirmationText();
                btnConfirmHardware.Enabled = true;
            }
        }

        /// <summary>
        /// The device name is the DeviceName-typed setting for the given hwid. It is formatted
        /// together with the new hardware name and the host of NewHardwareInfo.Address. Matched
        /// devices pass their stored hwid and stored settings.
        /// </summary>
        private string GetNewAuditDeviceName(DeviceHwid deviceHwid, DriverSettings driverSettings)
        {
            var newDeviceName = driverSettings.GetValueByTypeId(deviceHwid.ToString(), TypeReferenceIds.DeviceName.ToString());
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, ReplaceHardwareResources.AuditIcpNameFormat, newDeviceName, _locals.NewHardwareName, _locals.NewHardwareInfo.Address.DnsSafeHost);
        }

        /// <summary>
        /// The handler is detached first, so a result raised after disposal no longer reaches this
        /// form. The token source is disposed here too if a fetch was still pending.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            replaceHardwareTools.GetNewReplaceHardwareResultEvent -= ReplaceHardwareTools_GetNewReplaceHardwareResultEvent;
            if (_cancellationTokenSource != null)
            {
                _cancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. It assigns the tab key "Hardware" used by TabNames, wires the confirm
        /// button to btnNextHardware_Click, and gives the cancel button DialogResult.Cancel in
        /// addition to its click handler.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            UltraTab ultraTab3 = new UltraTab();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DialogUpdateHardwareWizard));
            this.TabPageControlSelectHardware = new UltraTabPageControl();
            this.lblDetection = new Label();
            this.detectionProgressBar = new ProgressBar();
            this.btnBackHardware = new UltraButton();
            this.btnConfirmHardware = new UltraButton();
            this.btnCancelHardware = new UltraButton();
            this.pnlHeader3 = new Panel();
            this.lblHeaderHardware = new UltraLabel();
            this.logoPictureBox3 = new PictureBox();
            this.label1 = new Label();
            this.btnHelp = new UltraButton();
            this.Wizard = new UltraTabControl();
            this.TabSharedControlsPage = new UltraTabSharedControlsPage();
            this.rtbConfirmation = new RichTextBox();
            this.TabPageControlSelectHardware.SuspendLayout();
            this.pnlHeader3.SuspendLayout();
            ((ISupportInitialize)this.logoPictureBox3).BeginInit();
            ((ISupportInitialize)this.Wizard).BeginInit();
            this.Wizard.SuspendLayout();
            this.TabSharedControlsPage.SuspendLayout();
            this.SuspendLayout();
            //
            // TabPageControlSelectHardware
            //
            this.TabPageControlSelectHardware.Controls.Add(this.rtbConfirmation);
            this.TabPageControlSelectHardware.Controls.Add(this.lblDetection);
            this.TabPageControlSelectHardware.Controls.Add(this.detectionProgressBar);
            this.TabPageControlSelectHardware.Controls.Add(this.btnBackHardware);
            this.TabPageControlSelectHardware.Controls.Add(this.btnConfirmHardware);
            this.TabPageControlSelectHardware.Controls.Add(this.btnCancelHardware);
            this.TabPageControlSelectHardware.Controls.Add(this.pnlHeader3);
            this.TabPageControlSelectHardware.Controls.Add(this.label1);
            this.TabPageControlSelectHardware.Controls.Add(this.btnHelp);
            resources.ApplyResources(this.TabPageControlSelectHardware, "TabPageControlSelectHardware");
            this.TabPageControlSelectHardware.Name = "TabPageControlSelectHardware";
            //
            // lblDetection
            //
            resources.ApplyResources(this.lblDetection, "lblDetection");
            this.lblDetection.Name = "lblDetection";
            //
            // detectionProgressBar
            //
            resources.ApplyResources(this.detectionProgressBar, "detectionProgressBar");
            this.detectionProgressBar.Name = "detectionProgressBar";
            this.detectionProgressBar.Step = 1;
            this.detectionProgressBar.Style = ProgressBarStyle.Marquee;
            //
            // btnBackHardware
            //
            resources.ApplyResources(this.btnBackHardware, "btnBackHardware");
            this.btnBackHardware.Name = "btnBackHardware";
            this.btnBackHardware.Click += new EventHandler(this.btnBackHardware_Click);
            //
            // btnConfirmHardware
            //
            resources.ApplyResources(this.btnConfirmHardware, "btnConfirmHardware");
            this.btnConfirmHardware.Name = "btnConfirmHardware";
            this.btnConfirmHardware.Click += new EventHandler(this.btnNextHardware_Click);
            //
            // btnCancelHardware
            //
            resources.ApplyResources(this.btnCancelHardware, "btnCancelHardware");
            this.btnCancelHardware.DialogResult = DialogResult.Cancel;
            this.btnCancelHardware.Name = "btnCancelHardware";
            this.btnCancelHardware.Click += new EventHandler(this.btnCancelHardware_Click);
            //
            // pnlHeader3
            //
            this.pnlHeader3.BackColor = Color.White;
            resources.ApplyResources(this.pnlHeader3, "pnlHeader3");
            this.pnlHeader3.Controls.Add(this.lblHeaderHardware);
            this.pnlHeader3.Controls.Add(this.logoPictureBox3);
            this.pnlHeader3.Name = "pnlHeader3";
            //
            // lblHeaderHardware
            //
            resources.ApplyResources(this.lblHeaderHardware, "lblHeaderHardware");
            this.lblHeaderHardware.Name = "lblHeaderHardware";
            //
            // logoPictureBox3
            //
            this.logoPictureBox3.BackColor = SystemColors.HotTrack;
            resources.ApplyResources(this.logoPictureBox3, "logoPictureBox3");
            this.logoPictureBox3.Name = "logoPictureBox3";
            this.logoPictureBox3.TabStop = false;
            //
            // label1
            //
            resources.ApplyResources(this.label1, "label1");
            this.label1.BorderStyle = BorderStyle.Fixed3D;
            this.label1.Name = "label1";
            //
            // btnHelp
            //
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Click += new EventHandler(this.btnHelp_Click);
            //
            // Wizard
            //
            this.Wizard.Controls.Add(this.TabSharedControlsPage);
            this.Wizard.Controls.Add(this.TabPageControlSelectHardware);
            resources.ApplyResources(this.Wizard, "Wizard");
            this.Wizard.Name = "Wizard";
            this.Wizard.SharedControls.AddRange(new Control[] { this.label1, this.btnHelp });
            this.Wizard.SharedControlsPage = this.TabSharedControlsPage;
            this.Wizard.Style = UltraTabControlStyle.Wizard;
            ultraTab3.Key = "Hardware";
            ultraTab3.TabPage = this.TabPageControlSelectHardware;
            resources.ApplyResources(ultraTab3, "ultraTab3");
            ultraTab3.ForceApplyResources = "";
            this.Wizard.Tabs.AddRange(new UltraTab[] { ultraTab3 });
            this.Wizard.TabStop = false;
            //
            // TabSharedControlsPage
            //
            this.TabSharedControlsPage.Controls.Add(this.label1);
            this.TabSharedControlsPage.Controls.Add(this.btnHelp);
            resources.ApplyResources(this.TabSharedControlsPage, "TabSharedControlsPage");
            this.TabSharedControlsPage.Name = "TabSharedControlsPage";
            //
            // rtbConfirmation
            //
            resources.ApplyResources(this.rtbConfirmation, "rtbConfirmation");
            this.rtbConfirmation.Name = "rtbConfirmation";
            this.rtbConfirmation.ReadOnly = true;
            //
            // DialogUpdateHardwareWizard
            //
            this.AutoScaleMode = AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.Wizard);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogUpdateHardwareWizard";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.DialogUpdateHardwareWizard_Load);
            this.TabPageControlSelectHardware.ResumeLayout(false);
            this.TabPageControlSelectHardware.PerformLayout();
            this.pnlHeader3.ResumeLayout(false);
            ((ISupportInitialize)this.logoPictureBox3).EndInit();
            ((ISupportInitialize)this.Wizard).EndInit();
            this.Wizard.ResumeLayout(false);
            this.TabSharedControlsPage.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
