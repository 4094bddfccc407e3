/*
 * Edits one plate list's settings, namely its name and the events or outputs it triggers, and
 * hosts the plate grid control for the list's contents. FillContent stores the given
 * LicensePlateListConfigItem as the baseline that ListNameChanged and TriggerEventsChanged compare
 * against. Edits that differ from that baseline raise ConfigurationChangedByUser, and UpdateItem
 * later writes the name and triggers to the item and sends them to the manager only if something
 * changed. The unregistered-plate list gets a read-only view with its contents group hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using VideoOS.Platform;
using VideoOS.LPR.Plugin.Resources;
using System.Windows;

namespace VideoOS.LPR.Plugin.Admin.MatchLists
{
    public partial class PlateListManagementUserControl : UserControl
    {
        /// <summary>
        /// Baseline for the change checks; FillContent must set it before UpdateItem or any change
        /// check runs.
        /// </summary>
        private LicensePlateListConfigItem _initialListItem;
        /// <summary>
        /// Current trigger selection, whose names are shown in EventsList and whose FQIDs are saved
        /// by UpdateItem.
        /// </summary>
        private List<Item> _triggerEvents = new List<Item>();
        private readonly LicensePlateListManager _licensePlateListManager;

        internal event EventHandler ConfigurationChangedByUser;
        public PlateListManagementUserControl(LicensePlateListManager licensePlateListManager)
        {
            InitializeComponent();
            _licensePlateListManager = licensePlateListManager;
        }

        internal string DisplayName
        {
            get => LicensePlateListName.Text;
            set => LicensePlateListName.Text = value;
        }

        internal void FillContent(Item item)
        {
            // Throws for null or for an item that is not a LicensePlateListConfigItem.
            if (item == null) throw new ArgumentNullException(nameof(item));

            _initialListItem = item as LicensePlateListConfigItem;
            if (_initialListItem == null)
                throw new ArgumentException("item is not of type LicensePlateListConfigItem", nameof(item));

            SetTriggerEvents(_initialListItem.TriggerEventIds);
            SetTriggerEventText();
            // The grid is cleared before either branch, so the previous list's plates never
            // remain; the unregistered branch leaves it cleared.
            _plateListLicensePlatesManagementUserControl.Clear();

            if (_initialListItem.FQID.ObjectId == Constants.UnregisteredPlateId)
            {
                ListContentsGroupBox.Visibility = Visibility.Collapsed;
                ListContentsGroupBox.IsEnabled = false;
                UnregisteredLicensePlatesHelpText.Visibility = Visibility.Visible;
                LicensePlateListName.Text = item.Name;
                LicensePlateListName.IsEnabled = false;

                EditCustomFieldsButton.IsEnabled = false;
                EditCustomFieldsButton.Visibility = Visibility.Collapsed;
                ListContentsGroupBox.IsEnabled = false;

                _plateListLicensePlatesManagementUserControl.IsEnabled = false;
            }
            else
            {
                ListContentsGroupBox.Visibility = Visibility.Visible;
                ListContentsGroupBox.IsEnabled = true;
                UnregisteredLicensePlatesHelpText.Visibility = Visibility.Collapsed;
                LicensePlateListName.IsEnabled = true;
                LicensePlateListName.IsReadOnly = false;

                EditCustomFieldsButton.IsEnabled = true;
                EditCustomFieldsButton.Visibility = Visibility.Visible;
                ListContentsGroupBox.IsEnabled = true;
                LicensePlateListName.Text = item.Name;

                _plateListLicensePlatesManagementUserControl.IsEnabled = true;
                // Loads the list's plates with editing always allowed from this control.
                _plateListLicensePlatesManagementUserControl.Update(_initialListItem.FQID.ObjectId, _initialListItem.Name, _initialListItem.PropertyDefinitions, _licensePlateListManager, editAllowed: true);
            }

            // Undoes the disable done by ClearContent.
            IsEnabled = true;
        }

        /// <summary>
        /// Leaves the baseline item in place, and only the next FillContent replaces it.
        /// </summary>
        internal void ClearContent()
        {
            LicensePlateListName.Text = string.Empty;
            EventsList.Text = string.Empty;
            _triggerEvents.Clear();
            IsEnabled = false;
        }

        internal void UpdateItem(VideoOS.Platform.Item item)
        {
            var triggerEventIds = _triggerEvents.Select(x => x.FQID).ToArray();
            // Writes back only when the trimmed name or the trigger set differs from the baseline.
            if (ListNameChanged() || TriggerEventsChanged(triggerEventIds))
            {
                // The untrimmed display name is stored even though the change check compares
                // trimmed text.
                item.Name = DisplayName;
                var configItem = item as LicensePlateListConfigItem;
                configItem.TriggerEventIds = triggerEventIds;
                _licensePlateListManager.ModifyMatchListAsync(configItem.FQID.ObjectId, configItem.Name,
                    configItem.PropertyDefinitions, configItem.TriggerEventIds);
            }
        }

        internal void OnUserChange(object sender, EventArgs e)
        {
            ConfigurationChangedByUser?.Invoke(this, EventArgs.Empty);
        }

        private void SelectEventsButton_Click(object sender, RoutedEventArgs e)
        {
            using (CustomItemPickerForm itemPicker = new CustomItemPickerForm())
            {
                itemPicker.Text = VideoOS.LPR.Plugin.Resources.Strings.PlateList_EventSelection;
                // Only outputs and trigger events can be picked.
                itemPicker.KindFilter = new List<Guid>
                {
                    Kind.Output,
                    Kind.TriggerEvent
                };
                // The picker starts with the current selection.
                itemPicker.ItemsSelected = _triggerEvents;
                itemPicker.AllowAllItems = false;
                if (itemPicker.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    var newSelectedItems = itemPicker.ItemsSelected;
                    _triggerEvents = newSelectedItems;
                    SetTriggerEventText();

                    var newTriggerEvents = newSelectedItems.Select(item => item.FQID);
                    // Compared with the baseline rather than the previous pick, so picking back
                    // the original set raises no change event.
                    if (TriggerEventsChanged(newTriggerEvents))
                    {
                        OnUserChange(this, e);
                    }
                }
            }
        }

        private bool ListNameChanged()
        {
            // Trimmed on both sides, so "List " and "List" count as equal.
            return _initialListItem.Name.Trim() != DisplayName.Trim();
        }

        private void SetTriggerEvents(IEnumerable<FQID> triggerEventIds)
        {
            _triggerEvents.Clear();
            if (triggerEventIds == null) return;

            foreach (var fqid in triggerEventIds)
            {
                // An FQID that cannot be resolved keeps a placeholder name, so its id still
                // survives the next save.
                var item = VideoOS.Platform.Configuration.Instance.GetItem(fqid);
                if (item == null)
                    item = new Item(fqid, Strings.PlateList_UnknownItem);
                
                _triggerEvents.Add(item);
            }
        }

        private void SetTriggerEventText()
        {
            // Aggregate throws on an empty sequence, hence the count check; names are joined as
            // "A, B, C".
            EventsList.Text = _triggerEvents.Count > 0
                ? _triggerEvents.Select(e => e.Name).Aggregate((a, b) => $"{a}, {b}")
                : string.Empty;
        }

        private bool TriggerEventsChanged(IEnumerable<FQID> newTriggerEvents)
        {
            // With no stored triggers, any new trigger counts as a change.
            if (_initialListItem.TriggerEventIds == null)
            {
                return newTriggerEvents.Any();
            }

            // The comparison is a set comparison that ignores order and duplicates, so [A, B] and
            // [B, A, A] are equal.
            var originalEvents = new HashSet<FQID>(_initialListItem.TriggerEventIds);
            return !originalEvents.SetEquals(newTriggerEvents);
        }

        private void LicensePlateListName_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (ListNameChanged())
            {
                OnUserChange(this, e);
            }
        }

        private void EditColumnsButton_Click(object sender, RoutedEventArgs e)
        {
            EditLicensePlateListCustomFieldsWindow editMatchListCustomFieldsWindow = new EditLicensePlateListCustomFieldsWindow(_initialListItem, _licensePlateListManager);
            var result = editMatchListCustomFieldsWindow.ShowDialog();
            if (result.HasValue && result.Value)
            {
                // Update rebuilds the grid's columns from the item's property definitions and
                // restarts at page 0 with the default page size.
                _plateListLicensePlatesManagementUserControl.Update(_initialListItem.FQID.ObjectId, _initialListItem.Name, _initialListItem.PropertyDefinitions, _licensePlateListManager, editAllowed: true);
            }
        }
    }
}
