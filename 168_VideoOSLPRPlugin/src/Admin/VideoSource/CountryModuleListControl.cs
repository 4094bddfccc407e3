/*
 * Shows a list of country-module rows, each with a check box, and limits which rows may be checked
 * using the set of licensed modules and a count of free licenses. AddItem docks each new row and
 * subscribes to its change and selection events. SetLicense should be called before
 * DisableUnlicensedItems so the limits use the current licenses. When a row's check box changes,
 * the row's change event runs DisableUnlicensedItems and then passes the event on to this
 * control's subscribers, so they see the state after the limits are applied. The control also
 * tracks the selected row so that only one row is highlighted at a time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.LPR.Plugin.Admin.VideoSource
{
    public partial class CountryModuleListControl : UserControl
    {
        /// <summary>
        /// Keyed by the id from LicenseHandler.CountryModuleLicenseId, not by the raw country code,
        /// and that same id is handed to each row as its CountryCode.
        /// </summary>
        private Dictionary<string, CountryModuleListItem> _items = new Dictionary<string, CountryModuleListItem>();
        private HashSet<string> _licensedCountries = new HashSet<string>();
        private CountryModuleListItem _selectedItem;
        /// <summary>
        /// How many unlicensed modules may be checked in addition to the licensed ones.
        /// </summary>
        private int _freeLicenses;

        public CountryModuleListControl()
            : base()
        {
            // 
            // The top line  
            //
            InitializeComponent();
            // A thin strip in the window color, docked at the top above the rows.
            Controls.Add(new UserControl() {
                Dock = DockStyle.Top,
                Height = 2,
                BackColor = SystemColors.Window
            });
        }

        public void AddItem(string countryCode, string countryName, bool check)
        {
            // Duplicates are detected on the derived id, so adding a country a second time does
            // nothing and keeps the first row's name and check state.
            string id = LicenseHandler.CountryModuleLicenseId(countryCode);
            if (_items.ContainsKey(id))
                return;

            CountryModuleListItem item = new CountryModuleListItem(id, countryName, check);
            item.Dock = DockStyle.Top;
            item.TabStop = false;
            item.UserChangeEvent += OnUserChangeEvent;
            item.ItemSelectedEvent += OnSelectedEvent;
            _items.Add(id, item);
            Controls.Add(item);
            // Bringing each row to the front makes WinForms dock it after the earlier rows and the
            // strip, so rows stack downward in the order they are added.
            item.BringToFront();
        }

        /// <summary>
        /// Unsubscribes from every row before dropping it, so the discarded rows can no longer call
        /// back into this control. Controls.Clear also removes the top strip, which is why it is
        /// recreated afterwards.
        /// </summary>
        public void Clear()
        {
            foreach (CountryModuleListItem item in _items.Values)
            {
                item.UserChangeEvent -= OnUserChangeEvent;
                item.ItemSelectedEvent -= OnSelectedEvent;
            }
            _items.Clear();
            // 
            // The top line 
            // 
            Controls.Clear();

            Controls.Add(new UserControl() {
                Dock = DockStyle.Top,
                Height = 2,
                BackColor = SystemColors.Window
            });

        }

        /// <summary>
        /// Builds a new collection on each read, holding the dictionary keys (license ids) of the
        /// checked rows in dictionary enumeration order; it is empty when nothing is checked.
        /// </summary>
        public Collection<string> CheckedItems
        {
            get
            {
                Collection<string> res = new Collection<string>();
                foreach (KeyValuePair<string, CountryModuleListItem> item in _items)
                {
                    if (item.Value.Checked) res.Add(item.Key);
                }
                return res;
            }
        }

        /// <summary>
        /// Rows whose check box is disabled keep their state, so SetAll(true) cannot check a row
        /// that DisableUnlicensedItems has locked. Each real change raises that row's change event,
        /// which runs DisableUnlicensedItems again.
        /// </summary>
        public void SetAll(bool check)
        {
            foreach (CountryModuleListItem item in _items.Values)
            {
                if (item.CheckEnabled) item.Checked = check;
            }
        }

        /// <summary>
        /// Only stores the values and does not re-evaluate the rows; call DisableUnlicensedItems
        /// afterwards.
        /// </summary>
        public void SetLicense(Collection<string> licensedCountries, int freeLicenses)
        {
            _licensedCountries = new HashSet<string>(licensedCountries);
            _freeLicenses = freeLicenses;
        }

        public void DisableUnlicensedItems()
        {
            // First pass: collects checked ids that are not licensed, which are the ones using up
            // free licenses. It stops once the count reaches the number of free licenses.
            HashSet<string> tmpAdd = new HashSet<string>();
            foreach (string countryCode in CheckedItems)
            {
                string id = LicenseHandler.CountryModuleLicenseId(countryCode);
                if (!_licensedCountries.Contains(id))
                {
                    tmpAdd.Add(id);
                }
                if (tmpAdd.Count >= _freeLicenses)
                    break;
            }

            foreach (CountryModuleListItem item in _items.Values)
            {
                string tmpId = LicenseHandler.CountryModuleLicenseId(item.CountryCode);
                // A row stays enabled if it is licensed, already holds a free license, or free
                // licenses remain. Example: with 2 free licenses and one unlicensed row checked,
                // the count is 1 < 2, so every row stays enabled; once a second is checked, the
                // remaining unchecked unlicensed rows are disabled.
                if (_licensedCountries.Contains(tmpId) || tmpAdd.Contains(tmpId) || tmpAdd.Count < _freeLicenses)
                {
                    item.CheckEnabled = true;
                }
                else
                {
                    // Unchecking raises the row's change event, which re-enters this method and
                    // notifies subscribers. The nested call only changes row states, not the
                    // dictionary, so this loop can continue.
                    if (item.Checked)
                        item.Checked = false;
                    item.CheckEnabled = false;
                }
            }
        }

        /// <summary>
        /// Removes the highlight from the previously selected row, unless the same row was clicked
        /// again. A sender that is not a row leaves no row recorded as selected.
        /// </summary>
        private void OnSelectedEvent(object sender, EventArgs e)
        {
            if (_selectedItem != null && _selectedItem != sender) _selectedItem.UnselectItem();
            _selectedItem = sender as CountryModuleListItem;
        }

        #region Events
        /// <summary>
        /// Backs the explicit add and remove accessors. Delegate.Combine and Delegate.Remove accept
        /// null, so the first add and the removal of the last handler need no checks.
        /// </summary>
        private EventHandler m_userChangeEvent;

        public event EventHandler UserChangeEvent
        {
            add { m_userChangeEvent = (EventHandler) Delegate.Combine(m_userChangeEvent, value); }
            remove { m_userChangeEvent = (EventHandler) Delegate.Remove(m_userChangeEvent, value); }
        }

        /// <summary>
        /// The limits are applied before forwarding, so subscribers that read CheckedItems see any
        /// rows that were just unchecked; the sender passed on is the row, not this control.
        /// </summary>
        private void OnUserChangeEvent(object sender, EventArgs e)
        {
            DisableUnlicensedItems();
            if (m_userChangeEvent != null)
                m_userChangeEvent(sender, e);
        }
        #endregion
    }
}
