/*
 * Lets the user choose which license plate lists a video source uses: all lists, stored as a
 * single Guid.Empty, or the lists checked in clbLists. FillContent saves the item's ids in
 * _selectedPlateLists, picks a radio button and queues UpdatePlateListsAsync. That method reads
 * plate list items on a thread pool thread and posts them to UpdatePlateLists, which fills
 * clbLists on the UI thread. UpdateItem writes the choice back. While _updating is true, check
 * changes made by code bypass the logic in clbLists_ItemCheck.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.ComponentModel;
using System.ServiceModel;
using System.Windows.Forms;
using VideoOS.LPR.Common.Config;
using VideoOS.LPR.Plugin.Resources;
using Platform = VideoOS.Platform;

namespace VideoOS.LPR.Plugin.Admin.VideoSource
{
    [ToolboxItem(false)]
    public partial class PlateListTab : UserControl, IVideoSourceTab
    {
        /// <summary>
        /// Raised by both radio buttons and by item checks made outside an _updating block,
        /// including each one made by the select and deselect buttons.
        /// </summary>
        public event EventHandler ConfigurationChangedByUser;
        public event EventHandler ShowTestPreview;

        object _listLock = new object();
        private bool _updating;
        /// <summary>
        /// Holds the ids from the last FillContent; UpdatePlateLists reads it, so it needs
        /// FillContent to have set it first.
        /// </summary>
        private HashSet<Guid> _selectedPlateLists;

        public PlateListTab()
        {
            InitializeComponent();
        }

        #region IVideoSourceTab Members

        /// <summary>
        /// In selected mode with no items loaded, or with neither radio checked after ClearContent,
        /// item.LicensePlateLists is left unchanged, so a save before loading finishes keeps the
        /// old value.
        /// </summary>
        public void UpdateItem(VideoSourceItem item)
        {
            if (rbAllLists.Checked)
            {
                // Guid.Empty alone means all lists, which is what FillContent's Contains check
                // looks for.
                List<Guid> newList = new List<Guid>() { Guid.Empty };
                item.LicensePlateLists = newList.ToArray();
            }
            else if (rbSelectedLists.Checked && clbLists.Items.Count > 0)
            {
                List<Guid> newList = new List<Guid>();
                foreach (CheckedListBoxItem<Guid> listItem in clbLists.CheckedItems)
                    newList.Add(listItem.Value);
                item.LicensePlateLists = newList.ToArray();
            }
        }

        /// <summary>
        /// Changing a radio's Checked runs its CheckedChanged handler, which raises
        /// ConfigurationChangedByUser; this happens before the old items are cleared below.
        /// </summary>
        public void FillContent(VideoSourceItem item)
        {
            lock (_listLock)
            {
                _selectedPlateLists = new HashSet<Guid>(item.LicensePlateLists);
                if (_selectedPlateLists.Contains(Guid.Empty))
                    rbAllLists.Checked = true;
                else
                    rbSelectedLists.Checked = true;                
            }
            pnlLists.Enabled = false;
            clbLists.Items.Clear();
            lblListFail.Text = Strings.CountryModules_Loading;
            lblListFail.Visible = true;
            // Passing the current SynchronizationContext lets the worker post back to the UI
            // thread; if it is null, nothing is posted and the loading message stays.
            ThreadPool.QueueUserWorkItem(UpdatePlateListsAsync, SynchronizationContext.Current);
        }

        public bool ValidateContent()
        {
            return true;
        }

        public void ClearContent()
        {            
            rbAllLists.Checked = false;
            rbSelectedLists.Checked = false;
            lblListFail.Visible = true;
            lblListFail.Text = string.Empty;
            clbLists.Items.Clear();
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Each platform item becomes one entry keyed by its FQID object id; a missing node or item
        /// manager yields an empty map.
        /// </summary>
        private void UpdatePlateListsAsync(object state)
        {
            Dictionary<Guid, string> plateLists = new Dictionary<Guid, string>();
            Platform.Admin.ItemNode node = Platform.Util.PluginManager.GetItemNode(Constants.PlateListKind);
            if (node != null && node.ItemManager != null)
            {
                List<Platform.Item> items = node.ItemManager.GetItems();
                foreach (Platform.Item item in items)
                {
                    plateLists.Add(item.FQID.ObjectId, item.Name);
                }
            }
            SynchronizationContext context = state as SynchronizationContext;
            if (context != null)
            {
                context.Post(UpdatePlateLists, plateLists);
            }
        }

        private void UpdatePlateLists(object state)
        {
            Dictionary<Guid, string> lists = state as Dictionary<Guid, string>;
            clbLists.Items.Clear();
            // An empty map is shown as server offline, and the panel stays disabled.
            if (lists.Count == 0)
            {
                lblListFail.Text = Strings.PlateLists_ServerOffline;
                return;
            }
            _updating = true;
            try
            {
                lock (_listLock)
                {
                    int count = 0;
                    foreach (var item in lists)
                    {
                        int i = clbLists.Items.Add(new CheckedListBoxItem<Guid>(item.Value, item.Key));
                        if (_selectedPlateLists.Contains(item.Key))
                        {
                            clbLists.SetItemChecked(i, true);
                            ++count;
                        }
                    }
                    // If no saved id matched and the source is not in all-lists mode, the
                    // unregistered plate entry is checked as a default; for example, saved ids {X}
                    // against server lists {A, unregistered} checks only the unregistered entry.
                    if (count == 0 && !_selectedPlateLists.Contains(Guid.Empty))
                    {
                        for (int i = 0; i < clbLists.Items.Count; ++i)
                        {
                            CheckedListBoxItem<Guid> item = clbLists.Items[i] as CheckedListBoxItem<Guid>;
                            if (item.Value.Equals(Constants.UnregisteredPlateId))
                                clbLists.SetItemChecked(i, true);
                        }
                    }
                }
            }
            finally
            {
                _updating = false;
            }
            lblListFail.Visible = false;
            // In all-lists mode the restored checks stay visible but cannot be edited.
            pnlLists.Enabled = rbSelectedLists.Checked;
        }

        private void OnUserChange(object sender, EventArgs e)
        {
            if (ConfigurationChangedByUser != null)
                ConfigurationChangedByUser(this, new EventArgs());
        }

        #endregion

        #region Event Handlers

        private void rbAllLists_CheckedChanged(object sender, EventArgs e)
        {
            lblAllLists.Enabled = rbAllLists.Checked;
            OnUserChange(sender, e);
        }

        /// <summary>
        /// Runs both when this radio gains the check and when it loses it to rbAllLists. Entering
        /// selected mode checks the unregistered plate entry, and leaving it unchecks the checked
        /// items, all without the ItemCheck logic.
        /// </summary>
        private void rbSelectedLists_CheckedChanged(object sender, EventArgs e)
        {
            _updating = true;
            try
            {
                pnlLists.Enabled = rbSelectedLists.Checked && clbLists.Items.Count > 0;
                if (rbSelectedLists.Checked)
                {
                    for (int i = 0; i < clbLists.Items.Count; ++i)
                    {
                        CheckedListBoxItem<Guid> item = clbLists.Items[i] as CheckedListBoxItem<Guid>;
                        if (item.Value.Equals(Constants.UnregisteredPlateId))
                            clbLists.SetItemChecked(i, true);
                    }
                }
                else
                {
                    foreach (int i in clbLists.CheckedIndices)
                        clbLists.SetItemChecked(i, false);
                }
            }
            finally
            {
                _updating = false;
            }
            OnUserChange(sender, e);
        }

        /// <summary>
        /// With _updating false, each SetItemChecked passes through clbLists_ItemCheck and raises
        /// ConfigurationChangedByUser.
        /// </summary>
        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < clbLists.Items.Count; ++i)
                clbLists.SetItemChecked(i, true);
        }

        /// <summary>
        /// Each uncheck passes through clbLists_ItemCheck, which refuses to uncheck the last
        /// checked item.
        /// </summary>
        private void btnDeselectAll_Click(object sender, EventArgs e)
        {
            foreach (int i in clbLists.CheckedIndices)
                clbLists.SetItemChecked(i, false);
        }

        private void btnTestSettings_Click(object sender, EventArgs e)
        {
            if (ShowTestPreview != null)
                ShowTestPreview(this, new EventArgs());
        }

        /// <summary>
        /// Keeps at least one list checked: an uncheck becomes a check when no other item is
        /// checked. GetItemChecked still reports the old state, so e.Index is skipped. For example,
        /// with only A checked, unchecking A leaves A checked.
        /// </summary>
        private void clbLists_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (!_updating)
            {
                bool checkedItem = false;
                if (e.NewValue == CheckState.Unchecked)
                {
                    for (int i = 0; i < clbLists.Items.Count; ++i)
                    {
                        if (e.Index != i && clbLists.GetItemChecked(i))
                            checkedItem = true;
                    }
                    if (!checkedItem)
                        e.NewValue = CheckState.Checked;
                }
                OnUserChange(sender, e);
            }
        }

        #endregion

    }
}
