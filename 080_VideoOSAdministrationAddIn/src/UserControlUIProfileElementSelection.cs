/*
 * Lets the user choose which navigation UI elements a management client profile shows, using a
 * checkbox tree. A checked or partly checked node means the element is available; an unchecked one
 * is stored in the profile's SettingsXml as a setting keyed by the node key with the value
 * "Unavailable". Activate fills the tree once and sets its check states from those settings;
 * ValidateAndSave walks the tree and writes the settings back. Check changes spread from a node to
 * its children and parent, and the _loading flag stops changes made by the control itself from
 * marking the page dirty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using VideoOS.Administration.Controls;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;

// ReSharper disable once CheckNamespace
namespace VideoOS.Administration.AddIn
{
    public partial class UserControlUIProfileElementSelection : Client.TabPluginUserControlUIProfile
    {
        /// <summary>
        /// True while the control changes check states itself, so uiElementsTree_AfterCheck skips
        /// SetDirty during that time.
        /// </summary>
        private bool _loading;

        public UserControlUIProfileElementSelection()
        {
            _loading = true;
            InitializeComponent(); 
            _loading = false;
        }

        /// <summary>
        /// The profile is stored even when it is null; the return value only reports whether one
        /// was given.
        /// </summary>
        public override bool AcceptControls(ManagementClientProfile managementClientProfile)
        {
            ManagementClientProfile = managementClientProfile;

            if (managementClientProfile != null)
            {
                uiElementsTree.SetProfileName(UIProfileTree.GetProfileName(managementClientProfile));
                return true;
            }
            return false;
        }

        public override void Activate()
        {
            _loading = true;

            // The tree is filled only on the first activation; later activations keep the nodes
            // and only resync their check states from the profile.
            if (uiElementsTree.Nodes.Count == 0)
            {
                uiElementsTree.ImageList = Client.StaticApp.App.ImageList;
                uiElementsTree.Load(Client.StaticApp.App.NavigationUIItems);

                if (ManagementClientProfile != null)
                {
                    uiElementsTree.SetProfileName(UIProfileTree.GetProfileName(ManagementClientProfile));
                }
            }

            UpdateElementTree();
            
            _loading = false;
        }

        public override void Deactivate()
        {
        }

        /// <summary>
        /// Visits each root node and, recursively, all of its descendants, then reports success in
        /// every case.
        /// </summary>
        public override bool ValidateAndSave()
        {
            foreach(UltraTreeNode node in uiElementsTree.Nodes)
            {
                RenderTreeValidateAndSave(node);
            }
            return true;
        }

        private void RenderTreeValidateAndSave(UltraTreeNode node)
        {
            // Only checkbox nodes map to settings; other nodes are only walked for their children.
            if (node.Override.NodeStyle == NodeStyle.CheckBox)
            {
                // Indeterminate counts as enabled, so a partly checked parent is never stored as
                // unavailable.
                var enabled = node.CheckedState != CheckState.Unchecked;

                // Copy the settingsXml into to the list of settings
                var settings = ClientProfileSettings.GetFromXml(ManagementClientProfile.SettingsXml);

                // Checked nodes lose any setting whose key matches case-insensitively, and
                // unchecked nodes gain one if missing. For example, unchecking node "X" with no
                // "X" setting adds ("X", "Unavailable", false).
                if (enabled)
                {
                    if (settings.Any(f => f.Key.Equals(node.Key, StringComparison.OrdinalIgnoreCase)))
                    {
                        settings.Remove(node.Key);
                    }
                }
                else
                {
                    if (!settings.Any(f => f.Key.Equals(node.Key, StringComparison.OrdinalIgnoreCase)))
                    {
                        settings.Add(new ClientProfileSetting(node.Key, "Unavailable", false));
                    }
                }
                // The XML is rewritten after each checkbox node, and the next node parses it
                // again, so each change builds on the ones made before it.
                ManagementClientProfile.SettingsXml = ClientProfileSettings.GetAsXml(settings);
            }
            foreach (UltraTreeNode childNode in node.Nodes)
            {
                RenderTreeValidateAndSave(childNode);
            }
        }

        /// <summary>
        /// Check changes in the tree that were not saved are replaced by the state read back from
        /// the profile.
        /// </summary>
        public override void RefreshData()
        {
            ManagementClientProfile.Refresh();
            UpdateElementTree();
        }

        /// <summary>
        /// Marks every node as available first, then unchecks each key found in the settings, so
        /// the settings list holds only the unavailable elements.
        /// </summary>
        private void UpdateElementTree()
        {
            try
            {
                uiElementsTree.BeginUpdate();

                uiElementsTree.SelectAll();

                var settings = ClientProfileSettings.GetFromXml(ManagementClientProfile.SettingsXml);

                foreach (var setting in settings)
                {
                    uiElementsTree.UncheckNode(setting.Key);
                }

                uiElementsTree.SetProfileName(UIProfileTree.GetProfileName(ManagementClientProfile));
            }
            finally
            {
                // Kept in finally so the tree resumes drawing even if reading the settings throws.
                uiElementsTree.EndUpdate();
            }
            uiElementsTree.Update();
        }
        
        public override string HelpTopic => "UIProfile_ElementSelection";

        private void cmdSelectAll_Click(object sender, EventArgs e)
        {
            uiElementsTree.SelectAll();
        }

        private void cmdSelectNone_Click(object sender, EventArgs e)
        {
            uiElementsTree.UnselectAll();
        }

        /// <summary>
        /// Passes a check change down to the direct children and then sets the parent to Checked,
        /// Unchecked or Indeterminate from the states of all its children.
        /// </summary>
        private void uiElementsTree_AfterCheck(object sender, NodeEventArgs e)
        {
            if (!_loading)
            {
                SetDirty();
            }
            if (e.TreeNode.Override.NodeStyle == NodeStyle.CheckBox)
            {
                if (e.TreeNode.CheckedState == CheckState.Checked)
                {
                    foreach (UltraTreeNode node in e.TreeNode.Nodes)
                    {
                        node.CheckedState = CheckState.Checked;
                    }
                    // Only a checkbox parent gets a derived state. For example, with children A
                    // checked and B unchecked, checking A leaves the parent Indeterminate.
                    if (e.TreeNode.Parent.Override.NodeStyle == NodeStyle.CheckBox)
                    {
                        bool allOtherChecked = true;
                        foreach (UltraTreeNode node in e.TreeNode.Parent.Nodes)
                        {
                            if (node.CheckedState == CheckState.Unchecked)
                            {
                                allOtherChecked = false;
                                break;
                            }
                        }
                        if (allOtherChecked)
                        {
                            // The parent is assigned only when its state actually changes.
                            if (e.TreeNode.Parent.CheckedState != CheckState.Checked)
                                e.TreeNode.Parent.CheckedState = CheckState.Checked;
                        }
                        else
                        {
                            e.TreeNode.Parent.CheckedState = CheckState.Indeterminate;
                        }

                    }
                }
                else if (e.TreeNode.CheckedState == CheckState.Unchecked)
                {
                    // Mirrors the checked branch: the children are cleared, and the parent becomes
                    // Unchecked only when none of its children is Checked.
                    foreach (UltraTreeNode node in e.TreeNode.Nodes)
                    {
                        node.CheckedState = CheckState.Unchecked;
                    }
                    if (e.TreeNode.Parent.Override.NodeStyle == NodeStyle.CheckBox)
                    {
                        bool allOtherUnchecked = true;
                        foreach (UltraTreeNode node in e.TreeNode.Parent.Nodes)
                        {
                            if (node.CheckedState == CheckState.Checked)
                            {
                                allOtherUnchecked = false;
                                break;
                            }
                        }
                        if (allOtherUnchecked)
                        {
                            if (e.TreeNode.Parent.CheckedState != CheckState.Unchecked)
                                e.TreeNode.Parent.CheckedState = CheckState.Unchecked;
                        }
                        else
                        {
                            e.TreeNode.Parent.CheckedState = CheckState.Indeterminate;
                        }

                    }
                }
            }
        }
    }
}
