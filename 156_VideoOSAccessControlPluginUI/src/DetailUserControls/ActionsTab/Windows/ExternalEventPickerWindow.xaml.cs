/*
 * Lets the user choose input events and trigger events as rule sources through a hosted
 * ItemPickerUserControl. On load, each SystemItemRuleSource in RuleSources is resolved with
 * Configuration.Instance.GetItem, and the items that are found are preselected. Validation accepts
 * only non-folder items of the two event kinds. Unlike the operationable instance picker, it has
 * no visibility filter and does not lock the kind selection. OK rebuilds RuleSources from the full
 * FQID of each selected item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.Data.Rule;
using VideoOS.Platform.UI;

namespace VideoOS.AccessControl.Plugin.UI.DetailUserControls.ActionsTab.Windows
{
    using Configuration = VideoOS.Platform.Configuration;

    public partial class ExternalEventPickerWindow
    {
        private ItemPickerUserControl _itemPickerUserControl;

        /// <summary>
        /// Read on load and replaced on OK, and only SystemItemRuleSource entries take part.
        /// </summary>
        public List<RuleSourceBase> RuleSources { get; set; }

        public ExternalEventPickerWindow()
        {
            InitializeComponent();
        }

        private void ExternalEventPickerWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (RuleSources == null)
            {
                RuleSources = new List<RuleSourceBase>();
            }

            // Ids for which GetItem returns null are filtered out, so they are not preselected and
            // a later OK drops them from RuleSources.
            List<Item> items = RuleSources.OfType<SystemItemRuleSource>().Select(ruleSourceBase => Configuration.Instance.GetItem(ruleSourceBase.ItemId)).Where(item => item != null).ToList();

            _itemPickerUserControl = new ItemPickerUserControl();
            // Restricts the picker to input events and trigger events.
            _itemPickerUserControl.KindFilter = new List<Guid> { Kind.InputEvent, Kind.TriggerEvent };
            _itemPickerUserControl.KindSelected = Guid.Empty;
            _itemPickerUserControl.CategoryUserSelectable = false;
            _itemPickerUserControl.ItemsSelected = items;
            _itemPickerUserControl.Init();
            // The full configuration is offered, and KindFilter narrows what is shown.
            _itemPickerUserControl.ItemsToSelectFrom = Configuration.Instance.GetItems();
            _itemPickerUserControl.ItemsSelectedChangedEvent += _itemPickerUserControl_ItemsSelectedChangedEvent;
            _itemPickerUserControl.ValidateSelectionEvent += _itemPickerUserControl_ValidateSelectionEvent;

            // Places the WinForms picker inside the WPF window.
            _windowFormsHost.Child = _itemPickerUserControl;

            // Preselected items can enable OK straight away.
            UpdateOkButtonState();
        }

        private void _itemPickerUserControl_ValidateSelectionEvent(ItemPickerForm.ValidateEventArgs e)
        {
            // Folder nodes and all other kinds are refused, so only concrete event items can be
            // chosen.
            if (e.Item.FQID.Kind == Kind.InputEvent || e.Item.FQID.Kind == Kind.TriggerEvent)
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
            // Any previous entries are discarded, including rule sources of other types.
            RuleSources = new List<RuleSourceBase>();
            
            foreach (Item item in _itemPickerUserControl.ItemsSelected)
            {
                // Stores the whole FQID, while the load step reads back only ItemId.
                RuleSources.Add(new SystemItemRuleSource(item.FQID));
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
