/*
 * Provides a camera settings tab for dewarping a 360-degree lens, stored as the device's
 * ImmerVision recorder plugin entry. Init builds the method, lens-number and position lists and
 * binds them to three combo boxes. AcceptControls then takes a single camera, and RefreshData
 * reads that camera's plugin XML into the controls. SaveSettings writes the selections back
 * through SetPluginSettings. The _loading flag is shared by these steps and the change handlers,
 * so that selections made in code neither mark the tab dirty nor refresh control states midway.
 * Init must run before RefreshData, and AcceptControls must set _device before RefreshData or
 * SaveSettings run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Drivers;

namespace VideoOS.Administration.AddIn
{
    public partial class UserControl360Lens : TabPluginUserControlRecorder
    {
        /// <summary>
        /// Pairs the text shown for a dewarp method with the plugin id that SaveSettings and
        /// RefreshControls compare against the ImmerVision plugin id.
        /// </summary>
        private class DewarpMethodItem
        {
            public string Displaytext { get; private set; }
            public Guid PluginId { get; private set; }

            public DewarpMethodItem(string displayText, Guid pluginId)
            {
                this.Displaytext = displayText;
                this.PluginId = pluginId;
            }
        }

        /// <summary>
        /// RPLNumber is the value saved to and matched against the settings; DisplayText is what
        /// the list shows.
        /// </summary>
        private class RPLItem
        {
            public string DisplayText { get; private set; }
            public string RPLNumber { get; private set; }

            public RPLItem(string displayText, string rplNumber)
            {
                this.DisplayText = displayText;
                this.RPLNumber = rplNumber;
            }
        }

        /// <summary>
        /// Maps a shown label to the DevicePosition stored in the settings.
        /// </summary>
        private class PositionItem
        {
            public string DisplayText { get; private set; }
            public DevicePosition Position { get; private set; }

            public PositionItem(string displayText, DevicePosition position)
            {
                this.DisplayText = displayText;
                this.Position = position;
            }
        }
        
        /// <summary>
        /// True while Init or RefreshData set controls in code; every change handler checks it
        /// before calling SetDirty or RefreshControls.
        /// </summary>
        private bool _loading = false;
        private Device _device;
        List<DewarpMethodItem> _dewarpMethodItems = new List<DewarpMethodItem>();
        List<PositionItem> _positionItems = new List<PositionItem>();
        /// <summary>
        /// Filled once in Init, with any "Generic" entry placed first.
        /// </summary>
        List<RPLItem> _rplItmes = new List<RPLItem>();
        /// <summary>
        /// Null when the device has no ImmerVision plugin entry; SaveSettings creates it on demand.
        /// </summary>
        private ImmerVisionSettings _immerVisionSettings;
        private GenericDewarpSettings _genericDewarpSettings;

        /// <summary>
        /// Also passed to IsElementVisible, so the tab is only offered when the active client
        /// profile shows this element.
        /// </summary>
        private const string id = "Cameras360Lens";

        public override string ID => UserControl360Lens.id;

        public UserControl360Lens()
        {
            InitializeComponent();
        }

        public override void Init(App app, ConfigurationManager configurationManager, ImageList masterImageList)
        {
            base.Init(app, configurationManager, masterImageList);
            // Binding a DataSource raises SelectedIndexChanged, so the flag is raised first; the
            // finally block clears it even if loading the lens profiles throws.
            this._loading = true;
            try
            {
                var lensDescriptions = ImmerVisionLenses.Lenses;
                var lensProfiles = new ImmerVisionWrapper(StaticApp.App.ServerManager.OfflineConfigurationManager.ExternalPlugins).LoadLensProfiles();
                var mergedLenses = ImmerVisionLenses.MergeProfiles(lensDescriptions, lensProfiles);
                foreach (var lens in mergedLenses)
                {
                    // Lens descriptions and loaded profiles are merged, and a "Generic" lens is
                    // inserted at index 0 with localized text. For merged numbers "A", "Generic"
                    // and "B", the list becomes Generic, A, B.
                    if (string.Equals(lens.RegisteredPanomorphLensNumber, "Generic", StringComparison.Ordinal))
                    {
                        this._rplItmes.Insert(0, new RPLItem(ThreeSixtyLensResources.DewarpMethodGeneric, lens.RegisteredPanomorphLensNumber));
                    }
                    else
                    {
                        this._rplItmes.Add(new RPLItem(lens.RegisteredPanomorphLensNumber, lens.RegisteredPanomorphLensNumber));
                    }
                }
                // The ImmerVision method is only offered when at least one lens exists; otherwise
                // the method list stays empty.
                if (this._rplItmes.Count != 0)
                {
                    this._dewarpMethodItems.Add(new DewarpMethodItem(ThreeSixtyLensResources.DewarpMethodImmerVision, GlobalIDs.ImmerVisionPlugInGuid));
                }

                // The order matters: index 0, Ceiling, is the fallback used by
                // RefreshData_SetPosition.
                this._positionItems.Add(new PositionItem(ThreeSixtyLensResources.PositionCeiling, DevicePosition.Ceiling));
                this._positionItems.Add(new PositionItem(ThreeSixtyLensResources.PositionWall, DevicePosition.Wall));
                this._positionItems.Add(new PositionItem(ThreeSixtyLensResources.PositionGround, DevicePosition.Ground));

                this.cboDewarpMethod.BeginUpdate();
                this.cboDewarpMethod.DisplayMember = "DisplayText";
                this.cboDewarpMethod.DataSource = this._dewarpMethodItems;
                this.cboDewarpMethod.EndUpdate();

                this.cboRplNumber.BeginUpdate();
                this.cboRplNumber.DisplayMember = "DisplayText";
                this.cboRplNumber.DataSource = this._rplItmes;
                this.cboRplNumber.EndUpdate();

                this.cboPosition.BeginUpdate();
                this.cboPosition.DisplayMember = "DisplayText";
                this.cboPosition.DataSource = this._positionItems;
                this.cboPosition.EndUpdate();
            }
            finally
            {
                this._loading = false;
            }
        }

        public override bool AcceptControls(Device[] devices, IPHardware[] hardware, Recorder[] recorders, DeviceGroup[] deviceGroups)
        {
            // Accepts only exactly one device with no hardware, recorders or groups, and only a
            // camera that the client profile shows and that does not have PTZ enabled. Any other
            // selection returns false and leaves _device unchanged.
            if (devices != null && hardware == null && recorders == null && deviceGroups == null &&
                devices.Length == 1 &&
                RegisteredDeviceType.IsCamera(devices[0].DeviceType) &&
                StaticApp.App.VmoClient.ManagementServer.ClientProfileSection.ActiveManagementClientProfile.IsElementVisible(ID) &&
                !devices[0].SettingUtilities.IsPtzEnabled)
            {
                base.AcceptControls(devices, hardware, recorders, deviceGroups);
                this._device = devices[0];
                return true;
            }
            return false;
        }

        public override void Activate()
        {
            // Reloads from the device each time the tab is shown, so control values that have not
            // been saved are replaced by what the device holds.
            RefreshData();
        }

        public override void Deactivate()
        {
            base.Deactivate();
        }

        /// <summary>
        /// Expects each combo box to have a selection, since the selected items are dereferenced
        /// without a null check.
        /// </summary>
        private void SaveSettings()
        {
            var dewarpMethodItem = this.cboDewarpMethod.SelectedItem as DewarpMethodItem;
            var rplItem = this.cboRplNumber.SelectedItem as RPLItem;
            var positionItem = this.cboPosition.SelectedItem as PositionItem;
            // An existing settings object is reused, so values loaded from the XML are kept unless
            // they are set below.
            if (this._immerVisionSettings == null)
            {
                this._immerVisionSettings = new ImmerVisionSettings();
            }
            this._immerVisionSettings.RegisteredPanomorphLensNumber = rplItem.RPLNumber;
            this._immerVisionSettings.Position = positionItem.Position;
            // Enabled only when the checkbox is ticked and the ImmerVision method is selected.
            this._immerVisionSettings.Enabled = this.chkEnablePanomorphSupport.Checked && dewarpMethodItem.PluginId == GlobalIDs.ImmerVisionPlugInGuid;
            // -1 is stored when the FOV editor is disabled, which means any lens other than
            // Generic; RefreshControls reads -1 as "no stored angle".
            this._immerVisionSettings.FieldOfView = this.nudGenericFOV.Enabled ? (int)this.nudGenericFOV.Value : -1;
            this.SetPluginSettings(GlobalIDs.ImmerVisionPlugInGuid, this._immerVisionSettings.Enabled, this._immerVisionSettings.ToXml());
            SetDirty();
        }

        private void SetPluginSettings(Guid pluginId, bool enabled, string xml)
        {
            // Updates the existing plugin entry in place, or adds a new entry if the device has
            // none for this id.
            if (this._device.DeviceRecorderPlugins.Contains(pluginId))
            {
                var immerVisionPlugin = this._device.DeviceRecorderPlugins[pluginId];
                immerVisionPlugin.Settings = xml;
                immerVisionPlugin.Enabled = enabled;
            }
            else
            {
                this._device.DeviceRecorderPlugins.Add(pluginId, xml, enabled);
            }
        }

        public override bool ValidateAndSave()
        {
            SaveSettings();
            // No checks are made, so saving always reports success.
            return true;
        }

        public override void RefreshData()
        {
            this._loading = true;
            this._immerVisionSettings = null;
            {
                // Settings are parsed from the stored XML only when the device already has an
                // ImmerVision entry.
                if (this._device.DeviceRecorderPlugins.Contains(GlobalIDs.ImmerVisionPlugInGuid))
                {
                    var settings = this._device.DeviceRecorderPlugins[GlobalIDs.ImmerVisionPlugInGuid].Settings;
                    this._immerVisionSettings = ImmerVisionSettings.FromXml(settings);
                }
            }
            this._genericDewarpSettings = null;
            // _genericDewarpSettings was just cleared, so in practice only an enabled ImmerVision
            // setting ticks the box.
            this.chkEnablePanomorphSupport.Checked = (this._genericDewarpSettings != null && this._genericDewarpSettings.Enabled)
                || (this._immerVisionSettings != null && this._immerVisionSettings.Enabled);
            // The method, position and lens are selected before RefreshControls, which reads the
            // selected items.
            RefreshData_SetMethod();
            RefreshData_SetPosition();
            RefreshData_SetImmerVisionSettings();
            RefreshControls();
            this._loading = false;
        }

        private void RefreshData_SetMethod()
        {
            // The ImmerVision method is the only entry, so it is selected whenever the list is not
            // empty.
            var dewarpMethodItem = this._dewarpMethodItems.FirstOrDefault(i => i.PluginId == GlobalIDs.ImmerVisionPlugInGuid);
            if (dewarpMethodItem != null)
            {
                this.cboDewarpMethod.SelectedItem = dewarpMethodItem;
            }
        }

        private void RefreshData_SetPosition()
        {
            PositionItem positionItem = null;
            // A position is restored only from enabled settings; otherwise the first item,
            // Ceiling, is selected.
            if (this._genericDewarpSettings != null && this._genericDewarpSettings.Enabled)
            {
                positionItem = this._positionItems.Find(pos => pos.Position.Equals(this._genericDewarpSettings.Position));
            }
            else if (this._immerVisionSettings != null && this._immerVisionSettings.Enabled)
            {
                positionItem = this._positionItems.Find(pos => pos.Position.Equals(this._immerVisionSettings.Position));
            }
            if (positionItem != null)
            {
                this.cboPosition.SelectedItem = positionItem;
            }
            else
            {
                this.cboPosition.SelectedIndex = 0;
            }
        }

        private void RefreshData_SetImmerVisionSettings()
        {
            // With no stored settings, the lens combo keeps its current selection.
            if (this._immerVisionSettings != null)
            {
                var rplItem = this._rplItmes.FirstOrDefault(rpl =>
                  string.Equals(rpl.RPLNumber, this._immerVisionSettings.RegisteredPanomorphLensNumber, StringComparison.Ordinal));
                if (rplItem == null)
                {
                    // If the stored lens number is not in the list, the first entry is used, which
                    // is Generic when that lens exists.
                    rplItem = this._rplItmes.FirstOrDefault();
                }
                if (rplItem != null)
                {
                    this.cboRplNumber.SelectedItem = rplItem;
                }
            }
        }

        private void RefreshControls()
        {
            // Every lens option is enabled or disabled together with the checkbox.
            this.lblMethod.Enabled = this.chkEnablePanomorphSupport.Checked;
            this.cboDewarpMethod.Enabled = this.chkEnablePanomorphSupport.Checked;
            this.lblRPLNumber.Enabled = this.chkEnablePanomorphSupport.Checked;
            this.cboRplNumber.Enabled = this.chkEnablePanomorphSupport.Checked;
            this.lblPosition.Enabled = this.chkEnablePanomorphSupport.Checked;
            this.cboPosition.Enabled = this.chkEnablePanomorphSupport.Checked;

            var dewarpMethodItem = this.cboDewarpMethod.SelectedItem as DewarpMethodItem;
            // The lens number row is shown only while the ImmerVision method is selected.
            this.lblRPLNumber.Visible = dewarpMethodItem.PluginId == GlobalIDs.ImmerVisionPlugInGuid;
            this.cboRplNumber.Visible = dewarpMethodItem.PluginId == GlobalIDs.ImmerVisionPlugInGuid;

            var rplItem = this.cboRplNumber.SelectedItem as RPLItem;
            decimal defaultFOV = 180;
            // A stored angle other than -1 is pushed into the FOV editor, whose range is 80 to
            // 360. For example, a stored 200 shows as 200.
            if (this._immerVisionSettings != null && this._immerVisionSettings.FieldOfView != -1)
            {
                defaultFOV = (decimal)this._immerVisionSettings.FieldOfView;
                this.nudGenericFOV.Value = defaultFOV;
            }
            // The angle can be edited only when support is enabled and the Generic lens is
            // selected; for any other lens the editor is disabled and SaveSettings stores -1.
            var isGeneric = this.lblPosition.Enabled && this.chkEnablePanomorphSupport.Checked && rplItem.RPLNumber == "Generic";
            this.lblGenericFOVAngle.Enabled = isGeneric;
            this.nudGenericFOV.Enabled = isGeneric;
        }

        private void cboDewarpMethod_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs the shared combo handling, which already marks the tab dirty and refreshes the
            // controls when not loading.
            this.cbo_SelectedIndexChanged(sender, e);
            if (!this._loading)
            {
                this.RefreshControls();
            }
        }

        /// <summary>
        /// Shared by the lens and position combo boxes.
        /// </summary>
        private void cbo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this._loading)
            {
                SetDirty();
                RefreshControls();
            }
        }

        private void chkEnablePanomorphSupport_CheckedChanged(object sender, EventArgs e)
        {
            if (!this._loading)
            {
                SetDirty();
                RefreshControls();
            }
        }

        public override string HelpTopic => "Camera_360Lens";

        /// <summary>
        /// Changing the angle only marks the tab dirty, because no other control depends on its
        /// value.
        /// </summary>
        private void nudGenericFOV_ValueChanged(object sender, EventArgs e)
        {
            if (!this._loading)
            {
                SetDirty();
            }
        }
    }
}
