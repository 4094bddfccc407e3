/*
 * Edits one video wall monitor's name, description, diagonal size, aspect ratio, preset and empty
 * view item handling, and element insertion method. Init fills the enum combo boxes. Activate
 * calls RefreshData, which copies the monitor's values into the controls. Edits then go through
 * control_ValueChanged to mark the tab dirty. ValidateAndSave checks the name and size before it
 * writes every control back to the monitor. Name and description also reach the monitor as they
 * are typed.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Initial setup of a video monitor
    /// </summary>
    public partial class UserControlMonitorInfo : TabPluginUserControlVideoWall
    {
        /// <summary>
        /// Set only while RefreshData fills the controls, so that filling them neither marks the
        /// tab dirty nor raises NameChanged.
        /// </summary>
        private bool _loading;

        /// <summary>
        /// Constructor
        /// </summary>
        public UserControlMonitorInfo()
        {
            InitializeComponent();
        }

        #region Methods

        /// <summary>
        /// Initialize list boxes, buttons... Activated the first time the tab is accessed
        /// </summary>
        public override void Init()
        {
            base.Init();
            // Each item pairs an enum value with localized text, so a combo's Value is the enum
            // itself: RefreshData assigns it and ValidateAndSave casts it back.
            cboAspectRatio.Items.Add(new Infragistics.Win.ValueListItem(AspectRatio.Aspect4x3, AddInResources.VideoMonitorAspectRatio4by3));
            cboAspectRatio.Items.Add(new Infragistics.Win.ValueListItem(AspectRatio.Aspect16x9, AddInResources.VideoMonitorAspectRatio16by9));

            cboEmptyPreset.Items.Add(new Infragistics.Win.ValueListItem(PresetLayoutMethod.Preserve, AddInResources.VideoMonitorPresetLayoutMethodPreserve));
            cboEmptyPreset.Items.Add(new Infragistics.Win.ValueListItem(PresetLayoutMethod.Clear, AddInResources.VideoMonitorPresetLayoutMethodClear));
            // Both preset combos share the same two choices but are stored in different monitor
            // properties.
            cboEmptyPresetItems.Items.Add(new Infragistics.Win.ValueListItem(PresetLayoutMethod.Preserve, AddInResources.VideoMonitorPresetLayoutMethodPreserve));
            cboEmptyPresetItems.Items.Add(new Infragistics.Win.ValueListItem(PresetLayoutMethod.Clear, AddInResources.VideoMonitorPresetLayoutMethodClear));
            cboElementInsertion.Items.Add(new Infragistics.Win.ValueListItem(ElementInsertionMethod.Independent, AddInResources.VideoMonitorElementInsertionMethodIndependent));
            cboElementInsertion.Items.Add(new Infragistics.Win.ValueListItem(ElementInsertionMethod.Linked, AddInResources.VideoMonitorElementInsertionMethodLinked));
        }

        /// <summary>
        /// The base call runs whatever is passed in; the tab is accepted only when a monitor is
        /// supplied.
        /// </summary>
        public override bool AcceptControls(VideoWall videoWall, Monitor videoMonitor)
        {
            base.AcceptControls(videoWall, videoMonitor);           
            return (videoMonitor != null);
        }

        /// <summary>
        /// Activate tab, sets access etc.
        /// </summary>
        public override void Activate(string chosenPreset)
        {
            base.Activate(chosenPreset);
            // Every activation reloads the controls from the monitor, replacing anything still
            // shown from an earlier visit.
            RefreshData();
        }

        /// <summary>
        /// Deactivate tab
        /// </summary>
        public override void Deactivate()
        {
            base.Deactivate();
        }

        /// <summary>
        /// Rereads data from store eg on initial load and on refresh.
        /// </summary>
        public override void RefreshData()
        {
            _loading = true;
            txtName.Text = VideoMonitor.Name;
            txtDescription.Text = VideoMonitor.Description;           
            // Invariant culture writes a point as the decimal separator, e.g. 15.6 becomes "15.6".
            cboSize.Value = VideoMonitor.MonitorSize.ToString(System.Globalization.CultureInfo.InvariantCulture).Replace(',', '.');            
            cboAspectRatio.Value = VideoMonitor.AspectRatio;
            cboEmptyPreset.Value = VideoMonitor.NoLayout;
            cboEmptyPresetItems.Value = VideoMonitor.EmptyViewItems;
            cboElementInsertion.Value = VideoMonitor.InsertionMethod;
            _loading = false;
        }

        /// <summary>
        /// Saves data in the store, include validation.
        /// </summary>
        public override bool ValidateAndSave()
        {
            // The trimmed name is both validated and stored, so "  Wall A " is saved as "Wall A".
            var monName = txtName.Text.Trim();
            if (string.IsNullOrEmpty(monName))
            {
                // Each failed check shows its message, focuses the offending control and returns
                // false before any monitor property is written here.
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxInvalidVideoMonitorNameToShort, this);
                txtName.Focus();
                return false;
            }
            if (monName.Length > 256)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxInvalidVideoMonitorNameToLong, this);
                txtName.Focus();
                return false;
            }
            // A comma is turned into a point so "18,5" parses as 18.5. AllowDecimalPoint alone
            // rejects signs, spaces and thousands separators, so "-3" or "1,000.5" reach the
            // not-a-number message.
            if (!float.TryParse(cboSize.Text.Replace(',', '.'), System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out var monSizeValue))
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, 
                    AddInResources.VideoWallMonitorSizeNotNumber, this);
                cboSize.Focus();
                return false;
            }
            // Parsed values under 2, such as 0 or 1.5, are refused.
            if (monSizeValue < 2)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName,
                    AddInResources.VideoWallMonitorSizeToSmall, this);
                cboSize.Focus();
                return false;
            }
            // Only after all checks pass are the values copied; the description is stored
            // untrimmed.
            VideoMonitor.Name = monName;
            VideoMonitor.Description = txtDescription.Text;
            VideoMonitor.MonitorSize = monSizeValue;
            VideoMonitor.AspectRatio = (AspectRatio)cboAspectRatio.Value;
            VideoMonitor.NoLayout = (PresetLayoutMethod) cboEmptyPreset.Value;
            VideoMonitor.EmptyViewItems = (PresetLayoutMethod) cboEmptyPresetItems.Value;
            VideoMonitor.InsertionMethod = (ElementInsertionMethod) cboElementInsertion.Value;
            return true;
        }

        /// <summary>
        /// Shared ValueChanged handler for every editor on the tab.
        /// </summary>
        private void control_ValueChanged(object sender, EventArgs e)
        {
            if (_loading)
                return;

            SetDirty();
            // Only name and description edits go to the monitor at once and raise NameChanged
            // carrying the monitor. Other fields wait for ValidateAndSave.
            if (sender == txtName || sender == txtDescription)
            {
                VideoMonitor.Name = txtName.Text;
                VideoMonitor.Description = txtDescription.Text;
                OnTabPluginEvent(this, new TabPluginInEventArgs(BuiltInTabPluginEventTypes.NameChanged, VideoMonitor));
            }
        }

        #endregion

        /// <summary>
        /// The help topic.
        /// </summary>
        public override string HelpTopic
        {
            get
            {
                // Fixed key, returned the same for every monitor.
                return "VideoWall_Monitor_Info";
            }
        }
    }
}
