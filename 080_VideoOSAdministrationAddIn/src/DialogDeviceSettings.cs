/*
 * Edits driver settings for a group of devices in a property grid. The first device's definition
 * serves as the template, and the capabilities shown are limited to a filter built from all the
 * devices' definitions. On Load the filter is built and the grid is filled from Settings, or from
 * a new MultiDriverSettings if Settings is null. Clear refills the grid from an empty one, and OK
 * converts the edited values back into Settings and closes with OK. Settings is the state that
 * callers set before showing the dialog and read afterwards.
 */
namespace VideoOS.Administration.AddIn
{
    using Infragistics.Win;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Windows.Forms;
    using VideoOS.Administration.Controls.PropertyGrid;
    using VideoOS.Common.Controls;
    using VideoOS.Common.Integration;
    using VideoOS.Common.Integration.Configuration;
    using VideoOS.Common.Integration.Definition;

    public class DialogDeviceSettings : HelpForm
    {
        /// <summary>
        /// May be null or empty; Load, Clear and OK then do nothing, so in that case only Cancel
        /// closes the dialog.
        /// </summary>
        private Device[] _devices;
        /// <summary>
        /// Working copy of Settings for the first device's driver, rebuilt by each Refresh;
        /// cmdOK_Click reads it, so Refresh must have run first.
        /// </summary>
        private DriverSettings _selectedSettings;
        /// <summary>
        /// Built once on Load and then used by FindCapabilityInFilter and by both property bags.
        /// </summary>
        private List<CapabilityFilterItem> _capFilter;
        private IContainer components;
        private Infragistics.Win.Misc.UltraButton cmdOK;
        private Infragistics.Win.Misc.UltraButton cmdCancel;
        private System.Windows.Forms.PropertyGrid _propertyGrid;
        private GroupBox groupBox1;
        private Infragistics.Win.Misc.UltraButton cmdClear;

        public DialogDeviceSettings(Device[] devices)
        {
            this._devices = devices;
            this.InitializeComponent();
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
        }

        private void cmdClear_Click(object sender, EventArgs e)
        {
            this.Refresh(RefreshMethod.Reset);
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            if ((this._devices != null) && (this._devices.Length != 0))
            {
                Device device = this._devices[0];
                // Only the first device's definition is used for this conversion, matching
                // Refresh.
                this.Settings = this._selectedSettings.ConvertToMultiDriverSettings(device.Definition);
                base.DialogResult = DialogResult.OK;
                base.Close();
            }
        }

        private void DialogDeviceSettings_Load(object sender, EventArgs e)
        {
            this.InitializeFilters();
            this.Refresh(RefreshMethod.Load);
        }

        /// <summary>
        /// Does a linear scan comparing both the hardware id text and the name while ignoring case;
        /// it returns null when no item matches.
        /// </summary>
        private CapabilityFilterItem FindCapabilityInFilter(string hwid, string name)
        {
            foreach (CapabilityFilterItem item in this._capFilter)
            {
                if (string.Equals(item.CapabilityDefinition.Hwid.Text, hwid, StringComparison.OrdinalIgnoreCase) && string.Equals(item.CapabilityDefinition.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return item;
                }
            }
            return null;
        }

        private static List<CapabilityFilterItem> CreateDeviceCapabilityFilters(Device[] devices)
        {
            List<DeviceDefinition> definitions = new List<DeviceDefinition>();
            foreach (Device device in devices)
            {
                definitions.Add(device.Definition);
            }
            return PropertyGridHelper.CreateDeviceCapabilityFilter(definitions);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(DialogDeviceSettings));
            this._propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.cmdOK = new Infragistics.Win.Misc.UltraButton();
            this.cmdCancel = new Infragistics.Win.Misc.UltraButton();
            this.groupBox1 = new GroupBox();
            this.cmdClear = new Infragistics.Win.Misc.UltraButton();
            this.groupBox1.SuspendLayout();
            base.SuspendLayout();
            manager.ApplyResources(this._propertyGrid, "_propertyGrid");
            this._propertyGrid.LineColor = SystemColors.ScrollBar;
            this._propertyGrid.Name = "_propertyGrid";
            this._propertyGrid.ToolbarVisible = false;
            manager.ApplyResources(this.cmdOK, "cmdOK");
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Click += new EventHandler(this.cmdOK_Click);
            manager.ApplyResources(this.cmdCancel, "cmdCancel");
            this.cmdCancel.DialogResult = DialogResult.Cancel;
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Click += new EventHandler(this.cmdCancel_Click);
            manager.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this._propertyGrid);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            manager.ApplyResources(this.cmdClear, "cmdClear");
            this.cmdClear.Name = "cmdClear";
            this.cmdClear.Click += new EventHandler(this.cmdClear_Click);
            base.AcceptButton = this.cmdOK;
            manager.ApplyResources(this, "$this");
            base.CancelButton = this.cmdCancel;
            base.Controls.Add(this.cmdClear);
            base.Controls.Add(this.groupBox1);
            base.Controls.Add(this.cmdCancel);
            base.Controls.Add(this.cmdOK);
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "DialogDeviceSettings";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.Load += new EventHandler(this.DialogDeviceSettings_Load);
            this.groupBox1.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        private void InitializeFilters()
        {
            this.Cursor = Cursors.WaitCursor;
            if ((this._devices != null) && (this._devices.Length != 0))
            {
                if (this._devices.Length >= 1)
                {
                    this._capFilter = CreateDeviceCapabilityFilters(this._devices);
                }
                this.Cursor = Cursors.Default;
            }
        }

