/*
 * Lets a rule editor pick one PTZ preset of a single device, and turns a stored pick back into a
 * name or an existence check. The constructor keeps the device as rule source XML. GetChoice,
 * GetDisplayString and ValidateSelectionExists each parse that XML, take its first source id and
 * look the device up again, so a device deleted since construction is noticed on every call. A
 * stored selection is the preset Id as text. That same string is the key and Tag of the preset's
 * tree node, and it indexes the device's Presets collection.
 */
using Infragistics.Win.UltraWinTree;
using System;
using System.Globalization;
using System.Windows.Forms;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Picker for device right click rule editor
    /// </summary>
    public class PickerPreset : IPicker
    {
        ConfigurationManager configurationManager;
        ImageList imageList;
        /// <summary>
        /// Rule source XML for the device, not a device object. Every public method parses it
        /// again.
        /// </summary>
        string selectedDevice;

        /// <summary>
        /// Create a PickerPreset
        /// </summary>
        /// <param name="configurationManager">ConfigurationManager for accessing preset configuration</param>
        /// <param name="imageList">Images for overlay</param>
        /// <param name="selectedDevice">The device to pick preset for</param>
        public PickerPreset(ConfigurationManager configurationManager, ImageList imageList, string selectedDevice)
        {
            this.imageList = imageList;
            this.configurationManager = configurationManager;
            this.selectedDevice = selectedDevice;
        }

        #region IPicker Members

        /// <summary>
        /// Show a selection dialog, using selection as last selection
        /// </summary>
        /// <param name="selection">previous selection</param>
        /// <returns>New selection, unchanged if user cancelled</returns>
        public string GetChoice(string selection)
        {
            var helper = RuleXmlHelper.SourceXmlToLists(this.selectedDevice);
            Device selectedDevice = null;
            // Only the first source id counts, and an XML with no source ids fails at index 0.
            Guid deviceId = helper.SourceListAsGuids[0];
            
            try
            {
                // A not-found exception is swallowed, so a null selectedDevice stands for a
                // missing device in both cases.
                selectedDevice = configurationManager.FindDeviceByDeviceId(deviceId);
            }
            catch (ConfigurationItemNotFoundException)
            {
            }

            if (selectedDevice == null)
            {   
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxPickerNoDevicesSelected, null);
                // For a missing device the caller gets an empty string rather than the previous
                // selection.
                return string.Empty;
            }

            using (DialogGenericTree dialog = new DialogGenericTree(imageList, Pickers.PickPreset, "DialogPresets"))
            {
                // The tree is filled first so the preset node keys exist before SelectNodeByKey
                // runs.
                FillTree(dialog.Tree, selectedDevice);

                if (!string.IsNullOrEmpty(selection))
                {
                    string presetId = selection;
                    // Presets are indexed by the Id string itself. A preset that no longer exists
                    // gives null and leaves nothing preselected.
                    PtzPreset selectedPreset = selectedDevice.Presets[presetId];
                    if (selectedPreset != null)
                    {
                        dialog.SelectNodeByKey(selectedPreset.Id.ToString());
                    }
                }

                if (dialog.ShowDialog() == DialogResult.OK && dialog.Tree.SelectedNodes.Count > 0)
                {
                    // Only preset nodes carry a string Tag, set in CreatePresetNode. The device
                    // root's Tag is a Device, so selecting the root keeps the previous selection.
                    if (dialog.Tree.SelectedNodes[0].Tag is string)
                    {
                        selection = (string)dialog.Tree.SelectedNodes[0].Tag;
                    }
                }
            }

            return selection;
        }

        /// <summary>
        /// gets a display string for the given selection
        /// </summary>
        /// <param name="selection">The string returned by GetChoice</param>
        /// <returns>The display string</returns>
        public string GetDisplayString(string selection)
        {
            string displayString = "";

            string presetId = selection;

            var helper = RuleXmlHelper.SourceXmlToLists(this.selectedDevice);
            Device selectedDevice = null;
            // The device is resolved again here instead of being cached, so the display text
            // follows the current configuration.
            Guid deviceId = helper.SourceListAsGuids[0];

            try
            {
                selectedDevice = configurationManager.FindDeviceByDeviceId(deviceId);
            }
            catch (ConfigurationItemNotFoundException)
            {
            }

            // There are two fallback texts: DeletedDevice when the device is gone, and
            // DeletedPreset when the device exists but the preset Id is no longer among its
            // presets.
            if (selectedDevice != null)
            {
                PtzPreset preset = selectedDevice.Presets[presetId];
                if (preset != null)
                {
                    displayString = preset.Name;

                }
                else
                {
                    displayString = Pickers.DeletedPreset;
                }
            }
            else
            {
                displayString = Pickers.DeletedDevice;
            }

            return displayString;
        }

        /// <summary>
        /// Validate that the string returned by GetChoice does in fact specify an existing selection, i.e. that it is not obsolete.
        /// </summary>
        /// <param name="selection">The string returned by GetChoice</param>
        /// <returns></returns>
        public bool ValidateSelectionExists(string selection)
        {
            // Stays false when the device cannot be found, so a missing device counts as an
            // obsolete selection.
            bool found = false;
            string presetId = selection;

            var helper = RuleXmlHelper.SourceXmlToLists(this.selectedDevice);
            Device selectedDevice = null;
            Guid deviceId = helper.SourceListAsGuids[0];
            
            try
            {
                selectedDevice = configurationManager.FindDeviceByDeviceId(deviceId);
            }
            catch (ConfigurationItemNotFoundException)
            {
            }

            if (selectedDevice != null)
            {
                PtzPreset preset = selectedDevice.Presets[presetId];
                found = (preset != null);
            }

            return found;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Clears the tree inside BeginUpdate/EndUpdate so that it holds exactly one root, the
        /// device, and is redrawn once.
        /// </summary>
        void FillTree(UltraTree tree, Device device)
        {
            tree.BeginUpdate();
            tree.Nodes.Clear();
            tree.Nodes.Add(CreateDeviceNode(device));
            tree.EndUpdate();
            tree.Update();
        }

        UltraTreeNode CreateDeviceNode(Device device)
        {
            // The device node is tagged with the Device and expanded so its presets are visible at
            // once.
            UltraTreeNode devicenode = new UltraTreeNode(device.ID.ToString(), device.Name);
            devicenode.Tag = device;
            devicenode.Expanded = true;

            // The icon is taken from the "Camera" registered device type, whatever the device's
            // own type is.
            int cameraImageIndex = configurationManager.RegisteredDeviceTypes["Camera"].PrimaryIconNumber;
            devicenode.Override.NodeAppearance.Image = cameraImageIndex;
            devicenode.Override.ExpandedNodeAppearance.Image = cameraImageIndex;

            FindPresets(device, devicenode);
            return devicenode;
        }

        static void FindPresets(Device device, UltraTreeNode devicenode)
        {
            // Adds one child for each preset, in the order of the device's Presets collection.
            foreach (PtzPreset preset in device.Presets)
            {
                CreatePresetNode(devicenode, preset);
            }
        }

        static void CreatePresetNode(UltraTreeNode parentNode, PtzPreset preset)
        {
            // The same Id string serves as node key, Tag and returned selection, so a stored pick
            // can be preselected and looked up again.
            string key = preset.Id.ToString();
            string s = preset.Name;
            // Numbered presets get their number as a prefix. For example, number 3 named "Door" is
            // shown as "(3) Door".
            if (preset.IsNumbered)
            {
                s = string.Format(CultureInfo.CurrentCulture, "({0}) {1}", preset.Number, preset.Name);
            }
            UltraTreeNode node = new UltraTreeNode(key, s);
            // Until Add succeeds the tree does not hold the node. On any failure the node is
            // disposed here and the exception is passed on to the caller.
            try
            {
                node.Tag = key;

                // Locked and unlocked presets get different icon indices.
                int imageIndex = preset.Locked ? 157 : 44;
                node.Override.NodeAppearance.Image = imageIndex;
                node.Override.ExpandedNodeAppearance.Image = imageIndex;

                parentNode.Nodes.Add(node);
            }
            catch (Exception)
            {
                node.Dispose();
                throw;
            }
        }
        #endregion
    }
}
