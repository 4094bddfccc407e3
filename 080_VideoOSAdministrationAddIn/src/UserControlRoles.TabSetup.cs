/*
 * Configures the role editor's tab control for the selected role and loads tab contents on demand.
 * TabsSetup sets each tab's visibility and enabled state from feature licenses and the role type,
 * after IncidentManagerTabSetup has set the DRARIVELIncidentManager tab from its own license.
 * FillTabConfigurationData loads a tab's configuration once and records the tab name in
 * _loadedTabs, while FillTabSecurityData fills the role's settings on every call.
 * RefreshNoneDataSetTabs removes names from _loadedTabs so their configuration loads again next
 * time. Plugin tabs are addressed by the keys in _drarivelTabKeys, which every method here shares
 * with the fixed tab keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Common.Integration.Security;
using VideoOS.Management.VmoClient;
using VideoOS.Management.Common;
using Infragistics.Win.UltraWinTree;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// FrameworkUserControl responsible for Server rights
    /// </summary>
    public partial class UserControlRoles : FrameworkUserControl
    {
        /// <summary>
        /// Sets up the tabs used for configuring a role, based on the chosen role. Hides and disables tabs that are not applicable for the role.
        /// </summary>
        /// <param name="role">The role.</param>
        private void TabsSetup(Role role)
        {
            // VideoWall visibility follows the SmartWall license for any role, including a null
            // one; the branches below change only whether it is enabled.
            TabControl.Tabs["VideoWall"].Visible = StaticApp.App.FeatureManager.IsFeatureLicensed("SmartWall");

            // This must run before the branches below. It hides DRARIVELIncidentManager unless its
            // license is current, and the branches below can only hide that tab further, never
            // show it again.
            IncidentManagerTabSetup();

            // The Client tab shows only when SmartClientLogin is licensed and SmartClientProfiles
            // is not; with both licensed it is hidden. Like VideoWall, its visibility is not
            // touched again below.
            TabControl.Tabs["Client"].Visible = !StaticApp.App.FeatureManager.IsFeatureLicensed("SmartClientProfiles") &&
                StaticApp.App.FeatureManager.IsFeatureLicensed("SmartClientLogin");

            // With no role selected, the whole control is disabled and all nine item trees are
            // emptied, so no entries from an earlier role remain on screen. The tab visibility set
            // above still applies.
            if (role == null)
            {
                TabControl.Enabled = false;
                treeDevices.Nodes.Clear();
                treeDevicesPtz.Nodes.Clear();
                treeDevicesSpeak.Nodes.Clear();
                treeDevicesEdge.Nodes.Clear();
                treeSitesAndEnterpriseServers.Nodes.Clear();
                treeVideoWalls.Nodes.Clear();
                treeViewGroups.Nodes.Clear();
                treeMatrix.Nodes.Clear();
                treeUserDefinedEvents.Nodes.Clear();

                // Selects by position rather than by key, unlike the administrative branch, which
                // selects Info.
                TabControl.SelectedTab = TabControl.Tabs[0];

                return;
            }
            // Needed because an earlier call with a null role disabled the whole control.
            TabControl.Enabled = true;
            // Administrative roles get every permission tab disabled, while Info, UsersGroups and
            // ExternalIDP are left untouched. At the end, a selection on one of those three is
            // kept, and any other selection, now on a disabled tab, moves to Info.
            if (role.RoleType == RoleType.Adminstrative)
            {
                TabControl.Tabs["OverallSecurity"].Enabled =
                    TabControl.Tabs["Device"].Enabled =
                    TabControl.Tabs["Client"].Enabled =
                    TabControl.Tabs["VideoWall"].Enabled =
                    TabControl.Tabs["Ptz"].Enabled =
                    TabControl.Tabs["Speak"].Enabled =
                    TabControl.Tabs["UserDefinedEvents"].Enabled =
                    TabControl.Tabs["EnterpriseServers"].Enabled =
                    TabControl.Tabs["Edge"].Enabled =
                    TabControl.Tabs["ViewGroups"].Enabled =
                    TabControl.Tabs["Matrix"].Enabled =
                    TabControl.Tabs["DRARIVELAlarm"].Enabled =
                    TabControl.Tabs["DRARIVELAccessControl"].Enabled =
                    TabControl.Tabs["MIPLPR"].Enabled =
                    TabControl.Tabs["DRARIVELIncidentManager"].Enabled =
                    TabControl.Tabs["DRARIVELHealthcare"].Enabled =
                        false;

                // Plugin tabs are always disabled for administrative roles, whether licensed or
                // not.
                foreach (string key in _drarivelTabKeys)
                {
                    TabControl.Tabs[key].Enabled = false;
                }

                // Without DRARIVELUseInternally, both the fixed DRARIVEL tabs and the plugin tabs in
                // _drarivelTabKeys are hidden. This branch only hides tabs; it never makes one visible.
                if (!StaticApp.App.FeatureManager.IsFeatureLicensed("DRARIVELUseInternally"))
                {
                    TabControl.Tabs["DRARIVELAlarm"].Visible =
                    TabControl.Tabs["DRARIVELAccessControl"].Visible =
                    TabControl.Tabs["MIPLPR"].Visible =
                    TabControl.Tabs["DRARIVELIncidentManager"].Visible =
                    TabControl.Tabs["DRARIVELHealthcare"].Visible = false;

                    foreach (string key in _drarivelTabKeys)
                    {
                        TabControl.Tabs[key].Visible = false;
                    }
                }

                // Edge is only hidden here. When EdgeStorage is licensed, Edge keeps the
                // visibility it already had, because only the non-administrative branch sets it to
                // true.
                if (!StaticApp.App.FeatureManager.IsFeatureLicensed("EdgeStorage"))
                {
                    TabControl.Tabs["Edge"].Visible = false;
                }
                // default tab + Users & Groups
                if (TabControl.SelectedTab != TabControl.Tabs["Info"] && TabControl.SelectedTab != TabControl.Tabs["UsersGroups"] && TabControl.SelectedTab != TabControl.Tabs["ExternalIDP"])
                    TabControl.SelectedTab = TabControl.Tabs["Info"];
                return;
            }
            else
            {
                // Non-administrative roles get these core tabs enabled unconditionally. Edge,
                // Matrix and the DRARIVEL tabs are handled separately below, and the selected tab
                // is not changed in this branch.
                TabControl.Tabs["OverallSecurity"].Enabled =
                    TabControl.Tabs["Device"].Enabled =
                    TabControl.Tabs["Client"].Enabled =
                    TabControl.Tabs["VideoWall"].Enabled =
                    TabControl.Tabs["Ptz"].Enabled =
                    TabControl.Tabs["Speak"].Enabled =
                    TabControl.Tabs["UserDefinedEvents"].Enabled =
                    TabControl.Tabs["EnterpriseServers"].Enabled =
                    TabControl.Tabs["ViewGroups"].Enabled =
                        true;

                // Licensed DRARIVEL tabs are only enabled here, not made visible. Their visibility is
                // left as already set, so DRARIVELIncidentManager still needs its own license from
                // IncidentManagerTabSetup.
                if (StaticApp.App.FeatureManager.IsFeatureLicensed("DRARIVELUseInternally"))
                {
                    TabControl.Tabs["DRARIVELAlarm"].Enabled =
                    TabControl.Tabs["DRARIVELAccessControl"].Enabled =
                    TabControl.Tabs["MIPLPR"].Enabled =
                    TabControl.Tabs["DRARIVELIncidentManager"].Enabled =
                    TabControl.Tabs["DRARIVELHealthcare"].Enabled =
                        true;

                    foreach (string key in _drarivelTabKeys)
                    {
                        TabControl.Tabs[key].Enabled = true;
                    }
                }
                else
                {
                    // Unlicensed DRARIVEL tabs are both disabled and hidden, matching the
                    // administrative branch.
                    TabControl.Tabs["DRARIVELAlarm"].Enabled =
                    TabControl.Tabs["DRARIVELAccessControl"].Enabled =
                    TabControl.Tabs["MIPLPR"].Enabled =
                    TabControl.Tabs["DRARIVELIncidentManager"].Enabled =
                    TabControl.Tabs["DRARIVELHealthcare"].Enabled =
                        false;

                    TabControl.Tabs["DRARIVELAlarm"].Visible =
                    TabControl.Tabs["DRARIVELAccessControl"].Visible =
                    TabControl.Tabs["MIPLPR"].Visible =
                    TabControl.Tabs["DRARIVELIncidentManager"].Visible =
                    TabControl.Tabs["DRARIVELHealthcare"].Visible = false;

                    // Without the license, plugin tabs are disabled and hidden together; in the
                    // licensed case above they are only enabled.
                    foreach (string key in _drarivelTabKeys)
                    {
                        TabControl.Tabs[key].Enabled = false;
                        TabControl.Tabs[key].Visible = false;
                    }
                }

                // Unlike the administrative branch, Edge visibility and enabled state are both set
                // directly from the EdgeStorage license.
                if (StaticApp.App.FeatureManager.IsFeatureLicensed("EdgeStorage"))
                {
                    TabControl.Tabs["Edge"].Enabled = true;
                    TabControl.Tabs["Edge"].Visible = true;
                }
                else
                {
                    TabControl.Tabs["Edge"].Enabled = false;
                    TabControl.Tabs["Edge"].Visible = false;
                }

                // Matrix is enabled regardless of any license, and its visibility is not changed.
                TabControl.Tabs["Matrix"].Enabled = true;

                return;
            }
        }

        /// <summary>
        /// Disables the tabs.
        /// </summary>
        private void DisableTabs()
        {
            // Unlike the administrator branch of TabsSetup, this also disables UsersGroups and
            // ExternalIDP but leaves OverallSecurity as it is. Of the fixed DRARIVEL tabs, only
            // DRARIVELAlarm is hidden when unlicensed.
            TabControl.Tabs["Device"].Enabled =
            TabControl.Tabs["UsersGroups"].Enabled =
            TabControl.Tabs["ExternalIDP"].Enabled =
            TabControl.Tabs["Client"].Enabled =
            TabControl.Tabs["VideoWall"].Enabled =
            TabControl.Tabs["Ptz"].Enabled =
            TabControl.Tabs["Speak"].Enabled =
            TabControl.Tabs["UserDefinedEvents"].Enabled =
            TabControl.Tabs["EnterpriseServers"].Enabled =
            TabControl.Tabs["ViewGroups"].Enabled =
            TabControl.Tabs["Matrix"].Enabled =
            TabControl.Tabs["DRARIVELAlarm"].Enabled =
            TabControl.Tabs["DRARIVELAccessControl"].Enabled =
            TabControl.Tabs["MIPLPR"].Enabled =
            TabControl.Tabs["DRARIVELIncidentManager"].Enabled =
            TabControl.Tabs["DRARIVELHealthcare"].Enabled =
                false;

            // Plugin tabs are always disabled here; the check below also hides them when
            // unlicensed.
            foreach (string key in _drarivelTabKeys)
            {
                TabControl.Tabs[key].Enabled = false;
            }

            if (!StaticApp.App.FeatureManager.IsFeatureLicensed("DRARIVELUseInternally"))
            {
                TabControl.Tabs["DRARIVELAlarm"].Visible = false;
                foreach (string key in _drarivelTabKeys)
                {
                    TabControl.Tabs[key].Visible = false;
                }
            }

            if (!StaticApp.App.FeatureManager.IsFeatureLicensed("EdgeStorage"))
            {
                TabControl.Tabs["Edge"].Visible = false;
            }

            // The profile labels and combo boxes on the Info tab are hidden; this method only ever
            // sets them to hidden.
            lblInfoManagementClientProfile.Visible =
                cboInfoManagementClientProfile.Visible =
                cboInfoDefaultTimeProfile.Visible =
                lblInfoDefaultTimeProfile.Visible = false;

            // default tab
            TabControl.SelectedTab = TabControl.Tabs["Info"];
        }

        /// <summary>
        /// Setups the incident manager tab.
        /// </summary>
        private void IncidentManagerTabSetup()
        {
            // Looks up the incident manager license by plugin id and license key; a null result
            // means no license was found.
            VideoOS.Platform.License.LicenseInformation li = VideoOS.Platform.EnvironmentManager.Instance.LicenseManager.GetLicense(VideoOS.IM.Common.GlobalDefinitions.Utilities.Constants.IncidentManagerPluginId, "XPIM");
            // Hiding first means both a missing license and an expired license leave the tab
            // hidden, and repeated calls start from the same state.
            TabControl.Tabs["DRARIVELIncidentManager"].Visible = false;
            if (li != null)
            {
                // Both times are converted to UTC before comparing. Because the test is >=, an
                // expiry equal to the current instant still shows the tab.
                if (li.Expire.ToUniversalTime() >= DateTime.Now.ToUniversalTime())
                {
                    TabControl.Tabs["DRARIVELIncidentManager"].Visible = true;
                }
            }
        }

        // FillTabs
        private void FillTabConfigurationData(string tabName)
        {
            // Configuration data is cached per tab name, so a tab already recorded in _loadedTabs
            // is skipped until RefreshNoneDataSetTabs removes its name.
            if (_loadedTabs.Contains(tabName))
                return;

            // The wait cursor covers the fill call below and is reset to the default once the
            // switch finishes.
            Cursor = Cursors.WaitCursor;

            switch (tabName)
            {
                case "Info":
                    FillInfoTabConfiguration();
                    break;
                case "Device":
                    FillDeviceTabConfiguration();
                    break;
                case "VideoWall":
                    FillVideoWallTabConfiguration();
                    break;
                case "Ptz":
                    FillDevicePtzTabConfiguration();
                    break;
                case "Speak":
                    FillDeviceSpeakerTabConfiguration();
                    break;
                case "Edge":
                    FillEdgeTabConfiguration();
                    break;
                case "UserDefinedEvents":
                    FillUserDefinedEventTabConfiguration();
                    break;
                case "EnterpriseServers":
                    FillSiteEnterpriseTabConfiguration();
                    break;
                case "ViewGroups":
                    FillViewGroupTabConfiguration();
                    break;
                case "Matrix":
                    FillMatrixTabConfiguration();
                    break;
                case "DRARIVELAlarm":
                    FillMIPsAlarmPluginTabsConfiguration();
                    break;
                case "DRARIVELAccessControl":
                    FillMIPsAccessControlPluginTabsConfiguration();
                    break;
                case "MIPLPR":
                    FillMIPsLPRPluginTabsConfiguration();
                    break;
                case "DRARIVELIncidentManager":
                    FillMIPsIncidentManagerPluginTabsConfiguration();
                    break;
                case "DRARIVELHealthcare":
                    FillMIPsHealthcareVerticalTabsConfiguration();
                    break;
                // These two tabs have no configuration to load, but their names are still recorded
                // as loaded.
                case "UsersGroups":
                case "ExternalIDP":
                    break;
                default:
                    // Plugin tabs are keyed by name in _drarivelTabKeys. Any other unknown name loads
                    // nothing, yet it is still added to _loadedTabs.
                    if (_drarivelTabKeys.Contains(tabName))
                    {
                        FillMIPsPluginTabsConfiguration(TabControl.Tabs[tabName]);
                    }
                    break;
            }

            Cursor = Cursors.Default;
            // The name is recorded only after the fill returns normally. If a fill method throws,
            // the tab stays unrecorded, so the next call tries the load again.
            _loadedTabs.Add(tabName);
        }

        // FillTabs
        private void FillTabSecurityData(bool isRefreshing, string tabName, Role role)
        {
            // No cache check here: security data is refilled for the given role on every call,
            // including when a tab's configuration is already loaded.
            switch (tabName)
            {
                case "Info":
                    FillInfoTabSecurity(role);
                    break;
                case "UsersGroups":
                    FillUserGroupTabSecurity(role);
                    break;
                case "ExternalIDP":
                    FillExternalIdpTabSecurity(role);
                    break;
                // OverallSecurity receives the refresh flag instead of the role, and Client
                // receives neither. Every other fixed tab is filled for the given role.
                case "OverallSecurity":
                    FillOverallTabSecurity(isRefreshing);
                    break;
                case "Device":
                    FillDeviceTabSecurity(role);
                    break;
                case "Client":
                    FillClientTabSecurity();
                    break;
                case "VideoWall":
                    FillVideoWallTabSecurity(role);
                    break;
                case "Ptz":
                    FillDevicePtzTabSecurity(role);
                    break;
                case "Speak":
                    FillDeviceSpeakerTabSecurity(role);
                    break;
                case "Edge":
                    FillEdgeTabSecurity(role);
                    break;
                case "UserDefinedEvents":
                    FillUserDefinedEventTabSecurity(role);
                    break;
                case "EnterpriseServers":
                    FillSiteEnterpriseTabSecurity(role);
                    break;
                case "ViewGroups":
                    FillViewGroupTabSecurity(role);
                    break;
                case "Matrix":
                    FillMatrixTabSecurity(role);
                    break;
                case "DRARIVELAlarm":
                    FillMIPsAlarmPluginTabsSecurity(role);
                    break;
                case "DRARIVELAccessControl":
                    FillMIPsAccessControlPluginTabsSecurity(role);
                    break;
                case "MIPLPR":
                    FillMIPsLPRPluginTabsSecurity(role);
                    break;
                case "DRARIVELIncidentManager":
                    FillMIPsIncidentManagerPluginTabsSecurity(role);
                    break;
                case "DRARIVELHealthcare":
                    FillMIPsHealthcareVerticalTabsSecurity(role);
                    break;
                default:
                    // Plugin tabs are recognised by key; any other unknown name fills nothing.
                    if (_drarivelTabKeys.Contains(tabName))
                    {
                        FillMIPsPluginTabsSecurity(role, TabControl.Tabs[tabName]);
                    }
                    break;
            }
        }

        /// <summary>
        /// Refresh tabs which are not filled based on a DataSet.
        /// </summary>
        private void RefreshNoneDataSetTabs()
        {
            // Removing a name forces its configuration to reload on next use. Matrix and the other
            // fixed DRARIVEL tabs besides DRARIVELAlarm are not removed, so they stay cached.
            _loadedTabs.Remove("Info");
            _loadedTabs.Remove("Device");
            _loadedTabs.Remove("Ptz");
            _loadedTabs.Remove("Speak");
            _loadedTabs.Remove("Edge");
            _loadedTabs.Remove("UserDefinedEvents");
            _loadedTabs.Remove("VideoWall");
            _loadedTabs.Remove("ViewGroups");
            _loadedTabs.Remove("EnterpriseServers");
            _loadedTabs.Remove("DRARIVELAlarm");
            // Every plugin tab is removed, so all plugin configuration reloads on next use.
            foreach (string key in _drarivelTabKeys)
            {
                _loadedTabs.Remove(key);
            }
        }

        /// <summary>
        /// Setup a security attribute tree
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="tree"></param>
        /// <param name="type"></param>
        /// <param name="idList"></param>
        public void FillSecurityAttributeTree(SecurityManager manager, UltraTree tree, string type, Hashtable idList)
        {
            // Only idList and tree are checked; manager and type are passed on to
            // FillSecurityTreeLocal unchecked.
            if (idList == null)
                throw new ArgumentNullException("idList");
            if (tree == null)
                throw new ArgumentNullException("tree");

            // Cleared before filling, so ids from an earlier fill do not stay mixed with the new
            // ones.
            idList.Clear();

            // BeginUpdate and EndUpdate bracket the clearing and rebuilding, so the tree redraws
            // once at the end rather than after each added node.
            tree.BeginUpdate();
            tree.Nodes.Clear();
            // The temporary Root node is never added to the tree. Only its direct children are
            // moved across, so the tree's top level shows the items themselves without a Root
            // entry above them.
            UltraTreeNode un = new UltraTreeNode("Root");
            FillSecurityTreeLocal(manager, un, type, idList);
            foreach (UltraTreeNode utn in un.Nodes)
            {
                tree.Nodes.Add(utn);
            }

            // All levels are expanded before EndUpdate, so the whole tree appears open when it is
            // redrawn.
            tree.ExpandAll();
            tree.EndUpdate();
            tree.Update();

        }
    }
}