        private void Refresh(RefreshMethod method)
        {
            this.Cursor = Cursors.WaitCursor;
            if ((this._devices != null) && (this._devices.Length != 0))
            {
                Device device = this._devices[0];
                // Reset replaces Settings itself, so after Clear the caller sees the emptied value
                // even if the dialog is then cancelled; Load keeps any Settings the caller
                // supplied.
                if ((this.Settings == null) || (method == RefreshMethod.Reset))
                {
                    this.Settings = new MultiDriverSettings();
                }
                this._selectedSettings = this.Settings.ConvertToDriverSettings(device.Definition);
                // settings2 starts from the definition defaults for the device and for each of its
                // streams; the current values are then written over those defaults in the loop
                // below.
                DriverSettings settings2 = new DriverSettings();
                DefinitionUtility.InitializeSettings(device.Definition.MainDefinition, device.Definition.Capabilities, settings2);
                foreach (StreamDefinition definition in device.Definition.Streams)
                {
                    DefinitionUtility.InitializeSettings(device.Definition.MainDefinition, definition.Capabilities, settings2);
                }
                foreach (string str in this._selectedSettings.GetSectionNames())
                {
                    foreach (string str2 in this._selectedSettings.GetSectionSettingNames(str))
                    {
                        string str3 = this._selectedSettings.Get(str, str2);
                        string typeId = this._selectedSettings.GetTypeId(str, str2);
                        // Every current value goes into the merged copy, including values that the
                        // filter rejects just below.
                        settings2.CreateOrUpdate(str, str2, str3, typeId);
                        // The section name is matched against a capability's hardware id. Values
                        // that match no filter item are dropped from the working copy, so OK does
                        // not carry them into Settings.
                        if (this.FindCapabilityInFilter(str, str2) == null)
                        {
                            this._selectedSettings.Remove(str, str2);
                        }
                    }
                }
                // Bag 0 holds the defaults merged with the current values, and bag 1 holds the
                // current values alone. With several selected objects, a PropertyGrid shows only
                // their common properties and applies each edit to all of them.
                PropertyBag[] bagArray = new PropertyBag[] { new PropertyBag(), new PropertyBag() };
                new PropertyGridHelper(settings2).SetPropertyGridBag(bagArray[0], device.Definition, this._capFilter);
                new PropertyGridHelper(this._selectedSettings).SetPropertyGridBag(bagArray[1], device.Definition, this._capFilter);
                this._propertyGrid.SelectedObjects = bagArray;
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Callers set this before showing the dialog to seed the grid; after OK it holds the
        /// edited values converted for the first device's definition.
        /// </summary>
        public MultiDriverSettings Settings { get; set; }

        private enum RefreshMethod
        {
            Load,
            Reset
        }
    }
}
