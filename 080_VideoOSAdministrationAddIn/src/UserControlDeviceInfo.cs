/*
 * Shows one device's name, short name, description and position in the administration client, and
 * lets the user edit them. AcceptControls binds the device, and Activate then prepares the
 * controls for its type and fills them through RefreshData. The _loading flag is raised while the
 * code writes into the fields, so control_ValueChanged does not mark the page dirty. Name and
 * description are copied to the device as they are typed. ValidateAndSave parses the four position
 * fields first and copies values to the device only when all of them parse. Holding Control alone
 * while the tab activates also shows a group with track IDs and a settings-XML button.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.AddIn.Util;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Management.Common;
using Keys = System.Windows.Forms.Keys;

namespace VideoOS.Administration.AddIn
{
    public class UserControlDeviceInfo : TabPluginUserControlRecorder
    {
        /// <summary>
        /// Well-known-text form of a point that has no coordinates.
        /// </summary>
        public const string GisPointEmpty = "POINT EMPTY";
        /// <summary>
        /// Positions of the meter and feet entries in cboCoverageDistanceUnit. The depth helpers
        /// are told "feet" exactly when SelectedIndex equals the feet index, so any other index
        /// counts as meters.
        /// </summary>
        private const int DepthUnitComboBoxIndexMeter = 0;
        private const int DepthUnitComboBoxIndexFeet = 1;
        /// <summary>
        /// Tolerance used in ValidateAndSave when comparing doubles. For example, a stored 90.0 and
        /// a parsed 90.00000000001 differ by 1e-11, so the device is not written.
        /// </summary>
        private const double Epsilon = 1e-10;
        /// <summary>
        /// Assigned in AcceptControls. Every other member except RefreshData dereferences it
        /// without a null check, so they depend on AcceptControls having run first.
        /// </summary>
        private Device _device;

        // ReSharper disable once RedundantDefaultFieldInitializer
        private bool _loading = false;

        /// <summary>
        /// Disposed in Dispose when it is not null.
        /// </summary>
        private IContainer components = null;
        private UltraGroupBox grpDeviceInfo;
        private UltraLabel label1;
        private UltraTextEditor txtName;
        private UltraLabel label2;
        private UltraTextEditor txtDescription;
        private UltraButton cmdSettingsXml;
        private UltraLabel label3;
        private UltraTextEditor txtHardwareName;
        private UltraButton cmdGoto;
        private UltraTextEditor txtUnitNumber;
        private UltraLabel lblUnitNumber;
        private UltraTextEditor deviceIdTxt;
        private UltraTextEditor txtShortName;
        private UltraLabel label4;
        private UltraGroupBox grpDevicePosition;
        private UltraButton btnPreviewPosition;
        private UltraTextEditor txtCoverageDepth;
        private UltraLabel ultraLabelCoverageDepth;
        private UltraTextEditor txtCoverageFieldOfView;
        private UltraLabel ultraLabelCoverageFieldOfView;
        private UltraTextEditor txtCoverageDirection;
        private UltraLabel ultraLabelCoverageDirection;
        private UltraTextEditor txtCoverageGisPoint;
        private UltraLabel ultraLabelCoverageGPSCoordinates;
        private UltraComboEditor cboCoverageDistanceUnit;
        private UltraLabel ultraLabelCoverageFieldOfViewUnit;
        private UltraLabel ultraLabelCoverageDirectionUnit;
        private UltraLabel ultraLabelCoverageGPSCoordinatesExample;
        private PictureBox picIllustration;
        private UltraLabel ultraLabelIllustration;
        private UltraGroupBox grpSupportControls;
        private UltraLabel ultraLabelIllustrationNorth;

        /// <summary>
        /// Profile element key for the device type, checked in a fixed order where the first match
        /// wins. A type that matches none of the checks yields an empty string. AcceptControls
        /// passes this key to the active client profile to decide whether the tab is shown.
        /// </summary>
        public override string ID
        {
            get
            {
                if (RegisteredDeviceType.IsCamera(_device.DeviceType))
                {
                    return "CamerasInfo";
                }
                if (RegisteredDeviceType.IsAudioOutput(_device.DeviceType))
                {
                    return "AudioOutputInfo";
                }
                if (RegisteredDeviceType.IsAudioInput(_device.DeviceType))
                {
                    return "AudioInputInfo";
                }
                if (RegisteredDeviceType.IsMetadata(_device.DeviceType))
                {
                    return "MetadataInfo";
                }
                if (RegisteredDeviceType.IsOutput(_device.DeviceType))
                {
                    return "OutputsInfo";
                }

                if (RegisteredDeviceType.IsInput(_device.DeviceType))
                {
                    return "InputsInfo";
                }

                return "";
            }
        }

        public UserControlDeviceInfo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Accepts only a selection of exactly one device with the hardware, recorder and group
        /// arrays all null. _device is assigned before the visibility check, so it holds that
        /// device even when false is returned.
        /// </summary>
        public override bool AcceptControls(Device[] devices, IPHardware[] hardware, Recorder[] recorders, DeviceGroup[] deviceGroups)
        {
            if ((devices != null) && (hardware == null) && (recorders == null) && (deviceGroups == null) && devices.Length == 1)
            {
                _device = devices[0];

                if (StaticApp.App.VmoClient.ManagementServer.ClientProfileSection.ActiveManagementClientProfile.IsElementVisible(ID))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The unit index is set before RefreshData because RefreshData formats depth in the
        /// selected unit. Setting it while _loading is true also makes
        /// cboCoverageDistanceUnit_SelectionChanged return early, so stale depth text is not
        /// converted.
        /// </summary>
        public override void Activate()
        {
            // Prevent any changes from being marked dirty during load
            _loading = true;
            try
            {
                cboCoverageDistanceUnit.SelectedIndex = RegionInfo.CurrentRegion.IsMetric
                                                            ? DepthUnitComboBoxIndexMeter
                                                            : DepthUnitComboBoxIndexFeet;

                var isGeographicalPositionedDeviceType = RegisteredDeviceType.IsGeographicalPositionedType(_device.DeviceType);
                ShowHiddenDevicePositioningControls(isGeographicalPositionedDeviceType);

                // RefreshData clears _loading in its own finally block, so the steps after it run
                // with _loading already false.
                RefreshData();

                // Add settings info to the GUI - useful for developers
                if (ModifierKeys == Keys.Control)
                {
                    ShowHiddenSupportControls();
                }
            }
            finally
            {
                _loading = false;
            }
        }

        /// <summary>
        /// Positions the support group, then fills deviceIdTxt. Recording device types get one line
        /// per track; other types get their device ID.
        /// </summary>
        private void ShowHiddenSupportControls()
        {
            grpSupportControls.Visible = true;

            // Despite the name, this holds a vertical coordinate: the top of the position group.
            // The support group takes that spot when the position group is hidden.
            var positionX = grpDevicePosition.Location.Y;

            if (RegisteredDeviceType.IsGeographicalPositionedType(_device.DeviceType))
            {
                // When the position group is visible, the support group goes 5 pixels below its
                // bottom edge.
                positionX += grpDevicePosition.Height + 5;
            }

            grpSupportControls.Location = new Point(grpSupportControls.Location.X, positionX);

            // Device id
            if (RegisteredDeviceType.IsRecordingDeviceType(_device.DeviceType))
            {
                // Single throws if the Primary or Edge track is missing or appears twice.
                // SingleOrDefault for the Secondary track throws only on duplicates.
                List<DeviceTrack> deviceTracks = new List<DeviceTrack>(_device.Tracks);

                if (deviceTracks != null && deviceTracks.Any())
                {
                    var sb = new StringBuilder();

                    sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "ID and primary table = {0}",
                        deviceTracks.Single(t => t.IDTrackDefinition == WellKnownDeviceTrackDefinition.Primary).IDTrack));
                    sb.Append(string.Format(CultureInfo.InvariantCulture, "Edge table = {0}",
                        deviceTracks.Single(t => t.IDTrackDefinition == WellKnownDeviceTrackDefinition.Edge).IDTrack));

                    // With all three tracks present, the text reads "ID and primary table = a",
                    // then "Edge table = b", then "Secondary table = c" on separate lines. The
                    // last line gets the "(currently not used)" suffix when that track's InUse is
                    // false.
                    var secondaryTrack = deviceTracks.SingleOrDefault(t => t.IDTrackDefinition == WellKnownDeviceTrackDefinition.Secondary);

                    if (secondaryTrack != null)
                    {
                        sb.AppendLine();
                        sb.Append(string.Format(CultureInfo.InvariantCulture, "Secondary table = {0} {1}",
                            secondaryTrack.IDTrack,
                            secondaryTrack.InUse? string.Empty : "(currently not used)"));
                    }

                    deviceIdTxt.Text = sb.ToString();
                }
                else
                {
                    deviceIdTxt.Text = string.Empty;
                }
            }
            else
            {
                // Non-recording types show their ID in upper case, formatted with the invariant
                // culture.
                deviceIdTxt.Text = string.Format(CultureInfo.InvariantCulture, "ID = {0}", _device.ID.ToString().ToUpperInvariant());
            }
        }

        /// <summary>
        /// Hides both optional groups so that the next Activate decides their visibility again.
        /// </summary>
        public override void Deactivate()
        {
            grpDevicePosition.Visible = false;
            grpSupportControls.Visible = false;
        }

        /// <summary>
        /// Checks run in this order: GIS point, direction, field of view, depth. The first failure
        /// shows a warning, focuses and selects that field, and returns false before anything is
        /// written to the device. The checks run for every device type; where the position controls
        /// are hidden, the fields still hold the text RefreshData wrote.
        /// </summary>
        public override bool ValidateAndSave()
        {
            string gisPoint;
            if (!GisPointHelper.TryDisplayTextToGisPoint(txtCoverageGisPoint.Text, out gisPoint))
            {
                Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxInvalidGisPoint, this);

                txtCoverageGisPoint.Focus();
                txtCoverageGisPoint.SelectAll();
                return false;
            }

            double coverageDirection;
            if (!DeviceCoverageHelper.TryDisplayTextToCoverageDirection(txtCoverageDirection.Text, CultureInfo.CurrentCulture, out coverageDirection))
            {
                Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxInvalidCoverageDirection, this);

                txtCoverageDirection.Focus();
                txtCoverageDirection.SelectAll();
                return false;
            }

            double coverageFieldOfView;
            if (!DeviceCoverageHelper.TryDisplayTextToCoverageFieldOfView(txtCoverageFieldOfView.Text, CultureInfo.CurrentCulture, out coverageFieldOfView))
            {
                Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxInvalidCoverageFieldOfView, this);

                txtCoverageFieldOfView.Focus();
                txtCoverageFieldOfView.SelectAll();
                return false;
            }
            double coverageDepth;
            // Depth text is read in the unit selected in the combo box and comes back in the unit
            // CoverageDepth is stored in.
            if (!DeviceCoverageHelper.TryDisplayTextToCoverageDepth(txtCoverageDepth.Text, cboCoverageDistanceUnit.SelectedIndex == DepthUnitComboBoxIndexFeet, CultureInfo.CurrentCulture, out coverageDepth))
            {
                Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxInvalidCoverageDepth, this);

                txtCoverageDepth.Focus();
                txtCoverageDepth.SelectAll();
                return false;
            }

            // A name that is blank after trimming is ignored, so the old name stays. Short name
            // and description, by contrast, may be cleared.
            if (_device.Name != txtName.Text.Trim() && txtName.Text.Trim().Length > 0)
                _device.Name = txtName.Text.Trim();
            
            if (_device.ShortName != txtShortName.Text.Trim())
                _device.ShortName = txtShortName.Text.Trim();

            if (_device.Description != txtDescription.Text.Trim())
                _device.Description = txtDescription.Text.Trim();

            if (_device.GisPoint != gisPoint)
            {
                _device.GisPoint = gisPoint;
            }

            // Writes only when the difference exceeds Epsilon. This keeps a value that merely
            // round-tripped through display text from being reassigned.
            if (Math.Abs(_device.CoverageDirection - coverageDirection) > Epsilon)
            {
                _device.CoverageDirection = coverageDirection;
            }
            if (Math.Abs(_device.CoverageFieldOfView - coverageFieldOfView) > Epsilon)
            {
                _device.CoverageFieldOfView = coverageFieldOfView;
            }
            if (Math.Abs(_device.CoverageDepth - coverageDepth) > Epsilon)
            {
                _device.CoverageDepth = coverageDepth;
            }

            return true;
        }

        /// <summary>
        /// Copies the device into the fields with _loading set, so the resulting ValueChanged
        /// events do not call SetDirty. The unit number is shown 1-based: a Hwid.Index of 0
        /// displays as "1".
        /// </summary>
        public override void RefreshData()
        {
            _loading = true;
            try
            {
                if (_device != null)
                {
                    txtName.Text = _device.Name;
                    txtShortName.Text = _device.ShortName;
                    txtDescription.Text = _device.Description;
                    txtHardwareName.Text = _device.IPHardware.Name;
                    txtUnitNumber.Text = Convert.ToString(_device.Definition.Hwid.Index + 1, CultureInfo.CurrentCulture);

                    txtCoverageGisPoint.Text = GisPointHelper.GisPointToDisplayText(_device.GisPoint);
                    txtCoverageDirection.Text = DeviceCoverageHelper.CoverageDirectionToDisplayText(_device.CoverageDirection, CultureInfo.CurrentCulture);
                    txtCoverageFieldOfView.Text = DeviceCoverageHelper.CoverageFieldOfViewToDisplayText(_device.CoverageFieldOfView, CultureInfo.CurrentCulture);
                    // Depth is formatted in the currently selected unit, which is why Activate
                    // sets the combo box before calling this method.
                    txtCoverageDepth.Text = DeviceCoverageHelper.CoverageDepthToDisplayText(_device.CoverageDepth, cboCoverageDistanceUnit.SelectedIndex == DepthUnitComboBoxIndexFeet, CultureInfo.CurrentCulture);
                }
            }
            finally
            {
                _loading = false;
            }
        }

        /// <summary>
        /// Wired to the name, short name, description and four position text boxes. It marks the
        /// page dirty unless _loading is set. For name and description it also pushes the trimmed
        /// text to the device immediately and raises a NameChanged event carrying the device. That
        /// part runs even while loading, but it only acts when the trimmed text differs from the
        /// stored value.
        /// </summary>
        private void control_ValueChanged(object sender, EventArgs e)
        {
            // We prevent changes being marked dirty during load.
            if (!_loading)
                SetDirty();

            // Update name & description
            bool isChanged = false;
            // As in ValidateAndSave, a blank name is not copied to the device.
            if (sender == txtName && _device.Name != txtName.Text.Trim() && txtName.Text.Trim().Length > 0)
            {
                _device.Name = txtName.Text.Trim();
                isChanged = true;
            }
            else if (txtDescription != null && sender == txtDescription && _device.Description != txtDescription.Text.Trim())
            {
                _device.Description = txtDescription.Text.Trim();
                isChanged = true;
            }

            if (isChanged)
            {
                OnTabPluginEvent(this, new TabPluginInEventArgs(BuiltInTabPluginEventTypes.NameChanged, _device));
            }
        }

        /// <summary>
        /// Reads the depth text in the unit that was selected before the change and redisplays it
        /// in the newly selected unit. For example, switching to feet with "10" shown reads 10 as
        /// meters and shows the feet equivalent. Text that does not parse is left unchanged.
        /// Writing the new text fires control_ValueChanged, which marks the page dirty.
        /// </summary>
        private void cboCoverageDistanceUnit_SelectionChanged(object sender, EventArgs e)
        {
            if (_loading)
                return;

            // Try parse input, convert to new unit and display again
            if (cboCoverageDistanceUnit.SelectedIndex == DepthUnitComboBoxIndexMeter)
            {
                double meter;
                if (DeviceCoverageHelper.TryDisplayTextToCoverageDepth(txtCoverageDepth.Text, fromFeet: true,
                    formatProvider: CultureInfo.CurrentCulture, coverageDepth: out meter))
                {
                    txtCoverageDepth.Text = DeviceCoverageHelper.CoverageDepthToDisplayText(meter, toFeet: false,
                        formatProvider: CultureInfo.CurrentCulture);
                }
            }
            else
            {
                double feet;
                if (DeviceCoverageHelper.TryDisplayTextToCoverageDepth(txtCoverageDepth.Text, fromFeet: false,
                    formatProvider: CultureInfo.CurrentCulture, coverageDepth: out feet))
                {
                    txtCoverageDepth.Text = DeviceCoverageHelper.CoverageDepthToDisplayText(feet, toFeet: true,
                        formatProvider: CultureInfo.CurrentCulture);
                }
            }
        }

        private void cmdSettingsXml_Click(object sender, EventArgs e)
        {
            // GetTempFileName yields a unique name; appending ".xml" gives a separate path, which
            // File.CreateText then creates.
            string path = Path.GetTempFileName() + ".xml";

            using (StreamWriter sw = File.CreateText(path))
            {
                sw.Write(_device.SettingsAsXml);
                sw.Close();
            }

            // Opens the written file through the shell, so the program registered for XML files
            // displays it.
            Process.Start(path);
        }

        /// <summary>
        /// Raises a Navigate event whose XML payload names the recorder and hardware IDs of the
        /// device's hardware. hardware.Recorder must be non-null for this to format.
        /// </summary>
        private void cmdGoto_Click(object sender, EventArgs e)
        {
            var hardware = _device.IPHardware;
            OnTabPluginEvent(this,
                new TabPluginInEventArgs(BuiltInTabPluginEventTypes.Navigate,
                    new NavigateFrameworkUserControlEventArgs(NavigateFrameworkUserControlEventArgs.NavigationAction.Goto,
                        string.Format(CultureInfo.InvariantCulture, "<navigate><target>Recorder</target><recorderid>{0}</recorderid><hardwareid>{1}</hardwareid></navigate>", hardware.Recorder.ID, hardware.ID))));
        }

        /// <summary>
        /// Help topic for the device type, chosen in a fixed order where the first match wins. A
        /// type that matches none of the checks gets an empty string.
        /// </summary>
        public override string HelpTopic
        {
            get
            {
                if (RegisteredDeviceType.IsCamera(_device.DeviceType))
                {
                    return "Camera_Info";
                }
                if (RegisteredDeviceType.IsAudioOutput(_device.DeviceType))
                {
                    return "Speaker_Info";
                }
                if (RegisteredDeviceType.IsAudioInput(_device.DeviceType))
                {
                    return "Microphone_Info";
                }
                if (RegisteredDeviceType.IsOutput(_device.DeviceType))
                {
                    return "Output_Info";
                }

                if (RegisteredDeviceType.IsInput(_device.DeviceType))
                {
                    return "Input_Info";
                }

                return "";
            }
        }

        /// <summary>
        /// GpsCoordinate parses the point text. Any exception, from parsing or from starting the
        /// process, shows the same invalid-point warning.
        /// </summary>
        private void btnPreviewPosition_Click(object sender, EventArgs e)
        {
            try
            {
                var gpsCoordinate = new GpsCoordinate(txtCoverageGisPoint.Text);
                
                var p = new Process();
                // Coordinates are formatted with the invariant culture, so the decimal separator
                // is always a period, for example 55.67 rather than 55,67. Starting the process
                // hands a map search for that latitude and longitude to the default browser.
                p.StartInfo.FileName = string.Format(CultureInfo.InvariantCulture, "http://maps.google.com/maps?q={0},{1}", gpsCoordinate.Latitude.ToString(CultureInfo.InvariantCulture), gpsCoordinate.Longitude.ToString(CultureInfo.InvariantCulture));
                p.Start();
            }
            catch (Exception)
            {
                Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxInvalidGisPoint, this);
            }
        }

        /// <summary>
        /// The position group is shown only for geographically positioned types. Within it, only
        /// the illustration, direction, field-of-view and depth controls depend on the device being
        /// a camera. The GIS point field and the preview button stay visible for every positioned
        /// type.
        /// </summary>
        private void ShowHiddenDevicePositioningControls(bool isGeographicalPositionedDeviceType)
        {
            grpDevicePosition.Visible = isGeographicalPositionedDeviceType;

            if (isGeographicalPositionedDeviceType)
            {
                var isCamera = RegisteredDeviceType.IsCamera(_device.DeviceType);
                ShowHiddenDevicePositioningIllustrationControls(isCamera);
                ShowHiddenDevicePositioningCoverageDirectionControls(isCamera);
                ShowHiddenCoverageFieldOfViewControls(isCamera);
                ShowHiddenCoverageDepthControls(isCamera);
            }
        }

        /// <summary>
        /// Shows or hides the north-up illustration and its labels together.
        /// </summary>
        private void ShowHiddenDevicePositioningIllustrationControls(bool isCamera)
        {
            ultraLabelIllustration.Visible = isCamera;
            ultraLabelIllustrationNorth.Visible = isCamera;
            picIllustration.Visible = isCamera;
        }

        /// <summary>
        /// Shows or hides the direction label, text box and unit label together.
        /// </summary>
        private void ShowHiddenDevicePositioningCoverageDirectionControls(bool isCamera)
        {
            ultraLabelCoverageDirection.Visible = isCamera;
            txtCoverageDirection.Visible = isCamera;
            ultraLabelCoverageDirectionUnit.Visible = isCamera;
        }

        /// <summary>
        /// Shows or hides the field-of-view label, text box and unit label together.
        /// </summary>
        private void ShowHiddenCoverageFieldOfViewControls(bool isCamera)
        {
            ultraLabelCoverageFieldOfView.Visible = isCamera;
            txtCoverageFieldOfView.Visible = isCamera;
            ultraLabelCoverageFieldOfViewUnit.Visible = isCamera;
        }

        /// <summary>
        /// Shows or hides the depth label and text box together with the unit combo box used for
        /// feet/meter conversion.
        /// </summary>
        private void ShowHiddenCoverageDepthControls(bool isCamera)
        {
            ultraLabelCoverageDepth.Visible = isCamera;
            txtCoverageDepth.Visible = isCamera;
            cboCoverageDistanceUnit.Visible = isCamera;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The attribute attaches to InitializeComponent below; the region directive between them
        /// does not change what it applies to.
        /// </summary>
        [ExcludeFromCodeCoverage]
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlDeviceInfo));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
            this.grpDeviceInfo = new Infragistics.Win.Misc.UltraGroupBox();
            this.txtUnitNumber = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblUnitNumber = new Infragistics.Win.Misc.UltraLabel();
            this.cmdGoto = new Infragistics.Win.Misc.UltraButton();
            this.txtHardwareName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.label3 = new Infragistics.Win.Misc.UltraLabel();
            this.txtDescription = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.label2 = new Infragistics.Win.Misc.UltraLabel();
            this.txtShortName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.label4 = new Infragistics.Win.Misc.UltraLabel();
            this.txtName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.label1 = new Infragistics.Win.Misc.UltraLabel();
            this.deviceIdTxt = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.cmdSettingsXml = new Infragistics.Win.Misc.UltraButton();
            this.grpDevicePosition = new Infragistics.Win.Misc.UltraGroupBox();
            this.ultraLabelIllustrationNorth = new Infragistics.Win.Misc.UltraLabel();
            this.picIllustration = new System.Windows.Forms.PictureBox();
            this.ultraLabelIllustration = new Infragistics.Win.Misc.UltraLabel();
            this.btnPreviewPosition = new Infragistics.Win.Misc.UltraButton();
            this.cboCoverageDistanceUnit = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.txtCoverageDepth = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabelCoverageDepth = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabelCoverageFieldOfViewUnit = new Infragistics.Win.Misc.UltraLabel();
            this.txtCoverageFieldOfView = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabelCoverageFieldOfView = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabelCoverageDirectionUnit = new Infragistics.Win.Misc.UltraLabel();
            this.txtCoverageDirection = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabelCoverageDirection = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabelCoverageGPSCoordinatesExample = new Infragistics.Win.Misc.UltraLabel();
            this.txtCoverageGisPoint = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabelCoverageGPSCoordinates = new Infragistics.Win.Misc.UltraLabel();
            this.grpSupportControls = new Infragistics.Win.Misc.UltraGroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.grpDeviceInfo)).BeginInit();
            this.grpDeviceInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtUnitNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtHardwareName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtShortName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.deviceIdTxt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpDevicePosition)).BeginInit();
            this.grpDevicePosition.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picIllustration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboCoverageDistanceUnit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCoverageDepth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCoverageFieldOfView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCoverageDirection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCoverageGisPoint)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpSupportControls)).BeginInit();
            this.grpSupportControls.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpDeviceInfo
            // 
            resources.ApplyResources(this.grpDeviceInfo, "grpDeviceInfo");
            this.grpDeviceInfo.BackColorInternal = System.Drawing.SystemColors.Control;
            this.grpDeviceInfo.Controls.Add(this.txtUnitNumber);
            this.grpDeviceInfo.Controls.Add(this.lblUnitNumber);
            this.grpDeviceInfo.Controls.Add(this.cmdGoto);
            this.grpDeviceInfo.Controls.Add(this.txtHardwareName);
            this.grpDeviceInfo.Controls.Add(this.label3);
            this.grpDeviceInfo.Controls.Add(this.txtDescription);
            this.grpDeviceInfo.Controls.Add(this.label2);
            this.grpDeviceInfo.Controls.Add(this.txtShortName);
            this.grpDeviceInfo.Controls.Add(this.label4);
            this.grpDeviceInfo.Controls.Add(this.txtName);
            this.grpDeviceInfo.Controls.Add(this.label1);
            this.grpDeviceInfo.Name = "grpDeviceInfo";
            // 
            // txtUnitNumber
            // 
            resources.ApplyResources(this.txtUnitNumber, "txtUnitNumber");
            this.txtUnitNumber.Name = "txtUnitNumber";
            this.txtUnitNumber.ReadOnly = true;
            this.txtUnitNumber.TabStop = false;
            // 
            // lblUnitNumber
            // 
            resources.ApplyResources(this.lblUnitNumber, "lblUnitNumber");
            this.lblUnitNumber.Name = "lblUnitNumber";
            // 
            // cmdGoto
            // 
            resources.ApplyResources(this.cmdGoto, "cmdGoto");
            appearance1.Image = resources.GetObject("appearance1.Image");
            appearance1.ImageHAlign = Infragistics.Win.HAlign.Center;
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            resources.ApplyResources(appearance1, "appearance1");
            appearance1.ForceApplyResources = "FontData|";
            this.cmdGoto.Appearance = appearance1;
            this.cmdGoto.Name = "cmdGoto";
            this.cmdGoto.Click += new System.EventHandler(this.cmdGoto_Click);
            // 
            // txtHardwareName
            // 
            resources.ApplyResources(this.txtHardwareName, "txtHardwareName");
            this.txtHardwareName.Name = "txtHardwareName";
            this.txtHardwareName.ReadOnly = true;
            this.txtHardwareName.TabStop = false;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // txtDescription
            // 
            resources.ApplyResources(this.txtDescription, "txtDescription");
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Scrollbars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDescription.ValueChanged += new System.EventHandler(this.control_ValueChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // txtShortName
            // 
            resources.ApplyResources(this.txtShortName, "txtShortName");
            this.txtShortName.MaxLength = 128;
            this.txtShortName.Name = "txtShortName";
            this.txtShortName.ValueChanged += new System.EventHandler(this.control_ValueChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.MaxLength = 256;
            this.txtName.Name = "txtName";
            this.txtName.ValueChanged += new System.EventHandler(this.control_ValueChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // deviceIdTxt
            // 
            resources.ApplyResources(this.deviceIdTxt, "deviceIdTxt");
            this.deviceIdTxt.Name = "deviceIdTxt";
            this.deviceIdTxt.ReadOnly = true;
            this.deviceIdTxt.TabStop = false;
            // 
            // cmdSettingsXml
            // 
            resources.ApplyResources(this.cmdSettingsXml, "cmdSettingsXml");
            this.cmdSettingsXml.Name = "cmdSettingsXml";
            this.cmdSettingsXml.Click += new System.EventHandler(this.cmdSettingsXml_Click);
            // 
            // grpDevicePosition
            // 
            resources.ApplyResources(this.grpDevicePosition, "grpDevicePosition");
            this.grpDevicePosition.BackColorInternal = System.Drawing.SystemColors.Control;
            this.grpDevicePosition.Controls.Add(this.ultraLabelIllustrationNorth);
            this.grpDevicePosition.Controls.Add(this.picIllustration);
            this.grpDevicePosition.Controls.Add(this.ultraLabelIllustration);
            this.grpDevicePosition.Controls.Add(this.btnPreviewPosition);
            this.grpDevicePosition.Controls.Add(this.cboCoverageDistanceUnit);
            this.grpDevicePosition.Controls.Add(this.txtCoverageDepth);
            this.grpDevicePosition.Controls.Add(this.ultraLabelCoverageDepth);
            this.grpDevicePosition.Controls.Add(this.ultraLabelCoverageFieldOfViewUnit);
            this.grpDevicePosition.Controls.Add(this.txtCoverageFieldOfView);
            this.grpDevicePosition.Controls.Add(this.ultraLabelCoverageFieldOfView);
            this.grpDevicePosition.Controls.Add(this.ultraLabelCoverageDirectionUnit);
            this.grpDevicePosition.Controls.Add(this.txtCoverageDirection);
            this.grpDevicePosition.Controls.Add(this.ultraLabelCoverageDirection);
            this.grpDevicePosition.Controls.Add(this.ultraLabelCoverageGPSCoordinatesExample);
            this.grpDevicePosition.Controls.Add(this.txtCoverageGisPoint);
            this.grpDevicePosition.Controls.Add(this.ultraLabelCoverageGPSCoordinates);
            this.grpDevicePosition.Name = "grpDevicePosition";
            // 
            // ultraLabelIllustrationNorth
            // 
            this.ultraLabelIllustrationNorth.Appearance = appearance28;
            resources.ApplyResources(appearance28.FontData, "appearance2.FontData");
            resources.ApplyResources(appearance28, "appearance2");
            appearance28.ForceApplyResources = "FontData|";
            resources.ApplyResources(this.ultraLabelIllustrationNorth, "ultraLabelIllustrationNorth");
            this.ultraLabelIllustrationNorth.Name = "ultraLabelIllustrationNorth";
            // 
            // picIllustration
            // 
            resources.ApplyResources(this.picIllustration, "picIllustration");
            this.picIllustration.Name = "picIllustration";
            this.picIllustration.TabStop = false;
            // 
            // ultraLabelIllustration
            // 
            resources.ApplyResources(this.ultraLabelIllustration, "ultraLabelIllustration");
            this.ultraLabelIllustration.Name = "ultraLabelIllustration";
            // 
            // btnPreviewPosition
            // 
            resources.ApplyResources(this.btnPreviewPosition, "btnPreviewPosition");
            this.btnPreviewPosition.Name = "btnPreviewPosition";
            this.btnPreviewPosition.Click += new System.EventHandler(this.btnPreviewPosition_Click);
            // 
            // cboCoverageDistanceUnit
            // 
            this.cboCoverageDistanceUnit.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            valueListItem1.DataValue = "ValueListItem0";
            resources.ApplyResources(valueListItem1, "valueListItem1");
            valueListItem1.ForceApplyResources = "";
            valueListItem2.DataValue = "ValueListItem1";
            resources.ApplyResources(valueListItem2, "valueListItem2");
            valueListItem2.ForceApplyResources = "";
            this.cboCoverageDistanceUnit.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem1,
            valueListItem2});
            resources.ApplyResources(this.cboCoverageDistanceUnit, "cboCoverageDistanceUnit");
            this.cboCoverageDistanceUnit.Name = "cboCoverageDistanceUnit";
            this.cboCoverageDistanceUnit.SelectionChanged += new System.EventHandler(this.cboCoverageDistanceUnit_SelectionChanged);
            // 
            // txtCoverageDepth
            // 
            resources.ApplyResources(this.txtCoverageDepth, "txtCoverageDepth");
            this.txtCoverageDepth.MaxLength = 256;
            this.txtCoverageDepth.Name = "txtCoverageDepth";
            this.txtCoverageDepth.ValueChanged += new System.EventHandler(this.control_ValueChanged);
            // 
            // ultraLabelCoverageDepth
            // 
            resources.ApplyResources(this.ultraLabelCoverageDepth, "ultraLabelCoverageDepth");
            this.ultraLabelCoverageDepth.Name = "ultraLabelCoverageDepth";
            // 
            // ultraLabelCoverageFieldOfViewUnit
            // 
            resources.ApplyResources(this.ultraLabelCoverageFieldOfViewUnit, "ultraLabelCoverageFieldOfViewUnit");
            this.ultraLabelCoverageFieldOfViewUnit.Name = "ultraLabelCoverageFieldOfViewUnit";
            // 
            // txtCoverageFieldOfView
            // 
            resources.ApplyResources(this.txtCoverageFieldOfView, "txtCoverageFieldOfView");
            this.txtCoverageFieldOfView.MaxLength = 256;
            this.txtCoverageFieldOfView.Name = "txtCoverageFieldOfView";
            this.txtCoverageFieldOfView.ValueChanged += new System.EventHandler(this.control_ValueChanged);
            // 
            // ultraLabelCoverageFieldOfView
            // 
            resources.ApplyResources(this.ultraLabelCoverageFieldOfView, "ultraLabelCoverageFieldOfView");
            this.ultraLabelCoverageFieldOfView.Name = "ultraLabelCoverageFieldOfView";
            // 
            // ultraLabelCoverageDirectionUnit
            // 
            resources.ApplyResources(this.ultraLabelCoverageDirectionUnit, "ultraLabelCoverageDirectionUnit");
            this.ultraLabelCoverageDirectionUnit.Name = "ultraLabelCoverageDirectionUnit";
            // 
            // txtCoverageDirection
            // 
            resources.ApplyResources(this.txtCoverageDirection, "txtCoverageDirection");
            this.txtCoverageDirection.MaxLength = 256;
            this.txtCoverageDirection.Name = "txtCoverageDirection";
            this.txtCoverageDirection.ValueChanged += new System.EventHandler(this.control_ValueChanged);
            // 
            // ultraLabelCoverageDirection
            // 
            resources.ApplyResources(this.ultraLabelCoverageDirection, "ultraLabelCoverageDirection");
            this.ultraLabelCoverageDirection.Name = "ultraLabelCoverageDirection";
            // 
            // ultraLabelCoverageGPSCoordinatesExample
            // 
            resources.ApplyResources(this.ultraLabelCoverageGPSCoordinatesExample, "ultraLabelCoverageGPSCoordinatesExample");
            this.ultraLabelCoverageGPSCoordinatesExample.Name = "ultraLabelCoverageGPSCoordinatesExample";
            // 
            // txtCoverageGisPoint
            // 
            resources.ApplyResources(this.txtCoverageGisPoint, "txtCoverageGisPoint");
            this.txtCoverageGisPoint.MaxLength = 256;
            this.txtCoverageGisPoint.Name = "txtCoverageGisPoint";
            this.txtCoverageGisPoint.ValueChanged += new System.EventHandler(this.control_ValueChanged);
            // 
            // ultraLabelCoverageGPSCoordinates
            // 
            resources.ApplyResources(this.ultraLabelCoverageGPSCoordinates, "ultraLabelCoverageGPSCoordinates");
            this.ultraLabelCoverageGPSCoordinates.Name = "ultraLabelCoverageGPSCoordinates";
            // 
            // grpSupportControls
            // 
            resources.ApplyResources(this.grpSupportControls, "grpSupportControls");
            this.grpSupportControls.BackColorInternal = System.Drawing.SystemColors.Control;
            this.grpSupportControls.Controls.Add(this.cmdSettingsXml);
            this.grpSupportControls.Controls.Add(this.deviceIdTxt);
            this.grpSupportControls.Name = "grpSupportControls";
            // 
            // @this
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.grpDeviceInfo);
            this.Controls.Add(this.grpDevicePosition);
            this.Controls.Add(this.grpSupportControls);
            this.Name = "UserControlDeviceInfo";
            ((System.ComponentModel.ISupportInitialize)(this.grpDeviceInfo)).EndInit();
            this.grpDeviceInfo.ResumeLayout(false);
            this.grpDeviceInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtUnitNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtHardwareName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtShortName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.deviceIdTxt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpDevicePosition)).EndInit();
            this.grpDevicePosition.ResumeLayout(false);
            this.grpDevicePosition.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picIllustration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboCoverageDistanceUnit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCoverageDepth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCoverageFieldOfView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCoverageDirection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCoverageGisPoint)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpSupportControls)).EndInit();
            this.grpSupportControls.ResumeLayout(false);
            this.grpSupportControls.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
