using System;
using System.Windows.Forms;

using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Rule;

using VideoOS.Administration.Client;
using VideoOS.Administration.AddIn.Properties;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Used when selecting one or several IDeviceDefinitionItem'ed items in IDataDefinitionManager Manager
    /// </summary>
    public class PickerTriggerAndDevices : IPicker
    {
        /// <summary>
        /// Create a selection between the triggering device and select devices, e.g. Used in Action Rules (can be compared to the PickerTriggerAndDRARIVEL class)
        /// </summary>
        /// <param name="configurationManager">ConfigurationManager for calls to getDevices</param>
        /// <param name="imageList">ImageList used when showing pictures for devices, may be null</param>
        /// <param name="deviceTypes">Filter used in getDevices</param>
        /// <param name="ptzDevicesOnly">Only display ptz devices (only applicable if Camera device type is selected)</param>
        /// <param name="edgeStorageDevicesOnly">Only display edgestorage devices (only applicable if Camera device type is selected)</param>
        /// <param name="useTriggerDevice"></param>
        /// <param name="useNoneDevice"></param>
        /// <param name="useDevicesFromMetadata"></param>
        /// <param name="oneDeviceOnly">Only enable one device to be selected in the list</param>
        /// <param name="showChildSites">Allow device filtering when selecting devices - show devices located on child sites (Federated Architecture) - only used when not configurationManager==null</param>
        public PickerTriggerAndDevices(ConfigurationManager configurationManager, ImageList imageList, string[] deviceTypes, bool ptzDevicesOnly, bool edgeStorageDevicesOnly, bool useTriggerDevice, bool useNoneDevice, bool useDevicesFromMetadata, bool oneDeviceOnly, bool showChildSites)
        {
            // Trigger, none and metadata choices are handled in this class. Plain device selection
            // is delegated to PickerDevices.
            pickerDevices = new PickerDevices(configurationManager, imageList, deviceTypes, ptzDevicesOnly, edgeStorageDevicesOnly, oneDeviceOnly ? SelectionType.SingleDevice : SelectionType.All, showChildSites);
            this.useTriggerDevice = useTriggerDevice;
            this.useNoneDevice = useNoneDevice;
            this.useDevicesFromMetadata = useDevicesFromMetadata;
        }

        /// <summary>
        /// <see cref="IPicker.GetChoice"/>
        /// </summary>
        public string GetChoice(string selection)
        {
            // With no special choice enabled, the device list is shown directly with no choice
            // dialog.
            if (!useTriggerDevice && !useNoneDevice && !useDevicesFromMetadata)
            {
                string newSelection = selection;
                // Take away trigger device or none device if that is selected
                if (!string.IsNullOrEmpty(selection))
                {
                    // A stored trigger or metadata marker cannot be shown in the device list, so
                    // the list starts empty instead. A none marker is passed through unchanged.
                    if (RuleXmlHelper.SourceIsTriggeringDevice(selection) || RuleXmlHelper.SourceIsDevicesFromMetadata(selection))
                    {
                        newSelection = string.Empty;
                    }
                }
                newSelection = pickerDevices.GetChoice(newSelection);
                // Only change if pickerDevices returned non-null
                if (!string.IsNullOrEmpty(newSelection))
                {
                    selection = newSelection;
                }
            }
            else
            {
                using (DialogTriggerAndDevices dlg = new DialogTriggerAndDevices(useTriggerDevice, useNoneDevice, useDevicesFromMetadata))
                {
                    bool wasTriggeringDevice = false;
                    bool wasNoneDevice = false;
                    bool wasDevicesFromMetadata = false;
                    if (!string.IsNullOrEmpty(selection))
                    {
                        wasDevicesFromMetadata = RuleXmlHelper.SourceIsDevicesFromMetadata(selection);
                        wasTriggeringDevice = RuleXmlHelper.SourceIsTriggeringDevice(selection);
                        // A marker keeps its own choice while that option is enabled; otherwise it
                        // falls back to trigger, then metadata, then device selection.
                        if (wasTriggeringDevice || wasDevicesFromMetadata)
                        {
                            if (useTriggerDevice && (wasTriggeringDevice || !useDevicesFromMetadata))
                                dlg.Selection = DialogTriggerAndDevices.Choice.TriggeringDevice;
                            else if (useDevicesFromMetadata)
                            {
                                dlg.Selection = DialogTriggerAndDevices.Choice.DevicesFromMetadata;
                            }
                            else
                                dlg.Selection = DialogTriggerAndDevices.Choice.SelectDevices;
                        }
                        else
                        {
                            wasNoneDevice = RuleXmlHelper.SourceIsNoneDevice(selection);
                            if (wasNoneDevice)
                                dlg.Selection = DialogTriggerAndDevices.Choice.NoneDevices;
                            else
                                dlg.Selection = DialogTriggerAndDevices.Choice.SelectDevices;
                        }
                    }
                    // If the dialog is cancelled, the original selection is returned unchanged.
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        switch (dlg.Selection)
                        {
                            case DialogTriggerAndDevices.Choice.TriggeringDevice:
                                selection = RuleXmlHelper.TriggeringSourceListXml();
                                break;
                            case DialogTriggerAndDevices.Choice.DevicesFromMetadata:
                                selection = RuleXmlHelper.DevicesFromMetaDataSourceListXml();
                                break;
                            case DialogTriggerAndDevices.Choice.NoneDevices:
                                selection = RuleXmlHelper.NoneDeviceSourceListXml();
                                break;
                            case DialogTriggerAndDevices.Choice.SelectDevices:
                                // Take away trigger device or none device if previously selected
                                if (wasTriggeringDevice || wasNoneDevice || wasDevicesFromMetadata)
                                {
                                    selection = pickerDevices.GetChoice(string.Empty);
                                }
                                else
                                { // Previously selected devices in choice below will be transfered.
                                    selection = pickerDevices.GetChoice(selection);
                                }
                                break;
                        }
                    }
                }
            }
            return selection;
        }

        /// <summary>
        /// <see cref="IPicker.GetDisplayString"/>
        /// </summary>
        public string GetDisplayString(string selection)
        {
            string str = string.Empty;
            // The marker checks run before delegation, because the device picker cannot render
            // marker XML.
            if (RuleXmlHelper.SourceIsTriggeringDevice(selection))
            {
                str = Pickers.TriggeringDevice;
            }
            else if (RuleXmlHelper.SourceIsDevicesFromMetadata(selection))
            {
                str = Pickers.DevicesFromMetaData;
            }
            else if (RuleXmlHelper.SourceIsNoneDevice(selection))
            {
                str = Pickers.NoneDevices;
            }
            else
            {
                str = pickerDevices.GetDisplayString(selection);
            }
            return str;
        }

        /// <summary>
        /// <see cref="IPicker.ValidateSelectionExists"/>
        /// </summary>
        public bool ValidateSelectionExists(string selection)
        {
            bool ok = true;
            // Markers never refer to configuration items, so they always count as existing. Only
            // real device lists are checked.
            if (!RuleXmlHelper.SourceIsTriggeringDevice(selection) && !RuleXmlHelper.SourceIsNoneDevice(selection) && !RuleXmlHelper.SourceIsDevicesFromMetadata(selection))
            {
                ok = pickerDevices.ValidateSelectionExists(selection);
            }
            return ok;
        }
        private IPicker pickerDevices;
        private bool useTriggerDevice;
        private bool useNoneDevice;
        private bool useDevicesFromMetadata;
    }
}
