using System.Windows.Forms;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Rule;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using System.Collections.Generic;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Used when selecting the triggering source or one or several DRARIVEL sources
    /// </summary>
    public class PickerTriggerAndDRARIVEL : IPicker
    {
        /// <summary>
        /// Create a selection between the triggering source and select DRARIVEL sources, e.g. Used in Bookmark Configurations (can be compared to the PickerTriggerAndDevices class)
        /// </summary>
        public PickerTriggerAndDRARIVEL(IEnumerable<DRARIVELFilter> drarivelFilters, bool useTriggerSource, bool useEmptySource, bool useSourcesFromMetadata, ImageList imageList)
        {
            // The trigger, empty and metadata options reuse the device marker XML from
            // RuleXmlHelper, so they are stored in the same format as device selections.
            pickerDRARIVEL = new PickerDRARIVEL(drarivelFilters, false, imageList);
            this.useTriggerSource = useTriggerSource;
            this.useEmptySource = useEmptySource;
            this.useSourcesFromMetadata = useSourcesFromMetadata;
        }

        /// <summary>
        /// <see cref="IPicker.GetChoice"/>
        /// </summary>
        public string GetChoice(string selection)
        {
            if (!useTriggerSource && !useEmptySource && !useSourcesFromMetadata)
            {
                string newSelection = selection;
                // Take away trigger device or none device if that is selected
                if (!string.IsNullOrEmpty(selection))
                {
                    // A stored trigger or metadata marker is dropped before the source list opens.
                    // An empty marker is passed through unchanged.
                    if (RuleXmlHelper.SourceIsTriggeringDevice(selection) || RuleXmlHelper.SourceIsDevicesFromMetadata(selection))
                    {
                        newSelection = string.Empty;
                    }
                }
                newSelection = pickerDRARIVEL.GetChoice(newSelection);
                // Only change if pickerDevices returned non-null
                if (!string.IsNullOrEmpty(newSelection))
                {
                    selection = newSelection;
                }
            }
            else
            {
                using (DialogTriggerAndDRARIVEL dlg = new DialogTriggerAndDRARIVEL(useTriggerSource, useEmptySource, useSourcesFromMetadata))
                {
                    bool wasTriggeringSource = false;
                    bool wasEmptySource = false;
                    bool wasSourcesFromMetadata = false;
                    if (!string.IsNullOrEmpty(selection))
                    {
                        wasSourcesFromMetadata = RuleXmlHelper.SourceIsDevicesFromMetadata(selection);
                        wasTriggeringSource = RuleXmlHelper.SourceIsTriggeringDevice(selection);
                        // A marker keeps its own choice while that option is enabled; otherwise it
                        // falls back to trigger, then metadata, then source selection.
                        if (wasTriggeringSource || wasSourcesFromMetadata)
                        {
                            if (useTriggerSource && !(wasSourcesFromMetadata && useSourcesFromMetadata))
                                dlg.Choice = DialogTriggerAndDRARIVEL.SourceChoice.TriggeringSource;
                            else if (useSourcesFromMetadata)
                            {
                                dlg.Choice = DialogTriggerAndDRARIVEL.SourceChoice.SourcesFromMetadata;
                            }
                            else
                                dlg.Choice = DialogTriggerAndDRARIVEL.SourceChoice.SelectSources;
                        }
                        else
                        {
                            wasEmptySource = RuleXmlHelper.SourceIsNoneDevice(selection);
                            if (wasEmptySource)
                                dlg.Choice = DialogTriggerAndDRARIVEL.SourceChoice.EmptySources;
                            else
                                dlg.Choice = DialogTriggerAndDRARIVEL.SourceChoice.SelectSources;
                        }
                    }
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        switch (dlg.Choice)
                        {
                            case DialogTriggerAndDRARIVEL.SourceChoice.TriggeringSource:
                                selection = RuleXmlHelper.TriggeringSourceListXml();
                                break;
                            case DialogTriggerAndDRARIVEL.SourceChoice.SourcesFromMetadata:
                                selection = RuleXmlHelper.DevicesFromMetaDataSourceListXml();
                                break;
                            case DialogTriggerAndDRARIVEL.SourceChoice.EmptySources:
                                selection = RuleXmlHelper.NoneDeviceSourceListXml();
                                break;
                            case DialogTriggerAndDRARIVEL.SourceChoice.SelectSources:
                                // Take away trigger device or none device if previously selected
                                if (wasTriggeringSource || wasEmptySource || wasSourcesFromMetadata)
                                {
                                    selection = pickerDRARIVEL.GetChoice(string.Empty);
                                }
                                else
                                { // Previously selected devices in choice below will be transfered.
                                    selection = pickerDRARIVEL.GetChoice(selection);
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
            // The marker checks must come before delegation, because the DRARIVEL picker only
            // understands source lists.
            if (RuleXmlHelper.SourceIsTriggeringDevice(selection))
            {
                str = Pickers.TriggeringSource;
            }
            else if (RuleXmlHelper.SourceIsDevicesFromMetadata(selection))
            {
                str = Pickers.SourcesFromMetaData;
            }
            else if (RuleXmlHelper.SourceIsNoneDevice(selection))
            {
                str = Pickers.EmptySources;
            }
            else
            {
                str = pickerDRARIVEL.GetDisplayString(selection);
            }
            return str;
        }

        /// <summary>
        /// <see cref="IPicker.ValidateSelectionExists"/>
        /// </summary>
        public bool ValidateSelectionExists(string selection)
        {
            bool ok = true;
            // Markers always count as existing. Only explicit DRARIVEL source lists are checked against
            // the sources that exist.
            if (!RuleXmlHelper.SourceIsTriggeringDevice(selection) && !RuleXmlHelper.SourceIsNoneDevice(selection) && !RuleXmlHelper.SourceIsDevicesFromMetadata(selection))
            {
                ok = pickerDRARIVEL.ValidateSelectionExists(selection);
            }
            return ok;
        }
        private IPicker pickerDRARIVEL;
        private bool useTriggerSource;
        private bool useEmptySource;
        private bool useSourcesFromMetadata;
    }
}
