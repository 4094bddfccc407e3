/*
 * Two property-pane tab pages for video wall presets. UserControlMonitorPresets fills a combo box
 * with one monitor's presets, loads the selected preset's XML layout into a UserControlView
 * preview with live video, and raises PresetChanged with the wall preset's name.
 * UserControlVideoWallPresets lists a wall's presets in a ListView with add, edit, remove and
 * activate commands; after each add, edit or remove it refreshes the preset collection of every
 * monitor on the wall. Both pages are filled in Activate, which receives the preset name to
 * select. Both keep the model object in each row's Tag and read it back in their handlers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using VideoOS.Administration.Client;
using VideoOS.Management.VmoClient;
using Infragistics.Win;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Controls;
using Infragistics.Win.Misc;
using System.ComponentModel;
using VideoOS.Common.Integration;
using Keys = System.Windows.Forms.Keys;


namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Monitor presets
    /// </summary>
    public class UserControlMonitorPresets : TabPluginUserControlVideoWall
    {
        /// <summary>
        /// True only while Activate rebuilds the combo box. If a selection change reaches
        /// ApplyMonitorPreset during that time, StopLive is skipped and only the layout load and
        /// StartLive run.
        /// </summary>
        private bool isLoading;
        private System.ComponentModel.IContainer components;
        private Infragistics.Win.Misc.UltraGroupBox grpPreview;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cboPresets;
        private Infragistics.Win.Misc.UltraButton btnEdit;
        private UserControlView ucView;

        /// <summary>
        /// Initializes a new instance of the UserControlMonitorPresets class.
        /// </summary>
        public UserControlMonitorPresets()
        {
            // Creates cboPresets, btnEdit and ucView and wires their handlers. Activate and
            // Deactivate use these controls, so this must run first.
            InitializeComponent();
        }

        /// <summary>
        /// Is the type of item that the plugin accepts to be displayed on the properties pane given some item criteria.
        /// (this allow, or disallow the tab page to be shown).
        /// </summary>
        /// <param name="videoWall">The video wall.</param>
        /// <param name="videoMonitor">The video monitor.</param>
        public override bool AcceptControls(VideoWall videoWall, Monitor videoMonitor)
        {
            // The base call still runs, but the result depends only on the monitor. The page is
            // offered whenever a monitor is passed, even when the video wall argument is null.
            base.AcceptControls(videoWall, videoMonitor);
            return videoMonitor != null;
        }

        /// <summary>
        /// Activation method, which the tab page can override and put code that initializes a refresh pane.
        /// </summary>
        /// <param name="chosenPreset">name of preset</param>
        public override void Activate(string chosenPreset)
        {
            base.Activate(chosenPreset);

            // Must be set before the list is rebuilt, because assigning SelectedItem below can
            // raise SelectionChanged.
            isLoading = true;

            // Clearing first keeps repeated activations from piling up duplicate entries.
            cboPresets.Items.Clear();

            // Replaces the 4x3 default set in InitializeComponent with the monitor's own aspect
            // ratio.
            ucView.AspectRatio = VideoMonitor.AspectRatio;

            // With no presets nothing gets selected, so the combo box and the edit button are
            // disabled. Both handlers read SelectedItem.Tag.
            if (VideoMonitor.MonitorPresets.Count == 0)
            {
                cboPresets.Enabled = false;
                btnEdit.Enabled = false;
            }
            else
            {
                cboPresets.Enabled = true;
                btnEdit.Enabled = true;

                cboPresets.BeginUpdate();

                // find selected one in list
                ValueListItem selected = null;

                // Selection rule: the first preset enumerated becomes the default, and any preset
                // whose wall preset name equals chosenPreset replaces it. Example: presets A, B, C
                // with chosenPreset "B" gives A, then B, and C leaves B selected. With "X" the
                // choice stays A. The combo box sorts ascending, so the default is first in
                // MonitorPresets order, not necessarily first on screen.
                foreach (MonitorPreset preset in VideoMonitor.MonitorPresets)
                {
                    // The item's data value is the preset and its display text is the wall preset
                    // name. Tag holds the same preset again for the handlers to cast back.
                    ValueListItem item = new ValueListItem(preset, preset.VideoWallPreset.Name);
                    item.Tag = preset;
                    cboPresets.Items.Add(item);

                    if (preset.VideoWallPreset.Name == chosenPreset)
                    {
                        selected = item;
                    }

                    // as default; add first
                    if (selected == null)
                    {
                        selected = item;
                    }
                }

                // Selecting the item can raise SelectionChanged, which applies the preset to the
                // preview and raises PresetChanged.
                cboPresets.SelectedItem = selected;
                cboPresets.EndUpdate();
            }

            // Cleared after the list is complete, so later user selections stop live video before
            // reloading the layout.
            isLoading = false;
        }

        /// <summary>
        /// Deactivation method, which the tab page can override and put code that closes a refresh pane etc.
        /// </summary>
        public override void Deactivate()
        {
            // Stops live video and clears the preview after the base deactivation.
            base.Deactivate();
            ucView.StopLive();
            ucView.Clear();
        }

        /// <summary>
        /// Loads the newly selected preset into the preview, then raises PresetChanged with the
        /// wall preset's name. The cast assumes every item's Tag is a MonitorPreset, as Activate
        /// sets it.
        /// </summary>
        private void cboPresets_SelectionChanged(object sender, EventArgs e)
        {
            MonitorPreset selectedMonitorPreset = (MonitorPreset)cboPresets.SelectedItem.Tag;
            ApplyMonitorPreset(selectedMonitorPreset);
            OnTabPluginEvent(this, new TabPluginInEventArgs(BuiltInTabPluginEventTypes.PresetChanged, selectedMonitorPreset.VideoWallPreset.Name));
        }

        /// <summary>
        /// Opens the member editor on the selected preset after the permission check. The preset is
        /// then reapplied whatever the dialog returned, so the preview shows the preset as it
        /// stands after the dialog.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            StaticApp.App.CheckServerGenericReadPermission(this);
            DialogViewEditMembers dialog = new DialogViewEditMembers();
            MonitorPreset selectedMonitorPreset = (MonitorPreset)cboPresets.SelectedItem.Tag;
            dialog.Init(selectedMonitorPreset);
            dialog.ShowDialog();
            ApplyMonitorPreset(selectedMonitorPreset);
        }

        /// <summary>
        /// Order is stop, load, start: live video is stopped (outside loading), the preset's
        /// DefinitionXml is applied as a View source labelled with the wall preset name, and live
        /// video is restarted.
        /// </summary>
        private void ApplyMonitorPreset(MonitorPreset preset)
        {
            if (!isLoading) ucView.StopLive();
            string xmlDefinition = preset.DefinitionXml;
            ucView.ApplySetupXml(xmlDefinition, XmlSource.View, preset.VideoWallPreset.Name);
            ucView.StartLive();
        }

        /// <summary>
        /// Gets the help topic.
        /// </summary>
        /// <value>Help topic</value>
        public override string HelpTopic
        {
            // Key used to look up this page's help topic.
            get { return @"VideoWall_Monitor_Presets"; }
        }

        /// <summary>
        /// Release used resources, when Windows.Forms disposes the control.
        /// </summary>
        /// <param name="disposing"><b>True</b> if managed resources should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            // The component container is released only on explicit disposal. On the finalizer path
            // only the base runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. ApplyResources supplies localized text, positions and sizes. The combo
        /// box is a sorted drop-down list, so users can only pick existing presets.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(UserControlMonitorPresets));

            this.grpPreview = new Infragistics.Win.Misc.UltraGroupBox();
            this.ucView = new VideoOS.Administration.AddIn.UserControlView();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.cboPresets = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.btnEdit = new Infragistics.Win.Misc.UltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.grpPreview)).BeginInit();
            this.grpPreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboPresets)).BeginInit();
            this.SuspendLayout();
            // 
            // grpPreview
            // 
            resources.ApplyResources(this.grpPreview, "grpPreview");
            this.grpPreview.Controls.Add(this.ucView);
            this.grpPreview.Name = "grpPreview";
            // 
            // ucView
            // 
            this.ucView.AspectRatio = VideoOS.Management.VmoClient.AspectRatio.Aspect4x3;
            this.ucView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.ucView, "ucView");
            this.ucView.Name = "ucView";
            this.ucView.TabStop = false;
            // 
            // ultraLabel1
            // 
            resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
            this.ultraLabel1.Name = "ultraLabel1";
            // 
            // cboPresets
            // 
            this.cboPresets.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.cboPresets.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            resources.ApplyResources(this.cboPresets, "cboPresets");
            this.cboPresets.Name = "cboPresets";
            this.cboPresets.SortStyle = Infragistics.Win.ValueListSortStyle.Ascending;
            this.cboPresets.SelectionChanged += new System.EventHandler(this.cboPresets_SelectionChanged);
            // 
            // btnEdit
            // 
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // UserControlMonitorPresets
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.cboPresets);
            this.Controls.Add(this.ultraLabel1);
            this.Controls.Add(this.grpPreview);
            this.MinimumSize = new System.Drawing.Size(373, 323);
            this.Name = "UserControlMonitorPresets";
            ((System.ComponentModel.ISupportInitialize)(this.grpPreview)).EndInit();
            this.grpPreview.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cboPresets)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }




    /// <summary>
    /// Presets on video monitors
    /// </summary>
    public class UserControlVideoWallPresets : TabPluginUserControlVideoWall
    {
        /// <summary>
        /// Container for designer components, released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Infragistics.Win.Misc.UltraGroupBox groupPresets;
        private Infragistics.Win.Misc.UltraButton cmdRemove;
        private Infragistics.Win.Misc.UltraButton cmdEdit;
        private Infragistics.Win.Misc.UltraButton cmdAddNew;
        private System.Windows.Forms.ListView lstPresets;
        private System.Windows.Forms.ColumnHeader columnName;
        private System.Windows.Forms.ColumnHeader columnDescription;
        private Infragistics.Win.Misc.UltraButton btnActivate;

        /// <summary>
        /// Initializes a new instance of the UserControlVideoWallPresets class.
        /// </summary>
        public UserControlVideoWallPresets()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Is the type of item that the plugin accepts to be displayed on the properties pane given some item criteria.
        /// (this allow, or disallow the tab page to be shown).
        /// </summary>
        /// <param name="videoWall">The video wall.</param>
        /// <param name="videoMonitor">The video monitor.</param>
        public override bool AcceptControls(VideoWall videoWall, Monitor videoMonitor)
        {
            // The page is offered whenever a video wall is passed, regardless of the monitor
            // argument.
            base.AcceptControls(videoWall, videoMonitor);
            return videoWall != null;
        }

        /// <summary>
        /// Activation method, which the tab page can override and put code that initializes a refresh pane.
        /// </summary>
        /// <param name="chosenPreset">name of preset</param>
        public override void Activate(string chosenPreset)
        {
            base.Activate(chosenPreset);

            // FillPresetList selects only a row whose name matches chosenPreset.
            // EnsureValidPresetSelection then falls back to the first row and sets the buttons.
            // Example: an empty or unmatched name with rows present selects row 0; with no rows
            // the edit, remove and activate buttons are disabled.
            FillPresetList(chosenPreset);
            EnsureValidPresetSelection();
        }

        /// <summary>
        /// Deactivation method, which the tab page can override and put code that closes a refresh pane etc.
        /// </summary>
        public override void Deactivate()
        {
            base.Deactivate();
        }

        /// <summary>
        /// Builds a new preset for the wall and shows the add dialog. Only on OK is the preset
        /// added to the list, selected, and every monitor's presets reloaded. A VmoException from
        /// any step, including the permission check, is shown as an error.
        /// </summary>
        private void cmdAddNew_Click(object sender, EventArgs e)
        {
            try
            {
                StaticApp.App.CheckServerGenericReadPermission(this);
                VideoWallPreset preset = new VideoWallPreset(VideoWall);
                using (DialogVideoWallPresetsAddRename dialog = new DialogVideoWallPresetsAddRename(preset, DialogVideoWallPresetsAddRename.DialogOption.Add))
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        Refresh();

                        // With MultiSelect off, selecting the new row replaces the previous
                        // selection. Ascending sorting places it by name.
                        AddToListView(preset, true);
                        // some changes on the monitor view architecture means that we have to refresh all monitorpresets (for all monitors)
                        foreach (Monitor monitor in VideoWall.Monitors)
                        {
                            monitor.MonitorPresets.Refresh(true);
                        }
                    }
                }
            }
            catch (VmoException ex)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex, this);
            }
        }

        /// <summary>
        /// Reads the first selected row outside the try. This relies on the edit button being
        /// enabled only when a row is selected (see UpdateButtons).
        /// </summary>
        private void cmdEdit_Click(object sender, EventArgs e)
        {
            StaticApp.App.CheckServerGenericReadPermission(this);
            ListViewItem resultItem = lstPresets.SelectedItems[0];
            VideoWallPreset preset = (VideoWallPreset)resultItem.Tag;
            try
            {
                using (DialogVideoWallPresetsAddRename dialog = new DialogVideoWallPresetsAddRename(preset, DialogVideoWallPresetsAddRename.DialogOption.Edit))
                {
                    if (DialogResult.OK == dialog.ShowDialog(this))
                    {
                        Refresh();

                        // Update listview
                        resultItem.Text = preset.Name;
                        // Sub-item 0 is the item text, and index 1 is the description sub-item
                        // added in AddToListView.
                        resultItem.SubItems[1].Text = preset.Description;

                        // some changes on the monitor view architecture means that we have to refresh all monitorpresets (for all monitors)
                        foreach (Monitor monitor in VideoWall.Monitors)
                        {
                            monitor.MonitorPresets.Refresh(true);
                        }
                    }
                }
            }
            catch (VmoException ex)
            {
                // After the error is shown, the preset and all monitor presets are reloaded to
                // drop partial edits. A second VmoException during that reload is ignored, so the
                // first error is the only one reported.
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex, this);
                try
                {
                    preset.Refresh(); // Reset to original values, since we may have changed some before failing
                    // some changes on the monitor view architecture means that we have to refresh all monitorpresets (for all monitors)
                    foreach (Monitor monitor in VideoWall.Monitors)
                    {
                        monitor.MonitorPresets.Refresh(true);
                    }
                }
                catch (VmoException)
                {

                }
            }
        }

        /// <summary>
        /// Asks for confirmation with the preset's name. Under a wait cursor it then deletes the
        /// preset, removes its row, reloads monitor presets and restores a selection. The
        /// permission check sits outside the try, so nothing it throws is handled here.
        /// </summary>
        private void cmdRemove_Click(object sender, EventArgs e)
        {
            StaticApp.App.CheckServerGenericReadPermission(this);
            try
            {
                ListViewItem resultItem = lstPresets.SelectedItems[0];
                VideoWallPreset preset = (VideoWallPreset)resultItem.Tag;

                if (Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, string.Format(CultureInfo.CurrentCulture, VideoOS.Administration.AddIn.Properties.AddInResources.VideoWallPresetDelete, preset.Name),
                    MessageBoxIcon.Warning, this) == DialogResult.Yes)
                {
                    using (new WaitCursor())
                    {
                        Refresh();

                        // Deleting before removing the row means a failed delete leaves the row in
                        // the list.
                        preset.Delete();
                        lstPresets.Items.Remove(resultItem);
                        // some changes on the monitor view architecture means that we have to refresh all monitorpresets (for all monitors)
                        foreach (Monitor monitor in VideoWall.Monitors)
                        {
                            monitor.MonitorPresets.Refresh(true);
                        }
                        // Removing the selected row leaves nothing selected. This selects the
                        // first remaining row, or disables the buttons when the list is now empty.
                        EnsureValidPresetSelection();
                    }
                }
            }
            catch (RemoveNonExistingVideoWallPresetException ex)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName,
                    ex.Message,
                    this);
            }
            catch (VmoException ex)
            {
                // ShowExceptionCheck4Rethrow decides whether the exception goes further up, so it
                // is rethrown with its original stack.
                if (StaticApp.App.ShowExceptionCheck4Rethrow(ex)) // check if user logs off, or we should throw exception further
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Activates the selected preset under a wait cursor. The confirmation is shown after the
        /// cursor is restored and names the short application name and the preset.
        /// </summary>
        private void btnActivate_Click(object sender, EventArgs e)
        {
            StaticApp.App.CheckServerGenericReadPermission(this);
            try
            {
                VideoWallPreset preset = null;
                using (new WaitCursor())
                {
                    preset = (VideoWallPreset)lstPresets.SelectedItems[0].Tag;
                    preset.Activate();
                }

                Utils.ShowMessageAsInformation(OemResources.Instance.Manager.ApplicationName, string.Format(CultureInfo.CurrentCulture, VideoOS.Administration.AddIn.Properties.AddInResources.VideoWallPresetActivated, OemResources.Instance.VideoWall.ApplicationNameShort, preset.Name), this);

            }
            catch (VideoWallNotFoundException ex)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName,
                    ex.Message,
                    this);
            }
            catch (VmoException ex)
            {
                if (StaticApp.App.ShowExceptionCheck4Rethrow(ex)) // check if user logs off, or we should throw exception further
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Edit, remove and activate all act on SelectedItems[0], so they are enabled only while a
        /// row is selected.
        /// </summary>
        private void UpdateButtons()
        {
            bool hasSelection = lstPresets.SelectedItems.Count > 0;

            cmdEdit.Enabled = hasSelection;
            cmdRemove.Enabled = hasSelection;
            btnActivate.Enabled = hasSelection;
        }

        /// <summary>
        /// Rebuilds the rows from the wall's presets. A row is selected only when chosenPreset is
        /// non-empty and equals the preset's name, so an empty name selects nothing.
        /// </summary>
        private void FillPresetList(string chosenPreset)
        {
            lstPresets.BeginUpdate();
            lstPresets.Items.Clear();
            foreach (VideoWallPreset preset in VideoWall.VideoWallPresets)
            {
                bool chosen = !String.IsNullOrEmpty(chosenPreset) && preset.Name == chosenPreset;
                AddToListView(preset, chosen);
            }

            // Set size of column 2. Required if window has been resized after this component was created.
            lstPresets.Columns[1].Width = lstPresets.Width - lstPresets.Columns[0].Width;
            lstPresets.EndUpdate();
        }

        /// <summary>
        /// Adds a preset to the list view.
        /// </summary>
        /// <param name="preset">The preset.</param>
        /// <param name="select">if set to <c>true</c> [select].</param>
        private void AddToListView(VideoWallPreset preset, bool select)
        {
            ListViewItem listViewItem = new ListViewItem();
            listViewItem.Text = preset.Name;
            listViewItem.Tag = preset;
            ListViewItem.ListViewSubItem subItem = new ListViewItem.ListViewSubItem();
            subItem.Text = preset.Description;
            listViewItem.SubItems.Add(subItem);
            lstPresets.Items.Add(listViewItem);
            // Selection is set after the row is added. Setting it to true can raise
            // SelectedIndexChanged, which sends PresetChanged.
            listViewItem.Selected = select;
        }

        /// <summary>
        /// Keeps a row selected whenever rows exist, then syncs the buttons. It is called after
        /// filling, after removal and on mouse up.
        /// </summary>
        private void EnsureValidPresetSelection()
        {
            if (lstPresets.Items.Count > 0)
            {
                if (lstPresets.SelectedItems.Count == 0)
                {
                    lstPresets.Items[0].Selected = true;
                }
            }
            UpdateButtons();
        }

        /// <summary>
        /// Raises PresetChanged with the selected preset's name, or with an empty string when
        /// nothing is selected. The buttons are updated in both cases.
        /// </summary>
        private void lstPresets_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lstPresets.SelectedItems.Count > 0)
            {
                VideoWallPreset preset = (VideoWallPreset)lstPresets.SelectedItems[0].Tag;
                // Inform common controls
                OnTabPluginEvent(this, new TabPluginInEventArgs(BuiltInTabPluginEventTypes.PresetChanged, preset.Name));
            }
            else
            {
                // Inform common controls
                OnTabPluginEvent(this, new TabPluginInEventArgs(BuiltInTabPluginEventTypes.PresetChanged, String.Empty));
            }
            UpdateButtons();
        }

        /// <summary>
        /// If a click leaves no row selected, the first row is selected again, not the previously
        /// selected one.
        /// </summary>
        private void lstPresets_MouseUp(object sender, MouseEventArgs e)
        {
            EnsureValidPresetSelection();
        }

        private void lstPresets_KeyUp(object sender, KeyEventArgs e)
        {
            // Delete runs the same path as the remove button, including the confirmation. The null
            // event arguments are never read there.
            if (e.KeyCode == Keys.Delete && lstPresets.SelectedItems.Count > 0)
                cmdRemove_Click(this, null);
        }

        private void lstPresets_Resize(object sender, EventArgs e)
        {
            // Only grows the description column. Example: width 420 with columns 120 and 250 (370
            // total) sets the description to 420 − 120 − 5 = 295. Shrinking the list leaves the
            // widths unchanged.
            if (lstPresets.Width > lstPresets.Columns[1].Width + lstPresets.Columns[0].Width)
            {
                lstPresets.Columns[1].Width = lstPresets.Width - lstPresets.Columns[0].Width - 5;
            }
        }

        /// <summary>
        /// Gets the help topic.
        /// </summary>
        /// <value>Help topic</value>
        public override string HelpTopic
        {
            get { return @"VideoWall_Presets"; }
        }

        /// <summary>
        /// Release used resources, when Windows.Forms disposes the control.
        /// </summary>
        /// <param name="disposing"><b>True</b> if managed resources should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The list uses details view, full-row and single selection, and
        /// ascending sort, and it keeps the selection shown when focus leaves.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(UserControlVideoWallPresets));

            this.groupPresets = new Infragistics.Win.Misc.UltraGroupBox();
            this.btnActivate = new Infragistics.Win.Misc.UltraButton();
            this.lstPresets = new System.Windows.Forms.ListView();
            this.columnName = new System.Windows.Forms.ColumnHeader();
            this.columnDescription = new System.Windows.Forms.ColumnHeader();
            this.cmdRemove = new Infragistics.Win.Misc.UltraButton();
            this.cmdEdit = new Infragistics.Win.Misc.UltraButton();
            this.cmdAddNew = new Infragistics.Win.Misc.UltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.groupPresets)).BeginInit();
            this.groupPresets.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupPresets
            // 
            this.groupPresets.Controls.Add(this.btnActivate);
            this.groupPresets.Controls.Add(this.lstPresets);
            this.groupPresets.Controls.Add(this.cmdRemove);
            this.groupPresets.Controls.Add(this.cmdEdit);
            this.groupPresets.Controls.Add(this.cmdAddNew);
            resources.ApplyResources(this.groupPresets, "groupPresets");
            this.groupPresets.MinimumSize = new System.Drawing.Size(400, 200);
            this.groupPresets.Name = "groupPresets";
            // 
            // btnActivate
            // 
            resources.ApplyResources(this.btnActivate, "btnActivate");
            this.btnActivate.Name = "btnActivate";
            this.btnActivate.Click += new System.EventHandler(this.btnActivate_Click);
            // 
            // lstPresets
            // 
            resources.ApplyResources(this.lstPresets, "lstPresets");
            this.lstPresets.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnName,
            this.columnDescription});
            this.lstPresets.FullRowSelect = true;
            this.lstPresets.GridLines = true;
            this.lstPresets.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lstPresets.HideSelection = false;
            this.lstPresets.MultiSelect = false;
            this.lstPresets.Name = "lstPresets";
            this.lstPresets.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lstPresets.UseCompatibleStateImageBehavior = false;
            this.lstPresets.View = System.Windows.Forms.View.Details;
            this.lstPresets.Resize += new System.EventHandler(this.lstPresets_Resize);
            this.lstPresets.SelectedIndexChanged += new System.EventHandler(this.lstPresets_SelectedIndexChanged);
            this.lstPresets.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lstPresets_MouseUp);
            this.lstPresets.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lstPresets_KeyUp);
            // 
            // columnName
            // 
            resources.ApplyResources(this.columnName, "columnName");
            // 
            // columnDescription
            // 
            resources.ApplyResources(this.columnDescription, "columnDescription");
            // 
            // cmdRemove
            // 
            resources.ApplyResources(this.cmdRemove, "cmdRemove");
            this.cmdRemove.Name = "cmdRemove";
            this.cmdRemove.Click += new System.EventHandler(this.cmdRemove_Click);
            // 
            // cmdEdit
            // 
            resources.ApplyResources(this.cmdEdit, "cmdEdit");
            this.cmdEdit.Name = "cmdEdit";
            this.cmdEdit.Click += new System.EventHandler(this.cmdEdit_Click);
            // 
            // cmdAddNew
            // 
            resources.ApplyResources(this.cmdAddNew, "cmdAddNew");
            this.cmdAddNew.Name = "cmdAddNew";
            this.cmdAddNew.Click += new System.EventHandler(this.cmdAddNew_Click);
            // 
            // UserControlVideoWallPresets
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.groupPresets);
            this.Name = "UserControlVideoWallPresets";
            ((System.ComponentModel.ISupportInitialize)(this.groupPresets)).EndInit();
            this.groupPresets.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
