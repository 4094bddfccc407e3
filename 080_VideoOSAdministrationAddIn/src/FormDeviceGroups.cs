/*
 * Lets the user pick a device group of one device type from a tree, and create, rename or remove
 * virtual groups before confirming. LoadDeviceGroups must run first: it stores the device type and
 * managers the handlers use and fills the tree. Virtual groups live only in the tree until OK,
 * when each is added under its parent in the configuration, pending changes are saved, and the
 * selected node's group is exposed through SelectedDeviceGroup.
 */
using System;
using System.Windows.Forms;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Administration.Controls;
using VideoOS.Common.Integration.Configuration;
using System.Globalization;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Create/Edit device group membership.
    /// </summary>
    public partial class FormDeviceGroups : HelpForm
    {
        /// <summary>
        /// Set only on OK after a successful save, or when nothing was dirty; it stays null if
        /// saving fails or the dialog is cancelled.
        /// </summary>
        public DeviceGroup SelectedDeviceGroup
        {
            get;
            private set;
        }

        private string _deviceType;
        private IServerConfigurationManager _serverConfigurationManager;
        private ConfigurationManager _configurationManager;

        public FormDeviceGroups()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Load all device groups into the tree is both physical and virtual device groups for the specified device type.
        /// </summary>
        /// <param name="deviceType">Device type.</param>
        /// <param name="serverConfigurationManager">The Server Configuration Manager holding the modifications to the Configuration.</param>
        /// <param name="imageList">Image list to use.</param>
        public void LoadDeviceGroups(string deviceType, IServerConfigurationManager serverConfigurationManager, ImageList imageList)
        {
            if (serverConfigurationManager == null)
            {
                throw new ArgumentNullException("serverConfigurationManager");
            }
            if (imageList == null) throw new ArgumentNullException("imageList");

            this._deviceType = deviceType;
            this._serverConfigurationManager = serverConfigurationManager;
            // Groups added on OK go into this manager, and the server configuration manager's
            // IsDirty and SaveChanges then decide whether anything is saved.
            this._configurationManager = _serverConfigurationManager.ConfigurationManager;


            TreeDeviceGroups.ImageList = imageList;
            TreeDeviceGroups.Load(_configurationManager, _deviceType, DeviceFilters.None, false, true, false, true, true);
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            //Create Virtual Device Groups
            foreach (VirtualDeviceGroupInfoTree virtualDeviceGroup in TreeDeviceGroups.FindAllVirtualGroups())
            {
                DeviceGroups parent = null;

                // Guid.Empty marks a top-level group, added to the root collection. Otherwise the
                // parent is looked up in the configuration, so a virtual parent must already have
                // been added earlier in this loop.
                if (virtualDeviceGroup.ParentID == Guid.Empty)
                {
                    parent = _configurationManager.DeviceGroups;
                }
                else
                {
                    DeviceGroup parentDeviceGroup = _configurationManager.FindDeviceGroupByDeviceGroupId(virtualDeviceGroup.ParentID);
                    parent = parentDeviceGroup.DeviceGroups;
                }

                parent.AddNew(virtualDeviceGroup.ID, virtualDeviceGroup.Name, _deviceType, "", false, false, true);
            }

            if (_serverConfigurationManager.IsDirty)
            {
                // If saving fails, the result becomes Cancel and SelectedDeviceGroup stays unset,
                // so the caller sees a cancelled dialog.
                if (!_serverConfigurationManager.SaveChanges(true))
                {
                    DialogResult = DialogResult.Cancel;
                    return;
                }
            }

            // The node key holds the group's Guid as a string.
            SelectedDeviceGroup = _configurationManager.FindDeviceGroupByDeviceGroupId(new Guid(TreeDeviceGroups.SelectedNodes[0].Key));
        }

        private void btnAddGroup_Click(object sender, EventArgs e)
        {
            Infragistics.Win.UltraWinTree.UltraTreeNode selectedNode = TreeDeviceGroups.SelectedNodes[0];
            // Get the default device group name for the specified device type.
            string deviceTypeDefaultNameByNodeType = Localization.MapDeviceTypeToString(_deviceType, Localization.StringNodeType.NodeDefaultName);
            string newDeviceGroupName = string.Empty;

            // Tries the default name formatted with 1, 2, 3 and so on. For example, if names 1 and
            // 2 already exist under the selected node, 3 is used. If all 9999 are taken, the name
            // for 9999 is used anyway.
            for (int i = 1; i < 10000; i++)
            {
                newDeviceGroupName = string.Format(CultureInfo.CurrentCulture, deviceTypeDefaultNameByNodeType, i);
                if (!TreeDeviceGroups.NodeHasChildWithName(selectedNode, newDeviceGroupName))
                {
                    break; // OK, didn't find the name as a child, so we can proceed
                }
            }

            string nodePathAdded = TreeDeviceGroups.InsertVirtualDeviceGroupInTree(selectedNode, newDeviceGroupName);
            TreeDeviceGroups.SelectNode(nodePathAdded);
            // Editing starts at once so the user can replace the generated name.
            TreeDeviceGroups.SelectedNodes[0].BeginEdit();
        }

        private void btnRenameGroup_Click(object sender, EventArgs e)
        {
            TreeDeviceGroups.SelectedNodes[0].BeginEdit();
        }

        private void btnRemoveGroup_Click(object sender, EventArgs e)
        {
            // The key is read before SelectNode changes the selection. Moving to the parent first
            // keeps the selection on a node that still exists.
            string key = TreeDeviceGroups.SelectedNodes[0].Key;
            TreeDeviceGroups.SelectNode(TreeDeviceGroups.SelectedNodes[0].Parent.Key);
            TreeDeviceGroups.RemoveNodeByKey(key);
            TreeDeviceGroups.Focus();
        }

        private void TreeDeviceGroups_AfterSelect(object sender, Infragistics.Win.UltraWinTree.SelectEventArgs e)
        {
            bool isVirtual = false;
            bool isVisible = false;
            // With nothing selected, both flags stay false, so rename, delete and OK are all
            // disabled. Only virtual groups can be renamed or deleted, and OK is off for
            // IntNodeSort nodes.
            if (TreeDeviceGroups.SelectedNodes.Count > 0)
            {
                isVirtual = TreeDeviceGroups.SelectedNodes[0].Tag is VirtualDeviceGroupInfoTree;
                isVisible = !(TreeDeviceGroups.SelectedNodes[0].Tag is IntNodeSort);
            }

            btnRenameGroup.Enabled = isVirtual;
            btnDeleteGroup.Enabled = isVirtual;
            cmdOK.Enabled = isVisible;
        }
    }
}
