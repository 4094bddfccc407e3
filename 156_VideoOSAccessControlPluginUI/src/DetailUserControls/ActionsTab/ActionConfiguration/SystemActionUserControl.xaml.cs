/*
 * Edits a system-action rule action as a list of chosen action items. Init stores the action. The
 * Loaded handler resolves the action's stored ids to items, builds an item picker limited to the
 * Action category with those items preselected, and hosts it in _windowFormsHost. Close copies the
 * picker's selection back as FQIDs, so the working order is Init, then load, then Close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Data.Rule;
using VideoOS.Platform.UI;

namespace VideoOS.AccessControl.Plugin.UI.DetailUserControls.ActionsTab.ActionConfiguration
{
    using Configuration = VideoOS.Platform.Configuration;

    public partial class SystemActionUserControl : UserControl, IActionConfigurationUserControl
    {
        private AccessControlSystemManager _accessControlSystemManager;
        private AccessControlRule _accessControlRule;
        /// <summary>
        /// Replaced by the cast in Init.
        /// </summary>
        private SystemActionRuleAction _systemActionRuleAction = new SystemActionRuleAction();
        private ItemPickerUserControl _itemPickerUserControl;

        public SystemActionUserControl()
        {
            InitializeComponent();
        }

        public void Init(AccessControlSystemManager accessControlSystemManager,
            RuleActionBase ruleAction, AccessControlRule accessControlRule)
        {
            _accessControlSystemManager = accessControlSystemManager;
            // Throws InvalidCastException for any other rule action type.
            _systemActionRuleAction = (SystemActionRuleAction)ruleAction;
            _accessControlRule = accessControlRule;
        }

        /// <summary>
        /// Before the control is loaded there is no picker, and the stored ids are kept as they are.
        /// </summary>
        public void Close()
        {
            if (_itemPickerUserControl == null)
            {
                return;
            }
            // Replaces the whole id list, so stored ids that did not resolve to an item on load
            // are dropped here.
            _systemActionRuleAction.SystemActionIds =
                _itemPickerUserControl.ItemsSelected.Select(item => item.FQID).ToList();
        }

        private void SystemActionUserControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            List<Item> actions = new List<Item>();
            if (_systemActionRuleAction.SystemActionIds != null)
            {
                foreach (FQID systemActionId in _systemActionRuleAction.SystemActionIds)
                {
                    Item actionItem = Configuration.Instance.GetItem(systemActionId);
                    // Ids that no longer resolve are skipped and are not shown as selected.
                    if (actionItem != null)
                    {
                        actions.Add(actionItem);
                    }
                }
            }

            // A new picker is built on each Loaded event and replaces the hosted child, with its
            // selection taken again from the stored ids.
            _itemPickerUserControl = new ItemPickerUserControl();
            _itemPickerUserControl.CategoryFilter = new List<Category>() { Category.Action };
            // Users cannot change the category or kind filter, which keeps the picker on actions.
            _itemPickerUserControl.CategoryUserSelectable = false;
            _itemPickerUserControl.KindUserSelectable = false;
            _itemPickerUserControl.ItemsSelected = actions;
            _itemPickerUserControl.Init();
            _itemPickerUserControl.ItemsToSelectFrom = Configuration.Instance.GetItems();

            _windowFormsHost.Child = _itemPickerUserControl;
        }
    }
}
