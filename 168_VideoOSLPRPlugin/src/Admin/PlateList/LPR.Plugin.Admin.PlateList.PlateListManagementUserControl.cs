/*
 * Edits one license plate list configuration item in a WPF control. FillContent stores the item as
 * a baseline, resolves its trigger event IDs into items, and switches the view between a read-only
 * layout for the unregistered-plates list and an editable layout. Edits to the name or the trigger
 * events are compared with that baseline and raise ConfigurationChangedByUser only when they
 * differ. UpdateItem later writes the name and trigger events to the given item and to the
 * manager, only if something changed. FillContent has to run first, because every comparison reads
 * the baseline it sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.Admin.PlateList
{
    /// <summary>
    /// UserControl for creating and altering a license plate list.
    /// </summary>
    public partial class PlateListManagementUserControl
    {
        /// <summary>
        /// Baseline set by FillContent. Change detection always compares against this item's name
        /// and trigger IDs, not against the latest saved values.
        /// </summary>
        private LicensePlateListConfigItem _initialListItem;
        private readonly LicensePlateListManager _licensePlateListManager;

        internal event EventHandler ConfigurationChangedByUser;

        /// <summary>
        /// Current trigger event selection. It is rebuilt by SetTriggerEvents and replaced
        /// wholesale when the picker dialog returns OK.
        /// </summary>
        private List<Item> _triggerEvents = new List<Item>();

        /// <summary>
        /// Constructor
        /// </summary>
        public PlateListManagementUserControl(LicensePlateListManager licensePlateListManager)
        {
            InitializeComponent();
            _licensePlateListManager = licensePlateListManager;
        }

        internal string DisplayName
        {
            get { return LicensePlateListName.Text; }
            set { LicensePlateListName.Text = value; }
        }

        /// <summary>
        /// Trigger events are resolved before their text is built, and the plate sub-control is
        /// cleared before either layout is applied. The unregistered layout never refills it, so it
        /// stays empty.
        /// </summary>
        internal void FillContent(Item item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            _initialListItem = item as LicensePlateListConfigItem;

            if (_initialListItem == null)
                throw new ArgumentException("item is not of type LicensePlateListConfigItem", "item");

            SetTriggerEvents(_initialListItem.TriggerEventIds);
            SetTriggerEventText();

            _plateListLicensePlatesManagementUserControl.Clear();

            // Only the list whose ObjectId equals Constants.UnregisteredPlateId gets the read-only
            // layout.
            if (_initialListItem.FQID.ObjectId == Constants.UnregisteredPlateId)
            {
                ConfigureUnregisteredPlateList(item);
            }
            else
            {
                ConfigureStandardPlateList(item);
            }

            IsEnabled = true;
        }

        /// <summary>
        /// The contents and custom-field controls are hidden and the name is locked, so the user
        /// cannot change this list.
        /// </summary>
        private void ConfigureUnregisteredPlateList(Item item)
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

        private void ConfigureStandardPlateList(Item item)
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

            // Loads the plates through the manager using the baseline's ID, name and property
            // definitions.
            _plateListLicensePlatesManagementUserControl.Update(_initialListItem.FQID.ObjectId,
                _initialListItem.Name, _initialListItem.PropertyDefinitions, _licensePlateListManager,
                true);
        }

        /// <summary>
        /// The baseline is left in place, so a later UpdateItem still compares against the last
        /// filled item.
        /// </summary>
        internal void ClearContent()
        {
            LicensePlateListName.Text = string.Empty;
            EventsList.Text = string.Empty;
            _triggerEvents.Clear();
            IsEnabled = false;
        }

        internal void UpdateItem(Item item)
        {
            var triggerEventIds = _triggerEvents.Select(x => x.FQID).ToArray();

            // The manager is called only when the trimmed name or the set of trigger IDs differs
            // from the baseline. Otherwise the item is left untouched.
            if ((ListNameChanged()) || (TriggerEventsChanged(triggerEventIds)))
            {
                item.Name = DisplayName;
                var configurationItem = item as LicensePlateListConfigItem;
                configurationItem.TriggerEventIds = triggerEventIds;

                _licensePlateListManager.ModifyLicensePlateList(configurationItem.FQID.ObjectId,
                    configurationItem.Name, configurationItem.PropertyDefinitions, configurationItem.TriggerEventIds);
            }
        }

        internal void OnUserChange(object sender, EventArgs e)
        {
            if (ConfigurationChangedByUser != null)
            {
                ConfigurationChangedByUser(this, new EventArgs());
            }
        }

        /// <summary>
        /// Open the event selection box.
        /// </summary>
        private void SelectEventsButton_Click(object sender, RoutedEventArgs e)
        {
            // Windows Forms picker seeded with the current selection. Only Output and TriggerEvent
            // kinds are offered.
            using (var dialog = new CustomItemPickerForm())
            {
                dialog.Text = VideoOS.LPR.Plugin.Resources.Strings.PlateList_EventSelection;

                dialog.KindFilter = new List<Guid> { Kind.Output, Kind.TriggerEvent };

                dialog.ItemsSelected = _triggerEvents;
                dialog.AllowAllItems = false;

                var result = dialog.ShowDialog();

                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    var selected = dialog.ItemsSelected;

                    _triggerEvents = selected;

                    SetTriggerEventText();

                    // Picking exactly the baseline set again, in any order, raises no change
                    // event.
                    if (TriggerEventsChanged(selected.Select(item => item.FQID)))
                        OnUserChange(this, e);
                }
            }
        }

        private bool ListNameChanged()
        {
            // Both sides are trimmed, so "Cars " and "Cars" count as the same name.
            return _initialListItem.Name.Trim() != DisplayName.Trim();
        }

        /// <summary>
        /// An ID the configuration cannot resolve is kept as a placeholder item with the
        /// unknown-item name. That way the ID survives the next save.
        /// </summary>
        private void SetTriggerEvents(IEnumerable<FQID> triggerEventIds)
        {
            _triggerEvents.Clear();

            if (triggerEventIds == null) return;
            
            foreach (var fqid in triggerEventIds)
            {
                Item item = VideoOS.Platform.Configuration.Instance.GetItem(fqid);
                if (item == null)
                {
                    item = new Item(fqid, VideoOS.LPR.Plugin.Resources.Strings.PlateList_UnknownItem);
                }

                _triggerEvents.Add(item);
            }
        }

        private void SetTriggerEventText()
        {
            // The Any guard is needed because Aggregate throws on an empty sequence. Names A and B
            // give "A, B".
            EventsList.Text = _triggerEvents.Any() ? _triggerEvents.Select(e => e.Name).Aggregate((a, b) => a + ", " + b) : string.Empty;
        }

        private bool TriggerEventsChanged(IEnumerable<FQID> newTriggerEvents)
        {
            // With no baseline IDs, any non-empty selection is a change and an empty one is not.
            if (_initialListItem.TriggerEventIds == null) return newTriggerEvents.Any();

            // The set comparison ignores order and duplicates, so baseline {A,B} equals a new
            // selection of [B,A,A].
            var set = new HashSet<FQID>(_initialListItem.TriggerEventIds);

            return !set.SetEquals(newTriggerEvents);
        }

        private void LicensePlateListName_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (ListNameChanged())
                OnUserChange(this, e);
        }

        /// <summary>
        /// Open the edit columns window.
        /// </summary>
        private void EditColumnsButton_Click(object sender, RoutedEventArgs e)
        {
            // On a true result, the plate grid is rebuilt from the baseline item's
            // PropertyDefinitions, so it reflects whatever that item now holds.
            var window = new EditLicensePlateListCustomFieldsWindow(_initialListItem, _licensePlateListManager);

            bool? dialogResult = window.ShowDialog();
            if (dialogResult == true)
            {
                _plateListLicensePlatesManagementUserControl.Update(_initialListItem.FQID.ObjectId,
                    _initialListItem.Name, _initialListItem.PropertyDefinitions, _licensePlateListManager,
                    true);
            }
        }
    }
}
