/*
 * Shows the rules in a tree docked on one side and the selected rule's details in a pane docked on
 * the other, with one shared Action menu whose clicks are routed by tool key in
 * ToolbarsManager_ToolClick. Add, edit, copy and delete change the rule collection of the offline
 * configuration manager, call SaveChanges, and on success reload the tree through
 * RefreshPlugin(true). Add, edit and copy then reselect the affected rule. Tree focus and
 * selection drive UpdateActionMenu. The detail pane's DataChangedEvent marks the view dirty, and
 * BeforeSelect offers to save those edits before another node can be chosen. Activate touches
 * several configuration collections before the tree is loaded.
 */
namespace VideoOS.Administration.AddIn
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Forms;
    using Microsoft.Extensions.Logging;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinToolbars;
    using Infragistics.Win.UltraWinTree;
    using VideoOS.Administration.AddIn.Properties;
    using VideoOS.Administration.Client;
    using VideoOS.Administration.Controls;
    using VideoOS.Common.Controls;
    using VideoOS.Common.Integration;
    using VideoOS.Common.Integration.Configuration;
    using VideoOS.Management.Common;

    /// <summary>
    /// UserControlRules presents rules to the user.
    /// </summary>
    public partial class UserControlRules : FrameworkUserControl
    {
        /// <summary>
        /// Gets toolbar manager.
        /// </summary>
        public override object ToolbarManager
        {
            // Returns the designer-created manager as an untyped object, so the host works with
            // the same instance whose tools this class enables and handles.
            get { return this.ToolbarsManager; }
        }

        /// <summary>
        /// Gets dock manager.
        /// </summary>
        public override object DockMan
        {
            // Returns the designer-created dock manager that holds the tree pane and the rule
            // detail pane.
            get { return this.DockManager; }
        }

        /// <summary>
        /// Init plugin.
        /// </summary>
        /// <param name="app">Application instance.</param>
        /// <param name="form">Form.</param>
        /// <param name="imageList">List of images.</param>
        public override void Init(App app, Form form, ImageList imageList)
        {
            base.Init(app, form, imageList);

            // Set the correct handle to the images to the tree
            this.treeRules.ImageList = this.ImageList;
            // The detail pane receives the imageList argument directly, while the tree above
            // receives this control's ImageList property.
            this.userControlRuleInfo.Init(imageList);
        }

        /// <summary>
        /// Free memory.
        /// </summary>
        public override void Deinitialize()
        {
            // Dispose makes the same ClearInstance call and removes the same two toolbar handlers,
            // so this cleanup also runs when the control is disposed.
            base.Deinitialize();
            RuleDefinitions.ClearInstance();
            this.ToolbarsManager.BeforeShortcutKeyProcessed -= new BeforeShortcutKeyProcessedEventHandler(this.ToolbarsManager_BeforeShortcutKeyProcessed);
            this.ToolbarsManager.ToolClick -= new ToolClickEventHandler(this.ToolbarsManager_ToolClick);
        }

        /// <summary>
        /// Configuration tables to listen to.
        /// </summary>
        public override Type[] GetTablesOfInterest()
        {
            // These are the two tables this view relies on: the tree lists rules, and the
            // variables dialog edits rule variables.
            return new[] { ConfigurationManager.RulesDataTable, ConfigurationManager.RuleVariablesDataTable };
        }

        /// <summary>
        /// This method is called every time the plugin is selected.
        /// </summary>
        /// <param name="item">The NavigationItem that was selected.</param>
        public override void Activate(NavigationItem item)
        {
            base.Activate(item);

            // Just Prefetch - no other use for the result.
            var dummy = this.App.ServerManager.OfflineConfigurationManager.RegisteredDeviceTypes.Count;
            // Count is read from each collection only so that the data is fetched now. The value
            // is discarded.
            dummy = this.App.ServerManager.OfflineConfigurationManager.RuleVariables.Count;

            // RefreshPlugin uses the PluginList
            this.App.ServerManager.OfflineConfigurationManager.EventTypes.Refresh();

            // With forceUpdate false, the tree is reloaded only when the refresh state carries
            // Full; otherwise the current selection is kept.
            this.RefreshPlugin(false);
        }

        /// <summary>
        /// This method is called every time another plugin is selected.
        /// </summary>
        public override void Deactivate()
        {
            base.Deactivate();
        }

        /// <summary>
        /// Validates any changes made and saves them.
        /// </summary>
        /// <returns>True if changes are valid and saved.</returns>
        public override bool ValidateAndSave()
        {
            // Always reports success without saving anything. Saving in this view happens through
            // the SaveChanges calls in the menu and rename handlers.
            return true;
        }

        /// <summary>
        /// Refresh data.
        /// </summary>
        public override void RefreshData()
        {
            // Nothing happens when there is no selection or when the selected node's Tag is not a
            // Rule.
            if (this.treeRules.SelectedNodes.Count > 0)
            {
                if (this.treeRules.SelectedNodes[0].Tag is Rule)
                {
                    Rule rule = (Rule)this.treeRules.SelectedNodes[0].Tag;
                    // The detail pane is filled first and the tree node is redrawn next, so both
                    // show the same rule data.
                    this.userControlRuleInfo.SetRule(rule);
                    this.treeRules.UpdateRuleNode(rule);
                }
            }
        }

        /// <summary>
        /// Refreshes the user controls depending on refresh states.
        /// </summary>
        /// <param name="forceUpdate">If true, the user controls are forced to update themselves.</param>
        private void RefreshPlugin(bool forceUpdate)
        {
            // The refresh state is read once per call and decides between a full reload and a
            // reselect.
            RefreshStates refreshState = this.RefreshStateGetAndReset();

            // HasFlag tests a single bit, so Full combined with other flags still reloads.
            // Example: a state without Full and forceUpdate false takes the reselect branch.
            if (refreshState.HasFlag(RefreshStates.Full) || forceUpdate)
            {
                // Update the tree
                this.treeRules.Load(this.App.ServerManager.OfflineConfigurationManager, true);
            }
            else
            {
                // Reselecting keeps the user's place in the tree without reloading it from the
                // configuration manager.
                this.treeRules.ReselectCurrentSelection();
            }
        }

        #region Toolbar management methods

        /// <summary>
        /// Implement events triggered when users click menu items.
        /// </summary>
        private void ToolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            // These keys are the MenuItem constants, which are also the keys given to the
            // popup-menu buttons and the standalone tools in InitializeComponent. A click from
            // either one arrives here.
            switch (e.Tool.Key)
            {
                case MenuItem.ACTIONRULEADD:
                    // Every case except expand and collapse first calls this read-permission
                    // check.
                    StaticApp.App.CheckServerGenericReadPermission(this);

                    // Creating a rule is checked against the root scope "/", because the new rule
                    // has no ID yet. When the permission is missing, an error is shown and logged,
                    // and the case ends.
                    if (!StaticApp.App.HasPermission(SecurityNamespaceIdentifier.Rule.ToString(), "CREATE_RULE", "/"))
                    {
                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxAccountMissingPermissions, this);
                        App.Logger.LogError(AddInResources.MsgBoxAccountMissingPermissions);
                        break;
                    }

                    // Let user verify/change any existing changes
                    if (!this.SaveChangesOk())
                    {
                        // When SaveChangesOk returns false, the add is dropped before the
                        // controller is created.
                        break;
                    }

                    RuleController copyRuleController = new RuleController(this, this.ImageList);
                    // The controller's RuleName, RuleDescription, RuleXml and RuleActive are read
                    // only when AddRule returns true, so a false result leaves the configuration
                    // untouched.
                    if (copyRuleController.AddRule())
                    {
                        // Repaints the control before the wait cursor appears and the save starts.
                        this.Refresh();
                        using (WaitCursor wait = new WaitCursor())
                        {
                            // Update Tree
                            Rule newRule = this.App.ServerManager.OfflineConfigurationManager.Rules.Add(Guid.NewGuid(), copyRuleController.RuleName, copyRuleController.RuleDescription, copyRuleController.RuleXml, copyRuleController.RuleActive);

                            // The rule was added under a new Guid. Only a successful SaveChanges
                            // reloads the tree and selects the new rule; after a failed save the
                            // tree is not reloaded.
                            if (this.SaveChanges(false))
                            {
                                this.RefreshPlugin(true);
                                this.treeRules.SelectRuleNode(newRule);
                            }
                        }
                    }

                    break;
                case MenuItem.ACTIONRULEEDIT:
                    StaticApp.App.CheckServerGenericReadPermission(this);
                    // Assumes the selected node holds a Rule. UpdateActionMenu enables Edit only
                    // when the tree is focused and its first selected node's Tag is a Rule.
                    Rule editRule = (Rule)this.treeRules.SelectedNodes[0].Tag;

                    // Write permission is checked for this rule's own ID, not the root scope used
                    // for create.
                    if (!StaticApp.App.HasPermission(SecurityNamespaceIdentifier.Rule.ToString(), "GENERIC_WRITE", editRule.ID.ToString()))
                    {
                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxAccountMissingPermissions, this);
                        App.Logger.LogError(AddInResources.MsgBoxAccountMissingPermissions);
                        break;
                    }

                    RuleController editRuleController = new RuleController(this, this.ImageList);

                    // Allow the user to cancel
                    if (editRuleController.EditRule(editRule))
                    {
                        this.Refresh();
                        using (WaitCursor wait = new WaitCursor())
                        {
                            // Update the tree
                            editRule.Name = editRuleController.RuleName;
                            // The selected Rule object is changed in place, so the later reselect
                            // uses the same instance after the tree is reloaded.
                            editRule.Description = editRuleController.RuleDescription;
                            editRule.Enabled = editRuleController.RuleActive;
                            editRule.DefinitionAsXml = editRuleController.RuleXml;

                            // After a successful save, the tree is reloaded and the edited rule is
                            // selected again.
                            if (this.SaveChanges(false))
                            {
                                this.RefreshPlugin(true);
                                this.treeRules.SelectRuleNode(editRule);
                            }
                        }
                    }

                    break;
                case MenuItem.ACTIONRULECOPY:
                    StaticApp.App.CheckServerGenericReadPermission(this);

                    // A copy creates a new rule, so it needs the same root-scope CREATE_RULE
                    // permission as an add.
                    if (!StaticApp.App.HasPermission(SecurityNamespaceIdentifier.Rule.ToString(), "CREATE_RULE", "/"))
                    {
                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxAccountMissingPermissions, this);
                        App.Logger.LogError(AddInResources.MsgBoxAccountMissingPermissions);
                        break;
                    }

                    // Let user verify/change any existing changes
                    if (!this.SaveChangesOk())
                    {
                        break;
                    }

                    RuleController newRuleController = new RuleController(this, this.ImageList);
                    Rule sourceRule = (Rule)this.treeRules.SelectedNodes[0].Tag;
                    // The copy source is the selected rule, whose own fields are left unchanged.
                    // The new rule is built from the controller's outputs.
                    if (newRuleController.CopyRule(sourceRule))
                    {
                        this.Refresh();
                        using (WaitCursor wait = new WaitCursor())
                        {
                            // A new Guid makes the copy a separate rule rather than a second
                            // reference to the source.
                            Rule newRule = this.App.ServerManager.OfflineConfigurationManager.Rules.Add(Guid.NewGuid(), newRuleController.RuleName, newRuleController.RuleDescription, newRuleController.RuleXml, newRuleController.RuleActive);

                            // Update Tree
                            if (this.SaveChanges(false))
                            {
                                this.RefreshPlugin(true);
                                this.treeRules.SelectRuleNode(newRule);
                            }
                        }
                    }

                    break;
                case MenuItem.ACTIONRULEDELETE:
                    StaticApp.App.CheckServerGenericReadPermission(this);
                    Rule deleteRule = (Rule)this.treeRules.SelectedNodes[0].Tag;

                    // Deletion is checked per rule ID with the DELETE permission.
                    if (!StaticApp.App.HasPermission(SecurityNamespaceIdentifier.Rule.ToString(), "DELETE", deleteRule.ID.ToString()))
                    {
                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxAccountMissingPermissions, this);
                        App.Logger.LogError(AddInResources.MsgBoxAccountMissingPermissions);
                        break;
                    }

                    // The confirmation text has the rule name inserted, formatted with the current
                    // culture.
                    string msg = string.Format(System.Globalization.CultureInfo.CurrentCulture, AddInResources.MsgBoxDeleteRule, deleteRule.Name);
                    // Only a Yes answer removes the rule. Any other answer leaves it in place.
                    if (Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, msg, this) == DialogResult.Yes)
                    {
                        this.Refresh();
                        using (WaitCursor wait = new WaitCursor())
                        {
                            this.Refresh();

                            // The rule is removed by ID. After a successful save the tree is
                            // reloaded, but nothing is reselected because the rule no longer
                            // exists.
                            this.App.ServerManager.OfflineConfigurationManager.Rules.Remove(deleteRule.ID);
                            if (this.SaveChanges(true))
                            {
                                this.RefreshPlugin(true);
                            }
                        }
                    }

                    break;
                case MenuItem.ACTIONRULEVALIDATE:
                    StaticApp.App.CheckServerGenericReadPermission(this);

                    // Let user verify/change any existing changes
                    if (!this.SaveChangesOk())
                    {
                        break;
                    }

                    RuleController ruleController = new RuleController(this, this.ImageList);
                    Rule rule = (Rule)this.treeRules.SelectedNodes[0].Tag;

                    string errorMsg = string.Empty;
                    string ruleDescription = string.Empty;

                    try
                    {
                        // Only the boolean result chooses between the OK and the warning message.
                        // A GetServerConfigurationException shows a configuration error instead.
                        if (ruleController.ValidateRule(rule, out errorMsg, out ruleDescription))
                        {
                            Utils.ShowMessageOKButton(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxValidateRuleOk, this);
                        }
                        else
                        {
                            Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxValidateRuleNotOk, this);
                        }
                    }
                    catch (GetServerConfigurationException)
                    {
                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, RuleResources.GetConfigurationError, this);
                    }

                    break;
                case MenuItem.ACTIONRULEVALIDATEALL:
                    StaticApp.App.CheckServerGenericReadPermission(this);

                    // Let user verify/change any existing changes
                    if (!this.SaveChangesOk())
                    {
                        break;
                    }

                    RuleController ruleControllerAll = new RuleController(this, this.ImageList);

                    bool allSucceded = true;
                    // The warning starts with this header and gains one RuleErrorEntry per failing
                    // rule. Example: with three rules where only the second fails, the message is
                    // the header followed by that rule's entry.
                    string allErrors = AddInResources.MsgBoxValidateRulesNotOk;
                    bool aborted = false;
                    // Walks the children of the first top-level node and casts each Tag to Rule.
                    // ValidateAll is enabled only when that node has children.
                    for (int index = 0; index < this.treeRules.Nodes[0].Nodes.Count; index++)
                    {
                        Rule thisRule = (Rule)this.treeRules.Nodes[0].Nodes[index].Tag;

                        string allErrorMsg = string.Empty;
                        string allRuleDescription = string.Empty;

                        try
                        {
                            if (!ruleControllerAll.ValidateRule(thisRule, out allErrorMsg, out allRuleDescription))
                            {
                                allSucceded = false;
                                allErrors += string.Format(System.Globalization.CultureInfo.CurrentCulture, RuleResources.RuleErrorEntry, thisRule.Name);
                            }
                        }
                        catch (GetServerConfigurationException)
                        {
                            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, RuleResources.GetConfigurationError, this);
                            // The inner break only leaves the loop, so the aborted flag is needed
                            // to skip the summary message.
                            aborted = true;
                            break;
                        }
                    }

                    if (aborted)
                    {
                        break;
                    }

                    if (allSucceded)
                    {
                        Utils.ShowMessageOKButton(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxValidateRulesOk, this);
                    }
                    else
                    {
                        Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, allErrors, this);
                    }

                    break;
                case MenuItem.ACTIONRULERENAME:
                    StaticApp.App.CheckServerGenericReadPermission(this);
                    // Starts in-place editing of the node label. The new name is handled later in
                    // treeRules_NameChanged.
                    this.treeRules.SelectedNodes[0].BeginEdit();
                    break;
                case MenuItem.ACTIONMANAGEVARIABLES:
                    StaticApp.App.CheckServerGenericReadPermission(this);

                    if (!this.SaveChangesOk())
                    {
                        break;
                    }

                    RuleVariablesDialog ruleVariablesDialog = new RuleVariablesDialog();
                    // The changes are saved only when the variables dialog closes with OK.
                    if (ruleVariablesDialog.ShowDialog(this) == DialogResult.OK)
                    {
                        this.SaveChanges(false);
                    }

                    break;
                case MenuItem.ExpandTree:
                    // Expand and collapse act only on the first selected node and change no
                    // configuration, so they have no permission check.
                    this.treeRules.SelectedNodes[0].Expanded = true;
                    break;
                case MenuItem.CollapseTree:
                    this.treeRules.SelectedNodes[0].Expanded = false;
                    break;
            }
        }

        /// <summary>
        /// Implement events triggered when tree ask for popup menu.
        /// </summary>
        private void treeRules_ShowPopup(object Sender, TreeShowPopupEventArgs e)
        {
            // The tool states are updated before the menu opens, so enabled and visible items
            // match the current focus and selection.
            this.UpdateActionMenu();

            this.ToolbarsManager.ShowPopup(MenuItem.ACTION, e.Point);
        }

        /// <summary>
        /// Events that get fired before shortcut keys are processed.
        /// </summary>
        private void ToolbarsManager_BeforeShortcutKeyProcessed(object sender, BeforeShortcutKeyProcessedEventArgs e)
        {
            // While this control is hidden, every shortcut is cancelled.
            if (!this.Visible)
            {
                e.Cancel = true;
                return;
            }

            if (!this.treeRules.Focused)
            {
                // Del and F2 act only when the tree has focus, so these keys pressed in other
                // controls, such as the detail pane, do not delete or rename a rule. Ctrl+N is not
                // filtered.
                if (e.Tool.SharedProps.Shortcut == Shortcut.Del || e.Tool.SharedProps.Shortcut == Shortcut.F2)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Updates menu item states based on treeview state.
        /// </summary>
        public override void UpdateActionMenu()
        {
            bool ruleSelected = false;
            bool rulesExist = false;

            if (this.treeRules.Nodes.Count > 0)
            {
                rulesExist = this.treeRules.Nodes[0].Nodes.Count > 0;
            }

            UltraTreeNode activeNode = null;

            // With focus, the active node is the first selected node. Without focus, it falls back
            // to the first top-level node.
            if (this.treeRules.Focused)
            {
                if (this.treeRules.SelectedNodes.Count > 0)
                {
                    activeNode = this.treeRules.SelectedNodes[0];
                }
            }
            else if (this.treeRules.Nodes.Count > 0)
            {
                activeNode = this.treeRules.Nodes[0];
            }

            if (this.treeRules.Focused && (this.treeRules.SelectedNodes.Count > 0))
            {
                // ruleSelected needs both focus and a selected node whose Tag is a Rule. Example:
                // if a rule is selected but focus is in the detail pane, Edit, Copy, Delete,
                // Validate and Rename are all disabled.
                ruleSelected = this.treeRules.SelectedNodes[0].Tag is Rule;
            }

            // Refresh
            this.ToolbarsManager.Tools["ActionRuleAdd"].SharedProps.Enabled = true;
            this.ToolbarsManager.Tools["ActionRuleEdit"].SharedProps.Enabled = ruleSelected;
            this.ToolbarsManager.Tools["ActionRuleCopy"].SharedProps.Enabled = ruleSelected;
            this.ToolbarsManager.Tools["ActionRuleDelete"].SharedProps.Enabled = ruleSelected;
            this.ToolbarsManager.Tools["ActionRuleValidate"].SharedProps.Enabled = ruleSelected;
            // Validate all depends only on whether the first top-level node has children, not on
            // focus or selection.
            this.ToolbarsManager.Tools["ActionRuleValidateAll"].SharedProps.Enabled = rulesExist;
            this.ToolbarsManager.Tools["ActionRuleRename"].SharedProps.Enabled = ruleSelected;

            // Expand is shown only for a focused, collapsed node that has children, and Collapse
            // only for the expanded case. Without focus both are hidden.
            this.ToolbarsManager.Tools["ActionExpandTree"].SharedProps.Visible = activeNode != null && !activeNode.Expanded && activeNode.HasNodes && this.treeRules.Focused;
            this.ToolbarsManager.Tools["ActionColapseTree"].SharedProps.Visible = activeNode != null && activeNode.Expanded && activeNode.HasNodes && this.treeRules.Focused;
        }

        /// <summary>
        /// Events fired after a node is selected.
        /// </summary>
        private void treeRules_AfterSelect(object sender, SelectEventArgs e)
        {
            // The handler does nothing when the selection is empty.
            if (this.treeRules.SelectedNodes.Count > 0)
            {
                this.UpdateActionMenu();
                if (this.treeRules.SelectedNodes[0].Tag is Rule)
                {
                    Rule rule = (Rule)this.treeRules.SelectedNodes[0].Tag;
                    this.userControlRuleInfo.SetRule(rule);
                }
                else
                {
                    // A selected node whose Tag is not a Rule clears the detail pane.
                    this.userControlRuleInfo.SetRule(null);
                }
            }
        }

        /// <summary>
        /// Events fired after a value for a selected rule has changed.
        /// </summary>
        private void userControlRuleInfo_DataChangedEvent(object sender, EventArgs e)
        {
            // Redraws the selected rule's node with the changed values and marks the view dirty,
            // which later triggers the save prompt in treeRules_BeforeSelect.
            this.treeRules.UpdateRuleNode((Rule)this.treeRules.SelectedNodes[0].Tag);
            this.SetDirty();
        }

        /// <summary>
        /// Events fired before a new node is selected.
        /// </summary>
        private void treeRules_BeforeSelect(object sender, BeforeSelectEventArgs e)
        {
            if (this.IsDirty)
            {
                SaveChangesEventArgs args = new SaveChangesEventArgs(true, true);

                // Pending edits are offered for saving before the selection moves away from the
                // current rule.
                this.SaveChanges(null, args);

                // Cancel keeps the current node selected, so unsaved edits stay attached to the
                // rule they belong to.
                if (args.ButtonPressed == DialogResult.Cancel)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Events fired when treeview gets focus.
        /// </summary>
        private void treeRules_Enter(object sender, EventArgs e)
        {
            // Gaining focus changes the ruleSelected and expand/collapse results, so the tool
            // states are recomputed.
            this.UpdateActionMenu();
        }

        /// <summary>
        /// Events fired when treeview loses focus.
        /// </summary>
        private void treeRules_Leave(object sender, EventArgs e)
        {
            // Losing focus disables the rule-specific tools and hides expand and collapse.
            this.UpdateActionMenu();
        }

        /// <summary>
        /// Events fired to change name.
        /// </summary>
        private void treeRules_NameChanged(object Sender, NameChangedEventArgs e)
        {
            // Only renames of Rule objects are applied and saved. Any other object is ignored.
            if (e.Obj is Rule)
            {
                Rule rule = e.Obj as Rule;
                // The new name is set on the rule object before the detail pane is updated and the
                // change is saved.
                rule.Name = e.Name;
                this.userControlRuleInfo.SetRule(rule, false);

                // This will cause Refresh
                this.SaveChanges(false);
            }
        }

        /// <summary>
        /// Gets help topic for plugin.
        /// </summary>
        public override string HelpTopic
        {
            get
            {
                // Returns a fixed help topic key, the same on every call.
                return "Rules_General";
            }
        }

        #endregion
    }
}
