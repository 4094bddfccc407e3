/*
 * Lets the user choose access control servers and units as rule sources through a platform
 * ItemPickerUserControl hosted in a WindowsFormsHost. On load, each
 * AccessControlOperationableInstanceRuleSource in RuleSources is resolved through
 * AccessControlSystemManager to its DrarivelItem, and those items are preselected. The picker
 * shows only server and unit kinds and hides servers that belong to another system, and its
 * validation accepts only non-folder items of those kinds. Each selection change re-evaluates the
 * OK button. OK rebuilds RuleSources from the ObjectIds of the selected items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Data.Rule;
using VideoOS.Platform.UI;

namespace VideoOS.AccessControl.Plugin.UI.DetailUserControls.ActionsTab.Windows
{
    using Configuration = VideoOS.Platform.Configuration;

    public partial class AccessControlOperationableInstancePickerWindow
    {
        /// <summary>
        /// Created on load, so the handlers and UpdateOkButtonState depend on the Loaded handler
        /// having run first.
        /// </summary>
        private ItemPickerUserControl _itemPickerUserControl;

        /// <summary>
        /// Required before load, both to resolve the existing sources and to filter servers by Id.
        /// </summary>
        public AccessControlSystemManager AccessControlSystemManager { get; set; }
        public List<RuleSourceBase> RuleSources { get; set; }

        public AccessControlOperationableInstancePickerWindow()
        {
            InitializeComponent();
        }

        private void AccessControlOperationableInstancePickerWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (RuleSources == null)
            {
                RuleSources = new List<RuleSourceBase>();
            }

            // Each OperationableInstanceId is looked up, and any result that is not an
            // AccessControlOperationableInstance, including null, is dropped by OfType, so such
            // sources are not preselected and are lost on OK.
            List<Item> items = RuleSources.OfType<AccessControlOperationableInstanceRuleSource>().Select(ruleSourceBase => AccessControlSystemManager.GetAccessControlElement(ruleSourceBase.OperationableInstanceId)).OfType<AccessControlOperationableInstance>().Select(accessControlOperationableInstance => accessControlOperationableInstance.DrarivelItem).ToList();

            _itemPickerUserControl = new ItemPickerUserControl();
            // The picker offers only these two kinds.
            _itemPickerUserControl.KindFilter = new List<Guid> { AccessControlKind.AccessControlServerKind, AccessControlKind.AccessControlUnitKind };
            _itemPickerUserControl.KindSelected = Guid.Empty;
            // The user cannot change the category or the kind, so the kind filter stays fixed.
            _itemPickerUserControl.CategoryUserSelectable = false;
            _itemPickerUserControl.KindUserSelectable = false;
            _itemPickerUserControl.ItemsSelected = items;
            _itemPickerUserControl.Init();
            // The full configuration is offered, and narrowing happens through KindFilter and
            // IsItemVisibleEvent.
            _itemPickerUserControl.ItemsToSelectFrom = Configuration.Instance.GetItems();
            _itemPickerUserControl.IsItemVisibleEvent += _itemPickerUserControl_IsItemVisibleEvent;
            _itemPickerUserControl.ItemsSelectedChangedEvent += _itemPickerUserControl_ItemsSelectedChangedEvent;
            _itemPickerUserControl.ValidateSelectionEvent += _itemPickerUserControl_ValidateSelectionEvent;

            // Places the WinForms picker inside the WPF window.
            _windowFormsHost.Child = _itemPickerUserControl;

            UpdateOkButtonState();
        }

        /// <summary>
        /// A server whose ServerId.Id differs from this manager's Id is hidden, while units and
        /// other items stay visible; for example, with two access control systems configured, only
        /// the server of this manager is listed.
        /// </summary>
        private void _itemPickerUserControl_IsItemVisibleEvent(ItemPickerForm.IsItemVisibleEventArgs e)
        {
            if (e.Item.FQID.Kind == AccessControlKind.AccessControlServerKind && e.Item.FQID.ServerId.Id != AccessControlSystemManager.Id)
            {
                e.Visible = false;
                return;
            }

            e.Visible = true;
        }

        /// <summary>
        /// Only non-folder server or unit items are accepted, so folder nodes of those kinds and
        /// every other kind are rejected.
        /// </summary>
        private void _itemPickerUserControl_ValidateSelectionEvent(ItemPickerForm.ValidateEventArgs e)
        {
            if (e.Item.FQID.Kind == AccessControlKind.AccessControlServerKind
                || e.Item.FQID.Kind == AccessControlKind.AccessControlUnitKind)
            {
                if (e.Item.FQID.FolderType == FolderType.No)
                {
                    e.AcceptSelection = true;
                    return;
                }
            }
            e.AcceptSelection = false;
        }

        private void _itemPickerUserControl_ItemsSelectedChangedEvent(object sender, EventArgs e)
        {
            UpdateOkButtonState();
        }

        private void UpdateOkButtonState()
        {
            // A null or empty selection disables OK.
            _okButton.IsEnabled = _itemPickerUserControl.ItemsSelected != null && _itemPickerUserControl.ItemsSelected.Any();
        }

        private void _okButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Other rule source types that were in the list are not kept.
            RuleSources = new List<RuleSourceBase>();

            foreach (Item item in _itemPickerUserControl.ItemsSelected)
            {
                // Stores only the ObjectId, which the load step later reads back as
                // OperationableInstanceId.
                RuleSources.Add(new AccessControlOperationableInstanceRuleSource(item.FQID.ObjectId));
            }

            DialogResult = true;
            Close();
        }

        private void _cancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
