/*
 * Lets a rule editor pick one patrolling profile that belongs to a single device, and turns a
 * stored pick back into a name or an existence check. The constructor keeps the device as rule
 * source XML. GetChoice parses that XML, takes its first source id, looks up the device, and
 * builds a tree with that device as its only root and its matching profiles as children. A stored
 * selection is a profile Guid as text. GetDisplayString and ValidateSelectionExists resolve it
 * only through the ConfigurationManager's PatrollingProfiles, without looking up the device.
 */
using Infragistics.Win.UltraWinTree;
using System;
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
    public class PickerPatrollingProfile : IPicker
    {
        /// <summary>
        /// Supplies devices, patrolling profiles and the registered device type icons, and is used
        /// by every member of the picker.
        /// </summary>
        ConfigurationManager configurationManager;
        ImageList imageList;
        /// <summary>
        /// Holds rule source XML, not a device object or Guid. GetChoice parses it on every call,
        /// so the device is looked up against the current configuration each time.
        /// </summary>
        string selectedDevice;

        /// <summary>
        /// Create a PickerPatrollingProfile
        /// </summary>
        /// <param name="configurationManager">ConfigurationManager for accessing device configuration</param>
        /// <param name="imageList">Images for overlay</param>
        /// <param name="selectedDevice">The device to pick profile for</param>
        public PickerPatrollingProfile(ConfigurationManager configurationManager, ImageList imageList, string selectedDevice)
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
            // Only the first source id is used, so any further devices in the XML are ignored. If
            // the XML holds no source ids, indexing element 0 fails.
            var helper = RuleXmlHelper.SourceXmlToLists(this.selectedDevice);
            Device selectedDevice = null;
            Guid deviceId = helper.SourceListAsGuids[0];
            
            // A device that no longer exists raises ConfigurationItemNotFoundException. Swallowing
            // it leaves selectedDevice null, so a thrown not-found and a null result both reach
            // the same error branch below.
            try
            {
                selectedDevice = configurationManager.FindDeviceByDeviceId(deviceId);
            }
            catch (ConfigurationItemNotFoundException)
            {
            }

            if (selectedDevice == null)
            {   
                // On a missing device the caller gets an empty string back rather than the
                // previous selection.
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxPickerNoDevicesSelected, null);
                return string.Empty;
            }

            using (DialogGenericTree dialog = new DialogGenericTree(imageList, Pickers.PickProfile, "DialogPatrollingSchema"))
            {
                // The tree is filled before preselection because SelectNodeByKey needs the profile
                // node keys, which are profile ID strings, to exist already.
                FillTree(dialog.Tree, selectedDevice);

                if (!string.IsNullOrEmpty(selection))
                {
                    // The stored selection is parsed as a Guid. If the lookup gives null, for
                    // example for a profile deleted since, no node is preselected and the dialog
                    // still opens.
                    PatrollingProfile selectedProfile = configurationManager.PatrollingProfiles[new Guid(selection)];
                    if (selectedProfile != null)
                    {
                        dialog.SelectNodeByKey(selectedProfile.ID.ToString());
                    }
                }

                // The selection changes only when the user presses OK with a node selected. On
                // cancel, or with nothing selected, the previous string is returned unchanged.
                if (dialog.ShowDialog() == DialogResult.OK && dialog.Tree.SelectedNodes.Count > 0)
                {
                    // The device root node can be selected as well, but its Tag is a Device.
                    // Choosing it therefore keeps the previous selection.
                    if (dialog.Tree.SelectedNodes[0].Tag is PatrollingProfile)
                    {
                        selection = ((PatrollingProfile)dialog.Tree.SelectedNodes[0].Tag).ID.ToString();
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

            // A null lookup means the stored profile is gone, and the DeletedProfile text is shown
            // in place of a name.
            PatrollingProfile patrollingProfile = configurationManager.PatrollingProfiles[new Guid(selection)];
            if (patrollingProfile != null)
            {
                displayString = patrollingProfile.Name;
            }
            else
            {
                displayString = Pickers.DeletedProfile;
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
            PatrollingProfile patrollingProfile = configurationManager.PatrollingProfiles[new Guid(selection)];
            return (patrollingProfile != null);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Clears the tree inside BeginUpdate/EndUpdate so that it ends up with exactly one root,
        /// the device, and is redrawn once.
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
            // The node key is the device ID string and the Tag is the Device itself. The node is
            // expanded so the profile children are visible when the dialog opens.
            UltraTreeNode devicenode = new UltraTreeNode(device.ID.ToString(), device.Name);
            devicenode.Tag = device;
            devicenode.Expanded = true;

            // The icon comes from the "Camera" registered device type, whatever type the device
            // actually is.
            int cameraImageIndex = configurationManager.RegisteredDeviceTypes["Camera"].PrimaryIconNumber;
            devicenode.Override.NodeAppearance.Image = cameraImageIndex;
            devicenode.Override.ExpandedNodeAppearance.Image = cameraImageIndex;

            FindPatrollingProfiles(device, devicenode);
            return devicenode;
        }

        void FindPatrollingProfiles(Device device, UltraTreeNode deviceNode)
        {
            // Scans every patrolling profile in the configuration and keeps those whose IDDevice
            // equals this device's ID. Children appear in the order the Values collection
            // enumerates them.
            foreach (PatrollingProfile ppf in configurationManager.PatrollingProfiles.Values)
            {
                if (ppf.IDDevice == device.ID)
                {
                    CreatePatrollingNode(deviceNode, ppf);
                }
            }
        }

        static void CreatePatrollingNode(UltraTreeNode parentNode, PatrollingProfile profile)
        {
            // The key and the value later returned by GetChoice are both the profile ID string,
            // which is what makes preselection by key work.
            UltraTreeNode patroNode = new UltraTreeNode(profile.ID.ToString(), profile.Name);
            patroNode.Tag = profile;

            int imageIndex = 43;
            patroNode.Override.NodeAppearance.Image = imageIndex;
            patroNode.Override.ExpandedNodeAppearance.Image = imageIndex;

            parentNode.Nodes.Add(patroNode);
        }

        #endregion
    }
}
