/*
 * Shows one hardware unit's devices in a grid with each device's PTZ enabled flag, optional PTZ
 * device ID, COM port and protocol, and writes edits back to the driver settings. AcceptControls
 * stores the selected hardware, Activate decides whether the device ID column is used, and
 * RefreshData fills the COM port list and then the rows. Cell edits go through
 * deviceGrid_CellChange, which marks the tab dirty and keeps protocols equal on COM ports that
 * allow only one protocol. ValidateAndSave reads every row back and writes each value through
 * UpdateSetting, which recursively resets dependant capabilities to their defaults and detects
 * cycles. Every later method reads the _hardware and _usePtzDeviceId fields, so AcceptControls and
 * Activate must run first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;
using Schema = VideoOS.Common.Integration.Definition.Schema;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// This class is the video server configuration tab page for driver settings that are exposed
    /// via driver xml file PTZ sections.
    /// </summary>
    public class UserControlVideoServerPtz : TabPluginUserControlRecorder
    {
        /// <summary>
        /// Set by AcceptControls when the selection is exactly one hardware; every other method
        /// reads it without a null check.
        /// </summary>
        private IPHardware _hardware;
        /// <summary>
        /// Cached by Activate from the hardware's PTZ settings; decides whether the PTZ device ID
        /// column is shown, required when filling rows, and validated and saved.
        /// </summary>
        private bool _usePtzDeviceId;

        private System.ComponentModel.IContainer components;
        private UltraGrid deviceGrid;
        private UltraDataSource deviceGridDataSource;
        private GroupBox devicesGroupBox;

        /// <summary>
        /// Returned by ID as this tab's identifier.
        /// </summary>
        private const string _id = "CamerasPTZpresets";
        /// <summary>
        /// This property provides a item ID for the tab plugin.
        /// </summary>
        public override string ID { get { return _id; } }

        /// <summary>Constructor.</summary>
        public UserControlVideoServerPtz()
        {
            InitializeComponent();
            // Adds an empty value list under a fixed key and binds it to the COM port column once.
            // RefreshCOMPortValueList later finds it by that key and refills it. The CellChange
            // handler is attached here and not in InitializeComponent.
            deviceGrid.DisplayLayout.Bands[0].Columns[ColumnKeys.PtzCOMPort].ValueList = deviceGrid.DisplayLayout.ValueLists.Add(ValueListKeys.COMPorts);
            deviceGrid.CellChange += deviceGrid_CellChange;
        }

        /// <summary>
        /// Called by the framework to check whether the tab applies to the given selection.
        /// </summary>
        public override bool AcceptControls(Device[] devices, IPHardware[] hardware, Recorder[] recorders, DeviceGroup[] deviceGroups)
        {
            // Runs for every selection, whether or not this tab accepts it.
            base.AcceptControls(devices, hardware, recorders, deviceGroups);

            // Accepts only exactly one hardware with no devices, recorders or groups selected.
            // _hardware is assigned before the PTZ check, so it can change even when false is
            // returned.
            if (devices == null && hardware != null && recorders == null && deviceGroups == null && hardware.Length == 1)
            {
                _hardware = hardware[0];
                if (_hardware.Definition.IsPtzEnabledVideoServer())
                    return true;
            }

            return false;
        }

        /// <summary>
        /// This method is executed when user section is activated and the plugin tab
        /// is selected (seen) in the system field.<br/>
        /// All overriders must execute this base class method. 
        /// </summary>
        public override void Activate()
        {
            base.Activate();
            // Must be read before RefreshData, because RefreshDeviceRows uses it to decide which
            // devices get a row and whether the device ID cell is filled.
            _usePtzDeviceId = UsePtzDeviceId();
            deviceGrid.DisplayLayout.Bands[0].Columns[ColumnKeys.PtzDeviceId].Hidden = !_usePtzDeviceId;
            RefreshData();
        }

        /// <summary>
        /// This method is executed when user section is deactivated and the plugin tab
        /// is closed (left) in the system field or a new selection is made in the tree.<br/>
        /// All overriders must execute this base class method. 
        /// </summary>
        public override void Deactivate()
        {
            base.Deactivate();
        }

        /// <summary>
        /// Fill screen data.
        /// </summary>
        public override void RefreshData()
        {
            base.RefreshData();
            // The COM port list is refilled before the rows, so rows bind to the current list of
            // ports.
            RefreshCOMPortValueList();
            RefreshDeviceRows();
        }

        /// <summary>
        /// Called by the framework requesting data from the tab to be saved.
        /// </summary>
        public override bool ValidateAndSave()
        {
            base.ValidateAndSave();
            bool result = true;

            // Commits any cell still being edited into the data source, so the row values read
            // below include the user's last change.
            deviceGrid.UpdateData();

            List<string> hardwareDevicesWhereProtocolHasBeenChanged = new List<string>();
            HardwareDeviceMembers deviceMembers = _hardware.Devices;
            foreach (UltraGridRow row in deviceGrid.Rows)
            {
                // The hidden DeviceId column holds the device Guid that RefreshDeviceRows stored.
                Guid deviceId = (Guid)row.Cells[ColumnKeys.DeviceId].Value;
                Device device = deviceMembers[deviceId];
                bool forceUpdateOfDependantSettings = false;
                
                // The enabled flag is handled first because its change decides
                // forceUpdateOfDependantSettings, which every later setting of this row uses.
                CapabilityDefinition ptzEnabledCapability = device.Definition.PtzSettings.Capabilities.FindByTypeReferenceId(TypeReferenceIds.PtzEnabled);
                if (ptzEnabledCapability != null)
                {
                    string oldPtzEnabledString = device.Settings.Get(ptzEnabledCapability.Hwid.Text, ptzEnabledCapability.Name);
                    string newPtzEnabledString = DefinitionUtility.EncodeTypedValue(ptzEnabledCapability.TypeDefinition.ActiveDataType, row.Cells[ColumnKeys.PtzEnabled].Value);

                    bool oldPtzEnabled = Convert.ToBoolean(oldPtzEnabledString, CultureInfo.InvariantCulture);
                    bool newPtzEnabled = Convert.ToBoolean(newPtzEnabledString, CultureInfo.InvariantCulture);

                    // Forces an update only when PTZ is switched from off to on. For example, old
                    // "false" and new "true" gives true, while old "true" and new "true", or any
                    // switch to off, gives false. When forced, every later setting of the row is
                    // rewritten and resets its dependants even if its value is unchanged.
                    forceUpdateOfDependantSettings = newPtzEnabled && (newPtzEnabled != oldPtzEnabled);

                    // A failure stops the loop, and the remaining rows are left unsaved. Settings
                    // already written for earlier rows and earlier steps of this row stay written.
                    result &= UpdateSetting(device.Settings, ptzEnabledCapability, newPtzEnabledString, forceUpdateOfDependantSettings);
                    if (result == false)
                        break;
                }

                if (_usePtzDeviceId)
                {
                    CapabilityDefinition ptzDeviceIdCapability = device.Definition.PtzSettings.Capabilities.FindByTypeReferenceId(TypeReferenceIds.PtzDeviceId);
                    if (ptzDeviceIdCapability != null)
                    {
                        // The cell value is checked in the current culture because that is how the
                        // grid shows and parses it.
                        if (ptzDeviceIdCapability.ValidateValue(row.Cells[ColumnKeys.PtzDeviceId].Value, CultureInfo.CurrentCulture) == false)
                        {
                            string dialogMessage = string.Empty;
                            TypeContent activeType = ptzDeviceIdCapability.TypeDefinition.GetActiveTypeContent();
                            // The warning text depends on which bounds the data type defines. Both
                            // minvalue and maxvalue give the range message, only one gives the
                            // max-only or min-only message, and none falls back to the generic
                            // message.
                            if (activeType != null && activeType.IsData)
                            {
                                VideoOS.Common.Integration.Definition.Schema.datacontentType dataTypeAttributes = activeType.AsData.Base;
                                if (dataTypeAttributes.minvalue != null && dataTypeAttributes.maxvalue != null)
                                {
                                    dialogMessage = string.Format(CultureInfo.CurrentCulture, VideoServerPtzResources.MsgBoxInvalidPtzDeviceIdMinMax, dataTypeAttributes.minvalue, dataTypeAttributes.maxvalue);
                                }
                                else if (dataTypeAttributes.maxvalue != null)
                                {
                                    dialogMessage = string.Format(CultureInfo.CurrentCulture, VideoServerPtzResources.MsgBoxInvalidPtzDeviceIdMaxOnly, dataTypeAttributes.maxvalue);
                                }
                                else if (dataTypeAttributes.minvalue != null)
                                {
                                    dialogMessage = string.Format(CultureInfo.CurrentCulture, VideoServerPtzResources.MsgBoxInvalidPtzDeviceIdMinOnly, dataTypeAttributes.minvalue);
                                }
                            }
                            if (string.IsNullOrEmpty(dialogMessage))
                            {
                                dialogMessage = VideoServerPtzResources.MsgBoxInvalidPtzDeviceId;
                            }
                            // Moves focus to the bad cell before warning, then returns false so no
                            // later row is saved. Rows processed earlier may already be written.
                            row.Cells[ColumnKeys.PtzDeviceId].Activate();
                            Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, dialogMessage, this);
                            return false;
                        }
                        var dataType = ptzDeviceIdCapability.TypeDefinition.ActiveDataType;
                        // The value is decoded with the current culture and re-encoded, so the
                        // stored string uses the encoding DefinitionUtility applies rather than
                        // the user's number format.
                        var cultureInvariantValue = DefinitionUtility.DecodeTypedValue(dataType, row.Cells[ColumnKeys.PtzDeviceId].Value, CultureInfo.CurrentCulture);
                        var newValue = DefinitionUtility.EncodeTypedValue(dataType, cultureInvariantValue);

                        result &= UpdateSetting(device.Settings, ptzDeviceIdCapability, newValue, forceUpdateOfDependantSettings);
                        if (result == false)
                            break;
                    }
                }

                
                CapabilityDefinition ptzCOMPortCapability = device.Definition.PtzSettings.Capabilities.FindByTypeReferenceId(TypeReferenceIds.PtzComPort);
                if (ptzCOMPortCapability != null)
                {
                    // The cell holds the integer data value of the chosen COM port item, which is
                    // encoded back into the setting's type.
                    string newPtzCOMPortString = DefinitionUtility.EncodeTypedValue(ptzCOMPortCapability.TypeDefinition.ActiveDataType, row.Cells[ColumnKeys.PtzCOMPort].Value);

                    result &= UpdateSetting(device.Settings, ptzCOMPortCapability, newPtzCOMPortString, forceUpdateOfDependantSettings);
                    if (result == false)
                        break;
                }

                
                CapabilityDefinition ptzProtocolCapability = device.Definition.PtzSettings.Capabilities.FindByTypeReferenceId(TypeReferenceIds.PtzProtocol);
                if (ptzProtocolCapability != null)
                {
                    // The old protocol is read before the update so it can be compared afterwards.
                    string oldPtzProtocol = device.Settings.Get(ptzProtocolCapability.Hwid.Text, ptzProtocolCapability.Name);
                    string newPtzProtocolString = DefinitionUtility.EncodeTypedValue(ptzProtocolCapability.TypeDefinition.ActiveDataType, row.Cells[ColumnKeys.PtzProtocol].Value);

                    result &= UpdateSetting(device.Settings, ptzProtocolCapability, newPtzProtocolString, forceUpdateOfDependantSettings);
                    if (result == false)
                        break;

                    // The protocol is read back from settings after writing rather than using
                    // newPtzProtocolString, so the comparison reflects what is actually stored.
                    string newPtzProtocol = device.Settings.Get(ptzProtocolCapability.Hwid.Text, ptzProtocolCapability.Name);
                    // A device is only listed when it had a stored protocol, that protocol
                    // changed, and the device has at least one preset. A null old value, meaning
                    // nothing was stored yet, never counts.
                    if (oldPtzProtocol != null && oldPtzProtocol != newPtzProtocol && device.Presets.Count > 0)
                    {
                        hardwareDevicesWhereProtocolHasBeenChanged.Add(device.Name);
                    }
                }
            }

            // Shown once, and only when every row saved successfully.
            if (result == true && hardwareDevicesWhereProtocolHasBeenChanged.Count > 0)
            {
                Utils.ShowMessageAsInformation(OemResources.Instance.Manager.ApplicationName, VideoServerPtzResources.MsgBoxCheckPresetForDevices, this);
            }

            return result;
        }

        /// <summary>
        /// Starts each top-level setting with a fresh cycle stack. A CircularReferenceException
        /// from the recursion becomes a warning naming the capability, and false is returned, which
        /// makes ValidateAndSave stop.
        /// </summary>
        private bool UpdateSetting(DriverSettings settings, CapabilityDefinition capability, string newValue, bool forceUpdateOfDependantSettings)
        {
            Stack<string> circularRefStack = new Stack<string>();
            try
            {
                return RecursiveUpdateSetting(settings, capability, newValue, circularRefStack, forceUpdateOfDependantSettings);
            }
            catch(CircularReferenceException)
            {
                string dialogMessage = string.Format(CultureInfo.InvariantCulture, VideoServerPtzResources.MsgBoxSettingsHasCircularDependencies, capability.TypeDefinition.DisplayNameResolved);
                Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, dialogMessage, this);
                return false;
            }
        }

        /// <summary>
        /// Writes newValue when the stored value differs, is missing, or the update is forced.
        /// After writing, it finds each dependant listed on the capability by its hwid and resets
        /// it to the default of its active type: an enumeration's defaultvalue, a data type's
        /// defaultvalue, or an empty string. It applies this recursively with the same force flag.
        /// It always returns true, and failure only leaves as an exception.
        /// </summary>
        private bool RecursiveUpdateSetting(DriverSettings settings, CapabilityDefinition capability, string newValue, Stack<string> circularRefStack, bool forceUpdateOfDependantSettings)
        {
            Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0:HH:mm:ss.fff} - RecursiveUpdateSetting. Capability: {1}", DateTime.Now, capability.FullName));
            // The stack holds the capabilities on the current path. For example, if A depends on B
            // and B depends on A, the stack is [A, B] when A comes back. The loop walks the array
            // from its end, so the message lists A then B in root-first order.
            if (circularRefStack.Contains(capability.FullName))
            {
                string errorMessage = "Circular reference detected:";
                string[] callStackArray = circularRefStack.ToArray();
                for (int i = callStackArray.Length - 1; i >= 0; i--)
                {
                    errorMessage += "\n  " + callStackArray[i];
                }
                throw new CircularReferenceException(errorMessage);
            }
            // The push happens after the check and the pop happens at the end, so only the current
            // chain is on the stack. A capability reached twice through separate branches is
            // therefore not reported as a cycle.
            circularRefStack.Push(capability.FullName);

            string oldCapabilityValue = settings.Get(capability.Hwid.Text, capability.Name);
            
            // A null old value means the setting was never stored, so it is always written. If
            // nothing changed and nothing was forced, dependants are left untouched.
            if (forceUpdateOfDependantSettings || oldCapabilityValue == null || oldCapabilityValue != newValue)
            {
                settings.CreateOrUpdate(capability.Hwid.Text, capability.Name, newValue, capability.TypeDefinition.ReferenceId.ToString());

                // Make child updates
                if(capability.Base.dependants != null)
                {
                    foreach (var dependant in capability.Base.dependants)
                    {
                        CapabilitiesCollection collection;
                        DriverSettings depandantSettings;
                        // A dependant whose hwid cannot be parsed or matched is skipped silently,
                        // as is one whose capability name is not in the found collection.
                        if (FindSettingsAndCapabilities(Hwid.ParseHwid(dependant.hwid), out collection, out depandantSettings) == false)
                        {
                            continue;
                        }

                        CapabilityDefinition dependentCapability = collection[dependant.capability];
                        if (dependentCapability == null)
                        {
                            continue;
                        }
                        TypeContent activeTypeContent = dependentCapability.TypeDefinition.GetActiveTypeContent();

                        // The default falls back to an empty string when there is no active type
                        // content, or when a data type has no defaultvalue.
                        string dependentCapabilityDefaultValue = string.Empty;
                        if(activeTypeContent != null)
                        {
                            if(activeTypeContent.IsEnumeration)
                            {
                                dependentCapabilityDefaultValue = activeTypeContent.AsEnumeration.Base.defaultvalue;
                            }
                            else if(activeTypeContent.IsData)
                            {
                                if(activeTypeContent.AsData.Base.defaultvalue != null)
                                    dependentCapabilityDefaultValue = activeTypeContent.AsData.Base.defaultvalue;
                            }
                        }

                        // The result is not checked because the recursion only ever returns true.
                        // A cycle further down escapes as an exception to UpdateSetting.
                        RecursiveUpdateSetting(depandantSettings, dependentCapability, dependentCapabilityDefaultValue, circularRefStack, forceUpdateOfDependantSettings);
                    }
                }
            }

            // When an exception passes through, the pop is skipped. The stack is then simply
            // discarded by UpdateSetting.
            circularRefStack.Pop();
            return true;
        }

        /// <summary>
        /// Maps an hwid to its capabilities collection and to the settings object that stores its
        /// values, comparing hwid text in this order: hardware, hardware PTZ, then for each device
        /// its own hwid, its PTZ hwid and its streams. Hardware-level matches use
        /// _hardware.Settings. Device-level matches use the settings of the device found by the
        /// device hwid. Returns false for a null hwid or when nothing matches.
        /// </summary>
        private bool FindSettingsAndCapabilities(Hwid hwid, out CapabilitiesCollection foundCapabilities, out DriverSettings foundSettings)
        {
            Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0:HH:mm:ss.fff} - FindSettingsAndCapabilities. Hwid: {1}", DateTime.Now, hwid));
            foundCapabilities = null;
            foundSettings = null;

            if (hwid == null)
                return false;

            MainDefinition mainDefinition = _hardware.MainDefinition;
            if(mainDefinition.HardwareDefinition.Hwid.Text == hwid.Text)
            {
                foundCapabilities = mainDefinition.HardwareDefinition.Capabilities;
                foundSettings = _hardware.Settings;
                return true;
            }

            if(mainDefinition.HardwareDefinition.PtzSettings != null && mainDefinition.HardwareDefinition.PtzSettings.Hwid.Text == hwid.Text)
            {
                foundCapabilities = mainDefinition.HardwareDefinition.PtzSettings.Capabilities;
                foundSettings = _hardware.Settings;
                return true;
            }

            foreach (DeviceDefinition deviceDefinition in mainDefinition.HardwareDefinition.DeviceDefinitions)
            {
                if (deviceDefinition.Hwid.Text == hwid.Text)
                {
                    foundCapabilities = deviceDefinition.Capabilities;
                    Device device;
                    // If the hardware has no device for this definition, the search moves on to
                    // the next device definition.
                    if (_hardware.Devices.TryGet(deviceDefinition.Hwid, out device) == false)
                        continue;
                    foundSettings = device.Settings;
                    return true;
                }
                if(deviceDefinition.PtzSettings != null && deviceDefinition.PtzSettings.Hwid.Text == hwid.Text)
                {
                    foundCapabilities = deviceDefinition.PtzSettings.Capabilities;
                    Device device;
                    if (_hardware.Devices.TryGet(deviceDefinition.Hwid, out device) == false)
                        continue;
                    foundSettings = device.Settings;
                    return true;
                }
                foreach (StreamDefinition streamDefinition in deviceDefinition.Streams)
                {
                    if (streamDefinition.Hwid.Text == hwid.Text)
                    {
                        foundCapabilities = streamDefinition.Capabilities;
                        Device device;
                        // Here the continue moves to the next stream of the same device
                        // definition.
                        if (_hardware.Devices.TryGet(deviceDefinition.Hwid, out device) == false)
                            continue;
                        foundSettings = device.Settings;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Reads the hardware-level PTZ capability that switches PTZ device IDs on. Missing PTZ
        /// settings, a missing capability, or any exception, for example a stored string that is
        /// not a boolean, all give false.
        /// </summary>
        private bool UsePtzDeviceId()
        {
            try
            {
                HardwarePtzSettings ptzSettings = _hardware.Definition.PtzSettings;
                if (ptzSettings == null)
                    return false;

                CapabilityDefinition usePtzDeviceIdCapability = ptzSettings.Capabilities.FindByTypeReferenceId(TypeReferenceIds.PtzUsePtzDeviceId);
                if (usePtzDeviceIdCapability == null)
                    return false;

                return Convert.ToBoolean(_hardware.Settings.Get(ptzSettings.Hwid.Text, usePtzDeviceIdCapability.Name), CultureInfo.InvariantCulture);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// These keys must match the column names created in InitializeComponent for both the grid
        /// band and the data source.
        /// </summary>
        private abstract class ColumnKeys
        {
            public const string DeviceId = "XDeviceId";
            public const string DeviceName = "XDeviceName";
            public const string PtzEnabled = "XPtzEnabled";
            public const string PtzDeviceId = "XPtzDeviceId";
            public const string PtzCOMPort = "XPtzCOMPort";
            public const string PtzProtocol = "XPtzProtocol";
            public const string SpaceFill = "XSpaceFill";
            public const string DeviceType = "XDeviceType";
            public const string DeviceIndex = "XDeviceIndex";
        }

        private abstract class ValueListKeys
        {
            /// <summary>
            /// Key under which the constructor adds the COM port value list and
            /// RefreshCOMPortValueList finds it again.
            /// </summary>
            public const string COMPorts = "COM Ports";
        }

        /// <summary>
        /// Each item's data value is the port's value converted to an integer, to match the int COM
        /// port column, and its text is the port's name. The Tag keeps the port definition so the
        /// change handlers can read its multipleprotocols flag.
        /// </summary>
        private void RefreshCOMPortValueList()
        {
            var comPortValueList = deviceGrid.DisplayLayout.ValueLists[ValueListKeys.COMPorts];
            // Clearing first keeps ports from an earlier selection or refresh out of the list.
            comPortValueList.ResetValueListItems();

            foreach (var guiDefinedPort in _hardware.Definition.PtzSettings.Base.comports)
            {
                comPortValueList.ValueListItems.Add(Convert.ToInt32(guiDefinedPort.value, CultureInfo.InvariantCulture), guiDefinedPort.name).Tag = guiDefinedPort;
            }
        }

        /// <summary>
        /// Builds a protocol list for one device, because the allowed protocols come from that
        /// device definition's enumeration. Each tag is converted to an integer to match the int
        /// protocol column. An empty list is returned when the device has no PTZ settings, no
        /// protocol capability, or a non-enumeration type.
        /// </summary>
        private ValueList CreateDevicePtzProtocolValueList(DeviceHwid deviceHwid)
        {
            ValueList valueList = new ValueList();


            DeviceDefinition deviceDefinition = _hardware.MainDefinition.HardwareDefinition.DeviceDefinitions[deviceHwid];

            if (deviceDefinition.PtzSettings == null)
                return valueList;

            CapabilityDefinition ptzProtocolDefinition = deviceDefinition.PtzSettings.Capabilities.FindByTypeReferenceId(TypeReferenceIds.PtzProtocol);
            if (ptzProtocolDefinition == null)
                return valueList;

            TypeContent activeTypeContent = ptzProtocolDefinition.TypeDefinition.GetActiveTypeContent();
            if (activeTypeContent == null || activeTypeContent.IsEnumeration == false)
                return valueList;
            
            foreach (var enumValueType in activeTypeContent.AsEnumeration.GetActiveEnumerationValues())
            {
                valueList.ValueListItems.Add(Convert.ToInt32(enumValueType.tag, CultureInfo.InvariantCulture), enumValueType.displayname.Resolve());
            }

            return valueList;
        }

        private void RefreshDeviceRows()
        {
            // Make sure the ValueChanged event does not fire while populating the grid.
            deviceGrid.EventManager.AllEventsEnabled = false;

            // Removes all rows before refilling, so a refresh never duplicates devices.
            deviceGridDataSource.Rows.SetCount(0);

            // Fill data
            foreach (Device theDevice in _hardware.Devices)
            {
                UltraDataRow row = null;
                try
                {
                    // A device gets a row only when its PTZ settings have a bool enabled
                    // capability, int COM port and int protocol capabilities, and, when
                    // _usePtzDeviceId is set, an int device ID capability. If any of these is
                    // missing, the device is skipped without a trace.
                    if (theDevice.Definition.PtzSettings == null)
                        continue;

                    CapabilityDefinition ptzEnabledCapability = theDevice.Definition.PtzSettings.Capabilities.FindByTypeReferenceId(TypeReferenceIds.PtzEnabled);
                    if (ptzEnabledCapability == null || ptzEnabledCapability.TypeDefinition.ActiveDataType != Schema.datatype.@bool)
                        continue;
                    
                    CapabilityDefinition ptzDeviceIdCapability = null;
                    if(_usePtzDeviceId)
                    {
                        ptzDeviceIdCapability = theDevice.Definition.PtzSettings.Capabilities.FindByTypeReferenceId(TypeReferenceIds.PtzDeviceId);
                        if (ptzDeviceIdCapability == null || ptzDeviceIdCapability.TypeDefinition.ActiveDataType != Schema.datatype.@int)
                            continue;
                    }

                    CapabilityDefinition ptzCOMPortCapability = theDevice.Definition.PtzSettings.Capabilities.FindByTypeReferenceId(TypeReferenceIds.PtzComPort);
                    if (ptzCOMPortCapability == null || ptzCOMPortCapability.TypeDefinition.ActiveDataType != Schema.datatype.@int)
                        continue;

                    CapabilityDefinition ptzProtocolCapabilityDefinition = theDevice.Definition.PtzSettings.Capabilities.FindByTypeReferenceId(TypeReferenceIds.PtzProtocol);
                    if (ptzProtocolCapabilityDefinition == null || ptzProtocolCapabilityDefinition.TypeDefinition.ActiveDataType != Schema.datatype.@int)
                        continue;
                    
                    // The row is added only after all capability checks pass, but the conversions
                    // below can still throw, which the catch handles.
                    row = deviceGridDataSource.Rows.Add();
                    row[ColumnKeys.DeviceId] = theDevice.ID;
                    row[ColumnKeys.DeviceName] = theDevice.Name;
                    row[ColumnKeys.PtzEnabled] = Convert.ToBoolean(theDevice.Settings.Get(theDevice.Definition.PtzSettings.Hwid.Text, ptzEnabledCapability.Name), CultureInfo.InvariantCulture);
                    if (_usePtzDeviceId)
                    {
                        row[ColumnKeys.PtzDeviceId] = Convert.ToInt32(theDevice.Settings.Get(theDevice.Definition.PtzSettings.Hwid.Text, ptzDeviceIdCapability.Name), CultureInfo.InvariantCulture);
                    }
                    row[ColumnKeys.PtzCOMPort] = Convert.ToInt32(theDevice.Settings.Get(theDevice.Definition.PtzSettings.Hwid.Text, ptzCOMPortCapability.Name), CultureInfo.InvariantCulture);
                    row[ColumnKeys.PtzProtocol] = Convert.ToInt32(theDevice.Settings.Get(theDevice.Definition.PtzSettings.Hwid.Text, ptzProtocolCapabilityDefinition.Name), CultureInfo.InvariantCulture);
                    
                    row[ColumnKeys.DeviceType] = theDevice.DeviceType;
                    row[ColumnKeys.DeviceIndex] = theDevice.Index;
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0:HH:mm:ss.fff} - RefreshDeviceRows. Device: {1} skipped: {2}", DateTime.Now, theDevice.Name, ex.Message));
                    // Removes the half-filled row so the grid never shows a device with default
                    // values. For example, a stored protocol string that Convert.ToInt32 cannot
                    // parse removes that device's row, and its name is traced.
                    if (row != null)
                        deviceGridDataSource.Rows.RemoveAt(row.Index);
                }
            }

            // Update dynamic UI settings.
            foreach (UltraGridRow row in deviceGrid.Rows)
            {
                // The hidden DeviceType and DeviceIndex columns rebuild the device hwid used to
                // find its definition and protocol choices.
                DeviceHwid deviceHwid = new DeviceHwid((string)row.Cells[ColumnKeys.DeviceType].Value, (int)row.Cells[ColumnKeys.DeviceIndex].Value);
                row.Cells[ColumnKeys.PtzProtocol].ValueList = CreateDevicePtzProtocolValueList(deviceHwid);
                // Applies the edit locks that match the stored enabled flag, so disabled devices
                // start with read-only PTZ cells.
                UpdateRowAccordingToEnabledState(row, Convert.ToBoolean(row.Cells[ColumnKeys.PtzEnabled].Value, CultureInfo.InvariantCulture));
            }
            
            // Make sure the ValueChanged event is enabled again
            deviceGrid.EventManager.AllEventsEnabled = true;
        }


        #region [Event Handling]

        private void deviceGrid_CellChange(object sender, CellEventArgs e)
        {
            // Any edit marks the tab dirty, even one that leaves the value unchanged.
            SetDirty();
            if (e.Cell.Column.Key == ColumnKeys.PtzEnabled)
            {
                HandlePtzEnabledCheckChanged(e);
            }
            // The enabled check is a separate if, so the COM port and protocol branches are still
            // tested after it.
            if (e.Cell.Column.Key == ColumnKeys.PtzCOMPort)
            {
                HandleCOMPortSelectionChanged(e);
            }
            else if(e.Cell.Column.Key == ColumnKeys.PtzProtocol)
            {
                HandlePtzProtocolSelectionChanged(e);
            }
        }

        private void HandlePtzEnabledCheckChanged(CellEventArgs e)
        {
            // The new state is read from the check editor because this handler runs during the
            // edit.
            CheckEditor checkEditor = e.Cell.EditorResolved as CheckEditor;
            if (checkEditor == null)
                return;

            UpdateRowAccordingToEnabledState(e.Cell.Row, checkEditor.CheckState == CheckState.Checked);
            // After the enabled state changes, this row's protocol is aligned with another row
            // that uses the same COM port.
            SyncProtocolWithOtherRowOnSameComPort(e.Cell.Row, (int)e.Cell.Row.Cells[ColumnKeys.PtzCOMPort].Value);
        }

        /// <summary>
        /// Enabled restores each cell's activation to its column's default, and disabled locks the
        /// three PTZ cells as NoEdit. The name and enabled cells are never changed here.
        /// </summary>
        private static void UpdateRowAccordingToEnabledState(UltraGridRow row, bool enabled)
        {
            if(enabled)
            {
                // Make PTZ device ID, COM port and protocol editable
                row.Cells[ColumnKeys.PtzDeviceId].Activation = row.Cells[ColumnKeys.PtzDeviceId].Column.CellActivation;
                row.Cells[ColumnKeys.PtzCOMPort].Activation = row.Cells[ColumnKeys.PtzCOMPort].Column.CellActivation;
                row.Cells[ColumnKeys.PtzProtocol].Activation = row.Cells[ColumnKeys.PtzProtocol].Column.CellActivation;
            }
            else
            {
                // Make PTZ device ID, COM port and protocol read only
                row.Cells[ColumnKeys.PtzDeviceId].Activation = Activation.NoEdit;
                row.Cells[ColumnKeys.PtzCOMPort].Activation = Activation.NoEdit;
                row.Cells[ColumnKeys.PtzProtocol].Activation = Activation.NoEdit;
            }
        }

        private void HandleCOMPortSelectionChanged(CellEventArgs e)
        {
            ValueListItem selectedListItem = GetSelectedListItemForCell(e.Cell);
            if (selectedListItem == null)
                return;

            Schema.ptzcomportType selectedPort = selectedListItem.Tag as Schema.ptzcomportType;
            // No matching item Tag, or a port that allows multiple protocols, means no alignment
            // is needed.
            if(selectedPort == null || selectedPort.multipleprotocols == true)
            {
                // Different protocols are encouraged on the selected COM-port. No need to SyncProtocol.
                return;
            }
            
            // The selected item's data value is used because it holds the newly chosen port, while
            // the cell Value may still hold the old one.
            SyncProtocolWithOtherRowOnSameComPort(e.Cell.Row, (int)selectedListItem.DataValue);
        }

        /// <summary>
        /// Only the first other row on the same port is used, because the loop breaks after it.
        /// Events are switched off around the assignment so that setting the protocol does not
        /// re-enter deviceGrid_CellChange.
        /// </summary>
        private void SyncProtocolWithOtherRowOnSameComPort(UltraGridRow row, int selectedCOMDataValue)
        {
            // Try find other row that has the selected COM port, but a different original protocol. Set the these protocols equal (same as other row) if found.
            foreach (UltraGridRow theRow in deviceGrid.Rows)
            {
                if (row.Index == theRow.Index)
                    continue;

                if (theRow.Cells[ColumnKeys.PtzCOMPort].Value.Equals(selectedCOMDataValue))
                {
                    if (row.Cells[ColumnKeys.PtzProtocol].Equals(theRow.Cells[ColumnKeys.PtzProtocol]))
                    {
                        // No change needed, keep current protocol
                        break;
                    }

                    // Set the protocol equal (same as other row with same COM port)
                    deviceGrid.EventManager.AllEventsEnabled = false;
                    row.Cells[ColumnKeys.PtzProtocol].Value = theRow.Cells[ColumnKeys.PtzProtocol].Value;
                    deviceGrid.EventManager.AllEventsEnabled = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Copies a newly chosen protocol to every other row on the same COM port, unless that port
        /// allows multiple protocols.
        /// </summary>
        private void HandlePtzProtocolSelectionChanged(CellEventArgs e)
        {
            // Set all ptzProtocol cells with the same COM-port equal. Not possible to change this setting for a COM-port with one or more devices that does not support multipple protocols.

            ValueListItem newSelectedProtocolListItem = GetSelectedListItemForCell(e.Cell);
            if (newSelectedProtocolListItem == null)
                return;

            // The port item is found by the row's stored COM port value, since it is the protocol
            // cell that is being edited.
            ValueListItem selectedCOMPortListItem = GetSelectedCOMPortListItemForRow(e.Cell.Row);
            if (selectedCOMPortListItem == null)
                return;

            Schema.ptzcomportType selectedPort = selectedCOMPortListItem.Tag as Schema.ptzcomportType;
            if (selectedPort == null || selectedPort.multipleprotocols == true)
            {
                // Different protocols are encouraged on the selected COM-port. No need to sync updated protocol with other channels with same COM-port.
                return;
            }

            foreach (UltraGridRow row in deviceGrid.Rows)
            {
                // For example, if rows 0, 1 and 2 use port 1 and protocol 3 is chosen on row 0,
                // rows 1 and 2 are set to 3 unless they already hold it. Rows on other ports are
                // left alone.
                if (e.Cell.Row.Index != row.Index && row.Cells[ColumnKeys.PtzCOMPort].Value.Equals(e.Cell.Row.Cells[ColumnKeys.PtzCOMPort].Value) && row.Cells[ColumnKeys.PtzProtocol].Value.Equals(newSelectedProtocolListItem.DataValue) == false)
                {
                    System.Diagnostics.Trace.WriteLine("Changing PTZ for current row (PTZ changed for other row)");
                    // Events are switched off around the assignment so the change does not run
                    // this handler again for the other row.
                    deviceGrid.EventManager.AllEventsEnabled = false;
                    row.Cells[ColumnKeys.PtzProtocol].Value = newSelectedProtocolListItem.DataValue;
                    deviceGrid.EventManager.AllEventsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Returns null when the cell has no value list. Otherwise it returns the list's current
        /// selection, which during an edit reflects the user's new choice.
        /// </summary>
        private static ValueListItem GetSelectedListItemForCell(UltraGridCell cell)
        {
            if (cell.ValueListResolved == null)
                return null;

            return ((ValueList)cell.ValueListResolved).SelectedItem as ValueListItem;
        }

        /// <summary>
        /// Looks up the item matching the row's stored COM port value, so its Tag can be read even
        /// when the cell is not being edited.
        /// </summary>
        private static ValueListItem GetSelectedCOMPortListItemForRow(UltraGridRow row)
        {
            var cell = row.Cells[ColumnKeys.PtzCOMPort];
            var valueList = cell.ValueListResolved as ValueList;
            if (valueList == null)
                return null;

            return valueList.FindByDataValue(row.Cells[ColumnKeys.PtzCOMPort].Value);
        }

        /// <summary>
        /// This string property is used by the framework when help is needed (Help - F1)
        /// </summary>
        public override string HelpTopic => "Device_PTZ";

        /// <summary>
        /// Replaces each column header with its resource caption when the grid initializes its
        /// layout, including the hidden columns.
        /// </summary>
        private void deviceGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Translate column headers.
            e.Layout.Bands[0].Columns[ColumnKeys.DeviceId].Header.Caption = VideoServerPtzResources.DeviceIdHeaderCaption;
            e.Layout.Bands[0].Columns[ColumnKeys.DeviceName].Header.Caption = VideoServerPtzResources.DeviceHeaderCaption;
            e.Layout.Bands[0].Columns[ColumnKeys.PtzEnabled].Header.Caption = VideoServerPtzResources.EnablePtzHeaderCaption;
            e.Layout.Bands[0].Columns[ColumnKeys.PtzDeviceId].Header.Caption = VideoServerPtzResources.DevicePtzIDHeaderCaption;
            e.Layout.Bands[0].Columns[ColumnKeys.PtzCOMPort].Header.Caption = VideoServerPtzResources.COMPortHeaderCaption;
            e.Layout.Bands[0].Columns[ColumnKeys.PtzProtocol].Header.Caption = VideoServerPtzResources.ProtocolHeaderCaption;
            e.Layout.Bands[0].Columns[ColumnKeys.DeviceType].Header.Caption = VideoServerPtzResources.DeviceTypeHeaderCaption;
            e.Layout.Bands[0].Columns[ColumnKeys.DeviceIndex].Header.Caption = VideoServerPtzResources.DeviceIndexHeaderCaption;
            e.Layout.Bands[0].Columns[ColumnKeys.SpaceFill].Header.Caption = VideoServerPtzResources.SpaceFillHeaderCaption;
        }
        #endregion

        /// <summary>
        /// Disposes the designer container, which owns the data source, before the base control's
        /// cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the grid with one band whose column keys match ColumnKeys, binds it to a data
        /// source with typed columns (Guid id, bool enabled, int COM port, protocol and index),
        /// sets the fixed visual layout, and places the grid inside the group box on this control.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlVideoServerPtz));
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            UltraGridBand ultraGridBand1 = new UltraGridBand("Band 0", -1);
            UltraGridColumn ultraGridColumn10 = new UltraGridColumn("XDeviceId");
            UltraGridColumn ultraGridColumn11 = new UltraGridColumn("XDeviceName");
            UltraGridColumn ultraGridColumn12 = new UltraGridColumn("XPtzEnabled");
            UltraGridColumn ultraGridColumn13 = new UltraGridColumn("XPtzDeviceId");
            UltraGridColumn ultraGridColumn14 = new UltraGridColumn("XPtzCOMPort");
            UltraGridColumn ultraGridColumn15 = new UltraGridColumn("XPtzProtocol");
            UltraGridColumn ultraGridColumn16 = new UltraGridColumn("XDeviceType");
            UltraGridColumn ultraGridColumn17 = new UltraGridColumn("XDeviceIndex");
            UltraGridColumn ultraGridColumn18 = new UltraGridColumn("XSpaceFill", 0);
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            UltraDataColumn ultraDataColumn1 = new UltraDataColumn("XDeviceId");
            UltraDataColumn ultraDataColumn2 = new UltraDataColumn("XDeviceName");
            UltraDataColumn ultraDataColumn3 = new UltraDataColumn("XPtzEnabled");
            UltraDataColumn ultraDataColumn4 = new UltraDataColumn("XPtzDeviceId");
            UltraDataColumn ultraDataColumn5 = new UltraDataColumn("XPtzCOMPort");
            UltraDataColumn ultraDataColumn6 = new UltraDataColumn("XPtzProtocol");
            UltraDataColumn ultraDataColumn7 = new UltraDataColumn("XDeviceType");
            UltraDataColumn ultraDataColumn8 = new UltraDataColumn("XDeviceIndex");
            deviceGrid = new UltraGrid();
            deviceGridDataSource = new UltraDataSource(components);
            devicesGroupBox = new GroupBox();
            ((System.ComponentModel.ISupportInitialize)deviceGrid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)deviceGridDataSource).BeginInit();
            devicesGroupBox.SuspendLayout();
            SuspendLayout();
            // 
            // deviceGrid
            // 
            resources.ApplyResources(deviceGrid, "deviceGrid");
            deviceGrid.DataSource = deviceGridDataSource;
            appearance13.BackColor = SystemColors.Window;
            appearance13.BorderColor = SystemColors.InactiveCaption;
            resources.ApplyResources(appearance13.FontData, "appearance13.FontData");
            resources.ApplyResources(appearance13, "appearance13");
            appearance13.ForceApplyResources = "FontData|";
            deviceGrid.DisplayLayout.Appearance = appearance13;
            deviceGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ExtendLastColumn;
            ultraGridColumn10.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            resources.ApplyResources(ultraGridColumn10.Header, "ultraGridColumn10.Header");
            ultraGridColumn10.Header.VisiblePosition = 0;
            ultraGridColumn10.Hidden = true;
            ultraGridColumn10.RegexPattern = Properties.Forms.DialogDetectHardwareInfoStatusColumnHeader;
            ultraGridColumn10.ForceApplyResources = "Header";
            ultraGridColumn11.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn11.CellActivation = Activation.Disabled;
            resources.ApplyResources(ultraGridColumn11.Header, "ultraGridColumn11.Header");
            ultraGridColumn11.Header.VisiblePosition = 1;
            ultraGridColumn11.SortIndicator = Infragistics.Win.UltraWinGrid.SortIndicator.Disabled;
            ultraGridColumn11.TabStop = false;
            ultraGridColumn11.ForceApplyResources = "Header";
            ultraGridColumn12.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            resources.ApplyResources(ultraGridColumn12.Header, "ultraGridColumn12.Header");
            ultraGridColumn12.Header.VisiblePosition = 2;
            ultraGridColumn12.SortIndicator = Infragistics.Win.UltraWinGrid.SortIndicator.Disabled;
            ultraGridColumn12.ForceApplyResources = "Header";
            ultraGridColumn13.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn13.DefaultCellValue = Properties.Forms.DialogDetectHardwareInfoStatusColumnHeader;
            ultraGridColumn13.FormulaErrorValue = Properties.Forms.DialogDetectHardwareInfoStatusColumnHeader;
            resources.ApplyResources(ultraGridColumn13.Header, "ultraGridColumn13.Header");
            ultraGridColumn13.Header.VisiblePosition = 3;
            ultraGridColumn13.MaskInput = Properties.Forms.DialogDetectHardwareInfoStatusColumnHeader;
            ultraGridColumn13.Nullable = Infragistics.Win.UltraWinGrid.Nullable.EmptyString;
            ultraGridColumn13.SortIndicator = Infragistics.Win.UltraWinGrid.SortIndicator.Disabled;
            ultraGridColumn13.ForceApplyResources = "Header";
            ultraGridColumn14.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn14.ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;
            resources.ApplyResources(ultraGridColumn14.Header, "ultraGridColumn14.Header");
            ultraGridColumn14.Header.VisiblePosition = 4;
            ultraGridColumn14.SortIndicator = Infragistics.Win.UltraWinGrid.SortIndicator.Disabled;
            ultraGridColumn14.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
            ultraGridColumn14.ForceApplyResources = "Header";
            ultraGridColumn15.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn15.ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;
            resources.ApplyResources(ultraGridColumn15.Header, "ultraGridColumn15.Header");
            ultraGridColumn15.Header.VisiblePosition = 5;
            ultraGridColumn15.SortIndicator = Infragistics.Win.UltraWinGrid.SortIndicator.Disabled;
            ultraGridColumn15.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
            ultraGridColumn15.ForceApplyResources = "Header";
            ultraGridColumn16.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn16.Header.VisiblePosition = 6;
            ultraGridColumn16.Hidden = true;
            ultraGridColumn17.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn17.Header.VisiblePosition = 7;
            ultraGridColumn17.Hidden = true;
            ultraGridColumn18.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn18.CellActivation = Activation.NoEdit;
            ultraGridColumn18.Header.Caption = Properties.Forms.DialogDetectHardwareInfoStatusColumnHeader;
            ultraGridColumn18.Header.VisiblePosition = 8;
            ultraGridColumn18.MinWidth = 1;
            ultraGridColumn18.TabStop = false;
            ultraGridColumn18.Width = 1;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn10,
            ultraGridColumn11,
            ultraGridColumn12,
            ultraGridColumn13,
            ultraGridColumn14,
            ultraGridColumn15,
            ultraGridColumn16,
            ultraGridColumn17,
            ultraGridColumn18});
            deviceGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            deviceGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            deviceGrid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance14.BackColor = SystemColors.ActiveBorder;
            appearance14.BackColor2 = SystemColors.ControlDark;
            appearance14.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance14.BorderColor = SystemColors.Window;
            resources.ApplyResources(appearance14.FontData, "appearance14.FontData");
            resources.ApplyResources(appearance14, "appearance14");
            appearance14.ForceApplyResources = "FontData|";
            deviceGrid.DisplayLayout.GroupByBox.Appearance = appearance14;
            appearance15.ForeColor = SystemColors.GrayText;
            resources.ApplyResources(appearance15.FontData, "appearance15.FontData");
            resources.ApplyResources(appearance15, "appearance15");
            appearance15.ForceApplyResources = "FontData|";
            deviceGrid.DisplayLayout.GroupByBox.BandLabelAppearance = appearance15;
            deviceGrid.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance16.BackColor = SystemColors.ControlLightLight;
            appearance16.BackColor2 = SystemColors.Control;
            appearance16.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance16.ForeColor = SystemColors.GrayText;
            resources.ApplyResources(appearance16.FontData, "appearance16.FontData");
            resources.ApplyResources(appearance16, "appearance16");
            appearance16.ForceApplyResources = "FontData|";
            deviceGrid.DisplayLayout.GroupByBox.PromptAppearance = appearance16;
            deviceGrid.DisplayLayout.MaxColScrollRegions = 1;
            deviceGrid.DisplayLayout.MaxRowScrollRegions = 1;
            appearance17.BackColor = SystemColors.Window;
            appearance17.BorderColor = Color.Silver;
            appearance17.ForeColor = SystemColors.ControlText;
            resources.ApplyResources(appearance17.FontData, "appearance17.FontData");
            resources.ApplyResources(appearance17, "appearance17");
            appearance17.ForceApplyResources = "FontData|";
            deviceGrid.DisplayLayout.Override.ActiveCellAppearance = appearance17;
            appearance18.BackColor = SystemColors.Window;
            appearance18.BorderColor = Color.Silver;
            appearance18.ForeColor = SystemColors.ControlText;
            resources.ApplyResources(appearance18.FontData, "appearance18.FontData");
            resources.ApplyResources(appearance18, "appearance18");
            appearance18.ForceApplyResources = "FontData|";
            deviceGrid.DisplayLayout.Override.ActiveRowAppearance = appearance18;
            deviceGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            deviceGrid.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            deviceGrid.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            deviceGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            deviceGrid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
            deviceGrid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            deviceGrid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance19.BackColor = SystemColors.Window;
            resources.ApplyResources(appearance19.FontData, "appearance19.FontData");
            resources.ApplyResources(appearance19, "appearance19");
            appearance19.ForceApplyResources = "FontData|";
            deviceGrid.DisplayLayout.Override.CardAreaAppearance = appearance19;
            appearance20.BorderColor = Color.Silver;
            appearance20.ForeColor = SystemColors.ControlText;
            appearance20.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            resources.ApplyResources(appearance20.FontData, "appearance20.FontData");
            resources.ApplyResources(appearance20, "appearance20");
            appearance20.ForceApplyResources = "FontData|";
            deviceGrid.DisplayLayout.Override.CellAppearance = appearance20;
            deviceGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            deviceGrid.DisplayLayout.Override.CellPadding = 0;
            appearance21.BackColor = SystemColors.Control;
            appearance21.BackColor2 = SystemColors.ControlDark;
            appearance21.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance21.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance21.BorderColor = SystemColors.Window;
            resources.ApplyResources(appearance21.FontData, "appearance21.FontData");
            resources.ApplyResources(appearance21, "appearance21");
            appearance21.ForceApplyResources = "FontData|";
            deviceGrid.DisplayLayout.Override.GroupByRowAppearance = appearance21;
            resources.ApplyResources(appearance22, "appearance22");
            resources.ApplyResources(appearance22.FontData, "appearance22.FontData");
            appearance22.ForceApplyResources = "FontData|";
            deviceGrid.DisplayLayout.Override.HeaderAppearance = appearance22;
            deviceGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            deviceGrid.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance23.BackColor = SystemColors.Window;
            appearance23.BorderColor = Color.Silver;
            appearance23.ForeColor = SystemColors.ControlText;
            resources.ApplyResources(appearance23.FontData, "appearance23.FontData");
            resources.ApplyResources(appearance23, "appearance23");
            appearance23.ForceApplyResources = "FontData|";
            deviceGrid.DisplayLayout.Override.RowAppearance = appearance23;
            deviceGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            deviceGrid.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Fixed;
            appearance24.BackColor = SystemColors.ControlLight;
            resources.ApplyResources(appearance24.FontData, "appearance24.FontData");
            resources.ApplyResources(appearance24, "appearance24");
            appearance24.ForceApplyResources = "FontData|";
            deviceGrid.DisplayLayout.Override.TemplateAddRowAppearance = appearance24;
            deviceGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            deviceGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            deviceGrid.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControlOnLastCell;
            deviceGrid.Name = "deviceGrid";
            deviceGrid.InitializeLayout += new InitializeLayoutEventHandler(deviceGrid_InitializeLayout);
            // 
            // deviceGridDataSource
            // 
            ultraDataColumn1.DataType = typeof(Guid);
            ultraDataColumn2.AllowDBNull = Infragistics.Win.DefaultableBoolean.False;
            ultraDataColumn2.DefaultValue = Properties.Forms.DialogDetectHardwareInfoStatusColumnHeader;
            ultraDataColumn3.AllowDBNull = Infragistics.Win.DefaultableBoolean.False;
            ultraDataColumn3.DataType = typeof(bool);
            ultraDataColumn3.DefaultValue = false;
            ultraDataColumn4.AllowDBNull = Infragistics.Win.DefaultableBoolean.False;
            ultraDataColumn4.DefaultValue = "0";
            ultraDataColumn5.AllowDBNull = Infragistics.Win.DefaultableBoolean.False;
            ultraDataColumn5.DataType = typeof(int);
            ultraDataColumn5.DefaultValue = 0;
            ultraDataColumn6.AllowDBNull = Infragistics.Win.DefaultableBoolean.False;
            ultraDataColumn6.DataType = typeof(int);
            ultraDataColumn6.DefaultValue = 0;
            ultraDataColumn8.DataType = typeof(int);
            deviceGridDataSource.Band.Columns.AddRange(new object[] {
            ultraDataColumn1,
            ultraDataColumn2,
            ultraDataColumn3,
            ultraDataColumn4,
            ultraDataColumn5,
            ultraDataColumn6,
            ultraDataColumn7,
            ultraDataColumn8});
            // 
            // devicesGroupBox
            // 
            devicesGroupBox.Controls.Add(deviceGrid);
            resources.ApplyResources(devicesGroupBox, "devicesGroupBox");
            devicesGroupBox.Name = "devicesGroupBox";
            devicesGroupBox.TabStop = false;
            // 
            // UserControlVideoServerPtz
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(devicesGroupBox);
            Name = "UserControlVideoServerPtz";
            ((System.ComponentModel.ISupportInitialize)deviceGrid).EndInit();
            ((System.ComponentModel.ISupportInitialize)deviceGridDataSource).EndInit();
            devicesGroupBox.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
