/*
 * Wraps a recorder tree in a collapsible filter area. Each search term the user enters becomes a
 * removable chip label in a flow panel, and the tree then shows only devices that match every
 * term. Each chip's Tag holds a FilterSettings with the text, a flag saying its server search must
 * run again, and the last search result. Every change goes through UpdateFilter:
 * UpdateSearchResults reruns the flagged searches, then ApplyFilter intersects their device ids,
 * adds the matching hardware and recording server ids, and gives the tree a NodeFilter. If a
 * search fails, the chip or checkbox change that started it is rolled back and an error is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using VideoOS.Administration.Client;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using VideoOS.Vms.Utilities.Oem;
using Infragistics.Win.UltraWinTree;
using VideoOS.Common.Controls;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Implements a tree control for displaying MeltaLio Corporate Recorder system elements.
    /// </summary>
    public partial class RecorderTreeAndFilter : UserControl
    {
        /// <summary>
        /// Width of the header panel not used by the chip panel, measured once after
        /// InitializeComponent. On resize it is subtracted from the new header width, so the margin
        /// stays the same. Example: header 300 and chip panel 220 give 80, so a 400-wide header
        /// allows a 320-wide chip panel.
        /// </summary>
        private int initialSearchFilterPanelDelta;
        /// <summary>
        /// True only while the checkbox handler's catch block reverts Checked, so the
        /// CheckedChanged raised by that revert returns at once instead of searching again.
        /// </summary>
        private bool ignoreShowDisabledDevicesCheckChanged;

        /// <summary>
        /// Tree of the recording servers and their channels in the MeltaLio Corporate Recorder system.
        /// </summary>
        public RecorderTree Tree => treeRecorder;

        /// <summary>
        /// Reads the format string from resources on every call, because ApplyFilter overwrites the
        /// label's Text with the formatted device count.
        /// </summary>
        private string FilterHeaderLabelFilteredOriginalText => new ComponentResourceManager(typeof(RecorderTreeAndFilter))
            .GetString("filterHeaderLabelFiltered.Text");

        /// <summary>
        /// Initializes a new instance of the <see cref="RecorderTreeAndFilter"/> class.
        /// </summary>
        public RecorderTreeAndFilter()
        {
            InitializeComponent();
            // The width is capped at the designer width and the height at 400 before AutoSize is
            // turned on, so extra chips wrap downward instead of widening the panel.
            searchFilterPanel.MaximumSize = new Size(searchFilterPanel.Width, 400);
            initialSearchFilterPanelDelta = filterHeaderPanel.Width - searchFilterPanel.Width;
            searchFilterPanel.AutoSize = true;

            // Load-time collapsing of the options and filter setup is only hooked up outside the
            // designer.
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                Load += RecorderTreeAndFilter_Load;
            }
        }

        private void RecorderTreeAndFilter_Load(object sender, EventArgs e)
        {
            // Starts with the options collapsed. With no chips yet, UpdateFilter clears the tree
            // filter and shows the no-filter label.
            filterOptionsPanel.Visible = false;
            UpdateChevron();
            UpdateFilter();
        }
    
        private void ChevronPictureBox_MouseClick(object sender, MouseEventArgs e)
        {
            ToggleFilterPanel();
        }
        
        private void FilterHeaderPanel_MouseClick(object sender, MouseEventArgs e)
        {
            ToggleFilterPanel();
        }

        private void FilterHeaderLabel_Click(object sender, EventArgs e)
        {
            ToggleFilterPanel();
        }

        private void SearchFilterPanel_Click(object sender, EventArgs e)
        {
            ToggleFilterPanel();
        }

        /// <summary>
        /// The header panel, both header labels, the chevron, the chip panel and each chip all
        /// toggle the options panel this way.
        /// </summary>
        private void ToggleFilterPanel()
        {
            filterOptionsPanel.Visible = !filterOptionsPanel.Visible;
            UpdateChevron();
        }
        
        private void UpdateChevron()
        {
            chevronPictureBox.BackgroundImage = filterOptionsPanel.Visible
                ? Properties.Resources.Chevron_open
                : Properties.Resources.Chevron_closed;
        }

        private void FilterTextBox_ProcessingDialogKey(object sender, KeyEventArgs e)
        {
            // Return adds the typed term only while the text box has focus, and the key is then
            // marked handled.
            if (e.KeyData == Keys.Return && filterTextBox.Focused)
            {
                AddNewFilter();
                e.Handled = true;
            }
        }

        private void ApplyFilterButton_Click(object sender, EventArgs e)
        {
            AddNewFilter();
        }
        
        private void AddNewFilter()
        {
            // The trimmed text is written back, so whitespace-only input empties the box and adds
            // no chip.
            filterTextBox.Text = filterTextBox.Text.Trim();
            if (filterTextBox.Text.Length == 0)
            {
                return;
            }
            
            // A round-trip UTC timestamp is used as a suffix for the control names, which
            // RemoveByKey later looks up to find this chip.
            string key = DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture);
            
            // The left padding of 16 leaves room for the 12-pixel close button placed at x=3. The
            // new FilterSettings starts flagged, so the next UpdateFilter runs its search.
            var searchLabel = new Label
            {
                AutoSize = true,
                BackColor = Color.SkyBlue,
                Name = "searchLabel " + key,
                Location = new Point(0, 2),
                Padding = new Padding(16, 3, 3, 3),
                Margin = new Padding(2),
                Text = filterTextBox.Text,
                Tag = new FilterSettings(filterTextBox.Text)
            };
            searchLabel.Click += (s, args) => ToggleFilterPanel();

            // Y centres the cross vertically. For example, a label 20 high gives (20 - 12 - 2) / 2
            // = 3.
            var closeButton = new NoFocusButton
            {
                BackColor = Color.Transparent,
                BackgroundImage = Properties.Resources.Cross,
                BackgroundImageLayout = ImageLayout.Center,
                FlatAppearance =
                {
                    BorderSize = 0,
                    MouseOverBackColor =Color.DodgerBlue,
                    MouseDownBackColor = Color.PaleTurquoise
                },
                FlatStyle = FlatStyle.Flat,
                Location = new Point(3, (searchLabel.Height - 12 - 2) / 2), // 12 for closeButton.Height
                Name = "closeButton " + key,
                Size = new Size(12, 12),
                UseVisualStyleBackColor = false
            };
            // Removing a chip needs no new server call: the other chips keep their cached results
            // and only the intersection is recomputed. The panel hides once the last chip is gone.
            closeButton.Click += (s, args) =>
            {
                searchFilterPanel.Controls.RemoveByKey(searchLabel.Name);
                searchLabel.Dispose();
                searchFilterPanel.Visible = searchFilterPanel.Controls.Count != 0;
                UpdateFilter();
            };
            searchLabel.Controls.Add(closeButton);
            searchFilterPanel.Controls.Add(searchLabel);

            searchFilterPanel.Visible = true;

            // Clearing the text raises TextChanged, which disables the apply button until a new
            // term is typed.
            filterTextBox.Text = string.Empty;
            
            ApplyFilterButton.Focus();

            // Only the new chip is flagged, so only its search runs here. On failure the chip is
            // removed again, so no chip stays without a result.
            try
            {
                UpdateFilter();
            }
            catch (VmoException exc)
            {
                searchFilterPanel.Controls.RemoveByKey(searchLabel.Name);
                searchLabel.Dispose();
                searchFilterPanel.Visible = searchFilterPanel.Controls.Count != 0;
                string message = string.Format(CultureInfo.CurrentCulture,
                    Properties.Resources.ApplyFilterFailedErrorMessage, exc.Message);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, message, this);   
            }
        }
   
        private void ShowDisabledDevicesCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (ignoreShowDisabledDevicesCheckChanged)
            {
                // Change of checked state has been done by exception handling only
                return;
            }

            // Including or excluding disabled devices changes what the server returns, so every
            // existing chip is flagged to search again.
            var searchControls = FindSearchControlsAsNewList();

            foreach (var searchControl in searchControls)
            {
                (searchControl.Tag as FilterSettings).UpdateSearchResult = true;
            }

            try
            {
                UpdateFilter();
            }
            catch (VmoException exc)
            {
                // Change of checked state from triggering event and from exception loop back to triggering event
                // here ignored to avoid endless loop. And then restore old checked state without triggering event
                ignoreShowDisabledDevicesCheckChanged = true;
                // Reverting the checkbox raises CheckedChanged again; the flag set just above
                // makes that call return at once.
                this.showDisabledDevicesCheckBox.Checked = !(showDisabledDevicesCheckBox.Checked);
                ignoreShowDisabledDevicesCheckChanged = false;

                // Restore old update search results state
                foreach (var searchControl in searchControls)
                {
                    (searchControl.Tag as FilterSettings).UpdateSearchResult = false;
                }

                {
                    string message = string.Format(CultureInfo.CurrentCulture,
                        Properties.Resources.ApplyFilterFailedErrorMessage, exc.Message);
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, message, this);
                }
            }
        }

        /// <summary>
        /// Copies the controls into a list, so callers can clear or dispose them while enumerating,
        /// and UpdateFilter's two steps see the same set.
        /// </summary>
        private List<Control> FindSearchControlsAsNewList()
        {
            return searchFilterPanel.Controls.Cast<Control>().ToList();
        }

        /// <summary>
        /// Empties the panel before disposing the chips. UpdateFilter then finds no chips and
        /// removes the tree filter.
        /// </summary>
        public void ClearFilter()
        {
            var searchLabels = FindSearchControlsAsNewList();
            searchFilterPanel.Controls.Clear();
            searchLabels.ForEach(c => c.Dispose());
            searchFilterPanel.Visible = false;
            UpdateFilter();
        }

        private void UpdateFilter()
        {
            
            System.Collections.Generic.IEnumerable<Control> searchLabels = FindSearchControlsAsNewList();
            UpdateSearchResults(searchLabels);
            ApplyFilter(searchLabels);
        }

        private void UpdateSearchResults(IEnumerable<Control> searchLabels)
        {
            // The searches run on a thread-pool task, but GetResult blocks the calling thread
            // until it ends. The wait cursor therefore covers the whole search, and a VmoException
            // reaches the caller as itself, not wrapped in AggregateException.
            using (new WaitCursor())
            {
                Task.Factory.StartNew(() =>
                {
                    // Each completed search records how to restore the previous result. If a later
                    // chip's search fails, every result changed in this pass is put back before
                    // the exception is rethrown.
                    List<Action> undoSearchResultUpdates = new List<Action>();
                    try
                    {
                        foreach (var searchLabel in searchLabels)
                        {
                            var searchSettings = searchLabel.Tag as FilterSettings;
                            if (searchSettings.UpdateSearchResult)
                            {
                                var searchResultBefore = searchSettings.SearchResult;
                                // The one term is passed for five of the criteria, together with
                                // the tree's device types and the checkbox state for disabled
                                // devices.
                                searchSettings.SearchResult = StaticApp.App.VmoClient.ManagementServer.DeviceSearch(
                                    searchSettings.FilterText,
                                    searchSettings.FilterText,
                                    searchSettings.FilterText,
                                    Tree.DeviceTypes.Select(s => s.FromBuiltInDeviceType()),
                                    searchSettings.FilterText,
                                    searchSettings.FilterText,
                                    showDisabledDevicesCheckBox.Checked);
                                // Clearing the flag means later calls reuse this result until a
                                // chip is added or the checkbox changes.
                                searchSettings.UpdateSearchResult = false;
                                undoSearchResultUpdates.Add(() => { searchSettings.SearchResult = searchResultBefore; });
                            }
                        }
                    }
                    catch (VmoException)
                    {
                        undoSearchResultUpdates.ForEach(undo => { undo(); });
                        // Pass it on to the calling context
                        throw;
                    }
                }).ConfigureAwait(false).GetAwaiter().GetResult();
            }
        }

        private void ApplyFilter(IEnumerable<Control> searchLabels)
        {
            // The tree's own disabled-device setting follows the checkbox, both with and without
            // chips.
            Tree.ShowDisabledDevices = showDisabledDevicesCheckBox.Checked;

            IRecorderTreeNodeFilter nodeFilter = null;

            // With no chips the filter stays null and the header shows the no-filter label.
            if (!searchLabels.Any())
            {
                filterHeaderLabelFiltered.Visible = false;
                filterHeaderLabelNofilter.Visible = true;
            }
            else
            {
                // Intersection: if term A matches devices {1,2,3} and term B matches {2,3,4}, the
                // set becomes {2,3}. Hardware and recorders are then taken from the first result
                // only, which is enough because every kept id is in it.
                var deviceSearchResults = searchLabels.Select(c => (c.Tag as FilterSettings).SearchResult);
                var baseResult = deviceSearchResults.First();
                
                HashSet<Guid> deviceIds = new HashSet<Guid>(baseResult.Devices.Select(d => d.Id));
                foreach (var deviceSearchResult in deviceSearchResults.Skip(1))
                {
                    deviceIds.IntersectWith(deviceSearchResult.Devices.Select(d => d.Id));
                }

                var devicesAfterFilter = baseResult.Devices.Where(d => deviceIds.Contains(d.Id));
                HashSet<Guid> hardwareIds = new HashSet<Guid>(devicesAfterFilter.Select(d => d.HardwareId));
                var hardwareAfterFilter = baseResult.Hardware.Where(h => hardwareIds.Contains(h.Id));
                HashSet<Guid> recorderIds = new HashSet<Guid>(hardwareAfterFilter.Select(h => h.RecordingServerId));
                
                // Device, hardware and recording server ids go into one set, since NodeFilter
                // checks the same set for all three node kinds.
                nodeFilter = new NodeFilter(deviceIds.Concat(hardwareIds).Concat(recorderIds));
                // The count shown is of devices only, not of hardware or servers.
                filterHeaderLabelFiltered.Text =
                    string.Format(CultureInfo.CurrentCulture, FilterHeaderLabelFilteredOriginalText,
                        deviceIds.Count.ToString(CultureInfo.CurrentCulture));
                filterHeaderLabelNofilter.Visible = false;
                filterHeaderLabelFiltered.Visible = true;
            }

            Tree.SetFilter(nodeFilter);
        }

        private void RecorderTreeAndFilter_Resize(object sender, EventArgs e)
        {
            // Keeps the margin measured in the constructor, so the chip panel follows the header's
            // width while keeping its 400 height cap.
            searchFilterPanel.MaximumSize = new Size(filterHeaderPanel.Width - this.initialSearchFilterPanelDelta,
                this.searchFilterPanel.MaximumSize.Height);
            searchFilterPanel.Width = searchFilterPanel.MaximumSize.Width;
        }

        private void filterTextBox_TextChanged(object sender, EventArgs e)
        {
            // The apply button is enabled only when the text has something other than whitespace,
            // matching the check in AddNewFilter.
            ApplyFilterButton.Enabled = !(string.IsNullOrWhiteSpace(filterTextBox.Text));
        }

        /// <summary>
        /// A chip's close button that never acts as the form's default button and draws no focus
        /// rectangle.
        /// </summary>
        private class NoFocusButton : Button
        {
            public override void NotifyDefault(bool value)
            {
                base.NotifyDefault(false);
            }

            protected override bool ShowFocusCues
            {
                get { return false; }
            }
        }

        /// <summary>
        /// Looks up every id in one shared set, so the device, hardware and recording server checks
        /// all give the same answer for the same Guid.
        /// </summary>
        private class NodeFilter : IRecorderTreeNodeFilter
        {
            private readonly HashSet<Guid> _ids;

            public NodeFilter(IEnumerable<Guid> ids)
            {
                _ids = new HashSet<Guid>(ids);
            }

            public bool ShowDevice(Guid id)
            {
                return _ids.Contains(id);
            }

            public bool ShowHardware(Guid id)
            {
                return _ids.Contains(id);
            }

            public bool ShowRecordingServer(Guid id)
            {
                return _ids.Contains(id);
            }
        }

        /// <summary>
        /// Per-chip state: the term never changes, and the flag starts true, is cleared after a
        /// search, and is set again when the checkbox changes.
        /// </summary>
        private class FilterSettings
        {
            public string FilterText { get;  }
            public bool UpdateSearchResult { get; set; }
            public DeviceSearchResult SearchResult { get; set; }

            public FilterSettings(string filterText)
            {
                FilterText = filterText;
                UpdateSearchResult = true;
            }
        }
        
        #region Properties
        /// <summary>
        /// Gets or sets a value indicating how selection is handled in the tree.
        /// </summary>
        [Category("Behavior"), DefaultValue(typeof(SelectType), "Default")]
        [Description("Controls the selection mode of the tree nodes.")]
        public SelectType SelectType
        {
            // No backing field; the value is read from and written to the tree's Override
            // settings.
            get { return Tree.Override.SelectionType; }
            set { Tree.Override.SelectionType = value; }
        }
        #endregion        
    }
}
