/*
 * Administration-client tab that edits video motion detection settings for one or more selected
 * cameras and previews their effect on the first camera's live stream. Activate loads the
 * server-side motion detection objects and, when licensed, the first camera's privacy mask. It
 * then copies the first camera's values into a local IMotionDetect preview detector and the
 * controls, and registers for live frames; Deactivate ends the registration. Received frames run
 * through the preview detector and are passed through the captured SynchronizationContext to
 * repaint the picture box and the motion bar. Control handlers push edits into the preview
 * detector, set per-setting changed flags and mark the tab dirty, and ValidateAndSave writes the
 * flagged settings back to every selected camera, with the loadingSettings flag keeping
 * programmatic control updates from counting as edits.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Forms;
using VideoOS.Administration.Client;
using System.ComponentModel;
using System.Diagnostics;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Media;
using VideoOS.Common.Integration.Plugins;
using VideoOS.Common.Media;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Device = VideoOS.Common.Integration.Configuration.Device;
using DeviceGroup = VideoOS.Common.Integration.Configuration.DeviceGroup;
using PrivacyMask = VideoOS.Management.Common.PrivacyMask;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// This UserControl inherits from TabPluginUserControlRecorder which allows it to appear as a tab 
    /// for the selected cameras in the Administration client.
    /// </summary>
    public class UserControlMotionDetection : TabPluginUserControlRecorder
    {
        // Enables possibility of further extension to couple different differing parameters
        [Flags]
        private enum DifferingSettings : short
        {
            /// <summary>
            /// Each flag marks one setting whose value differs between a camera and the primary
            /// camera; the values are distinct powers of two so CheckCameraDifferences results can
            /// be OR-ed together across cameras, and the largest, 256, fits the short base type.
            /// </summary>
            None = 0,
            Enabled = 1,
            MotionPixThreshold = 2,
            MotionPixCountThreshold = 4,
            TimeTresholdMsDiffer = 8,
            KeyFramesOnly = 16,
            ManualSensitivity = 32,
            GenerateSearchData = 64,
            OptimizedDetection = 128,
            HardwareAcceleration = 256
        }

        /// <summary>
        /// Local preview detector created in Init; it holds the values being edited, processes live
        /// frames for the preview, and is the source SaveSettings copies most values from.
        /// </summary>
        private IMotionDetect motionDetectionPreviewSettings;
        private FillableGridArea privacyMaskMotionExcludedArea;
        /// <summary>
        /// True while controls are filled from code; every change handler that checks it returns
        /// early, so programmatic updates neither set changed flags nor mark the tab dirty.
        /// </summary>
        private bool loadingSettings;
        /// <summary>
        /// Set by Activate and cleared by Deactivate; frame handling and UpdateVisualImage do
        /// nothing while it is false.
        /// </summary>
        private bool activated;
        /// <summary>
        /// Per-setting changed flags, cleared by InitializeUI and set by the control handlers;
        /// SaveSettings writes a setting to the cameras only when its flag is set, so untouched
        /// settings keep each camera's own value.
        /// </summary>
        private bool motionPixCountThresholdChanged;
        private bool motionPixThresholdChanged;
        private bool pixelStepChanged;
        private bool timeThresholdChanged;
        private bool enabledChanged;
        private bool keyFamesOnlyChanged;
        private bool manualSensitivityChanged;
        private bool generateSearchDataChanged;
        private bool hardwareAccelerationChanged;
        /// <summary>
        /// True when DeviceGroups is set; exclude regions and privacy mask controls are hidden,
        /// region drawing is disabled, and SaveSettings leaves exclude regions untouched.
        /// </summary>
        private bool groupMotionOnly;
        /// <summary>
        /// Defaults read from the plugin settings file in Init; placed on the sliders when the
        /// selected cameras disagree on these values.
        /// </summary>
        private int defMotionPixCountThreshold;
        private int defMotionPixThreshold;
        /// <summary>
        /// Context current when Init runs; LiveStream_DataReceived uses it to run
        /// MotionDataReceivedUIThread on that context.
        /// </summary>
        private SynchronizationContext syncContext;
        /// <summary>
        /// GOP whose frames are being fed to the preview detector, and the index of its next frame
        /// to process; see LiveStream_DataReceived_HandleData.
        /// </summary>
        private GenericGop _currentGop;
        private int _frameIdx;

        /// <summary>
        /// One server-side motion detection object per selected device, loaded in Activate;
        /// SaveSettings updates each of them.
        /// </summary>
        private VideoOS.Management.VmoClient.MotionDetection[] _vmoMotionDetectionObjects;
        /// <summary>
        /// The object whose ID matches Devices[0]; its values fill the controls and it is the
        /// reference for the difference checks.
        /// </summary>
        private VideoOS.Management.VmoClient.MotionDetection _vmoMotionDetectionPrimaryDevice;

        #region motion detection settings

        /// <summary>
        /// Process-wide singleton for the overlay display choices, so the grid, region and privacy
        /// mask toggles keep their state when the tab is reactivated or other cameras are selected;
        /// LoadSettings reads it, the three show-checkbox handlers write it, and all three toggles
        /// start true.
        /// </summary>
        private class MotionDetectionUISettings
        {
            private static readonly MotionDetectionUISettings instance = new MotionDetectionUISettings();

            private MotionDetectionUISettings()
            {
                ShowRegions = true;
                ShowGrid = true;
                ShowPrivacyMask = true;
            }

            public static MotionDetectionUISettings Instance => instance;

            public bool ShowGrid { get; set; }

            public bool ShowPrivacyMask { get; set; }

            public bool ShowRegions { get; set; }
        }
        #endregion

        /// <summary>
        /// Element ID used to check the visibility of this tab in the active client profile
        /// </summary>
        public override string ID
        {
            // Element ID checked against the active management client profile in AcceptControls.
            get { return "CamerasMotion"; }
        }

        #region Private fields

        #region UI constants

        /// <summary>
        /// Margins around the preview image; the fit area is the saved client area minus twice each
        /// margin, and the picture box is centred within it.
        /// </summary>
        const int PreviewVerticalMargin = 16;
        const int PreviewHorizontalMargin = 16;

        #endregion

        #endregion

        // Reserve 7px dirtybottom height
        private int PrevieVerticalMargingBottom = 7;

        /// <summary>
        /// Overlay layers: gridBmp holds the grid lines, exclude regions and privacy mask; penBmp
        /// holds the outline of the cells the pen would paint; sizedBmp is the latest frame scaled
        /// to the preview. UpdateVisualImage composes them in that order.
        /// </summary>
        private Bitmap gridBmp;
        private Bitmap penBmp;
        private Bitmap sizedBmp;

        /// <summary>
        /// Last values drawn in the motion bar, kept so the parameterless HandleMotionBar can
        /// redraw the same state on paint or when the threshold moves.
        /// </summary>
        private bool saveMotionDetected;
        private int saveRelativeMotion;

        /// <summary>
        /// Which mouse button started a drag over the preview; left paints exclude cells, right
        /// clears them, and both are reset on mouse up.
        /// </summary>
        private bool leftSelect;
        private bool rightSelect;
        /// <summary>
        /// Preview panel client size with the 7 px bottom reserve removed; the base for image
        /// fitting and centring, refreshed when the panel resizes.
        /// </summary>
        private Size savedPreviewClientArea;

        /// <summary>
        /// Constructor
        /// </summary>
        public UserControlMotionDetection()
        {
            // Builds the controls and wires every event handler; the detector and settings are set
            // up later in Init and Activate.
            InitializeComponent();
        }

        /// <summary>
        /// Initialize the UI part from AddIn Plugin
        /// </summary>
        /// <param name="app"></param>
        /// <param name="configurationManager"></param>
        /// <param name="masterImageList"></param>
        public override void Init(VideoOS.Administration.Client.App app, ConfigurationManager configurationManager, ImageList masterImageList)
        {
            // The preview detector runs locally in the client; NVIDIA decoding is allowed only
            // when that feature is licensed.
            motionDetectionPreviewSettings = MediaProcessingFactory.Instance.CreateMotionDetect(true, false, null);
            motionDetectionPreviewSettings.AllowNvidiaDecoding = VideoOS.Administration.Client.StaticApp.App.FeatureManager.IsFeatureLicensed("NvidiaVMD");

            base.Init(app, configurationManager, masterImageList);

            // No pen outline and no privacy mask cache until a camera is activated.
            penBmp = null;

            privacyMaskMotionExcludedArea = null;

            var pluginSettings = PluginSettings.GetMotionDetectionPluginSettings();

            // get default settings which have been set in setting file (already existing or creating setting file)
            MotionDetectionSettings mSettings = new MotionDetectionSettings();
            // Copy the plugin's default settings through their XML form to read the two thresholds
            // used as placeholders for undecided values.
            mSettings.Xml2Config(pluginSettings.DefaultSettings.SaveAsXml());

            defMotionPixCountThreshold = mSettings.MotionPixCountThreshold;
            defMotionPixThreshold = mSettings.MotionPixThreshold;

            syncContext = SynchronizationContext.Current;

            // Initial fit area and centred position of the picture box before any frame arrives.
            savedPreviewClientArea = new Size(previewAreaPanel.ClientSize.Width, previewAreaPanel.ClientSize.Height - PrevieVerticalMargingBottom);
            picStreamImage.Location = CalculatePreviewLocation(picStreamImage);
        }

        /// <summary>
        /// If this Plugin has accpeted the filter, return true
        /// </summary>
        /// <param name="devices"></param>
        /// <param name="hardware"></param>
        /// <param name="recorders"></param>
        /// <param name="deviceGroups"></param>
        /// <returns></returns>
        public override bool AcceptControls(Device[] devices, IPHardware[] hardware, Recorder[] recorders, DeviceGroup[] deviceGroups)
        {
            // The tab is offered only when the selection holds devices but no hardware or
            // recorders, the tab is visible in the active client profile, and the first device is
            // a camera; an empty device array is declined.
            bool accept = false;

            // The base is informed of the selection even when this tab declines it.
            base.AcceptControls(devices, hardware, recorders, deviceGroups);
            if (devices != null && hardware == null && recorders == null)
            {
                if (StaticApp.App.VmoClient.ManagementServer.ClientProfileSection.ActiveManagementClientProfile.IsElementVisible(ID))
                {
                    if (devices.Length > 0)
                    {
                        accept = RegisteredDeviceType.IsCamera(devices[0].DeviceType);
                    }
                }
            }

            return accept;
        }

        /// <summary>
        /// when activated, the plugin will set the motion detection params
        /// And the UI detection active is enabled
        /// </summary>
        public override void Activate()
        {
            // Marked active before loading so UpdateVisualImage can draw as soon as a frame
            // exists.
            activated = true;
            VideoOS.Management.VmoClient.PrivacyProtection vmoPrivacyMask = null;
            try
            {
                // read Motion settings from VMS
                var deviceIds = Devices.Select<Device, Guid>((Device device) => { return device.ID; }).ToArray<Guid>();
                // One motion detection object is fetched per selected device ID; the privacy mask
                // is read only for the first device, which is the one previewed.
                _vmoMotionDetectionObjects = VideoOS.Administration.Client.StaticApp.App.VmoClient.Repositories.GetObjectsByIds<VideoOS.Management.VmoClient.MotionDetection>(deviceIds, true);

                // if the privacy mask is licensed, get its configuration too
                if (VideoOS.Administration.Client.StaticApp.App.FeatureManager.IsFeatureLicensed("ExtendedPrivacyMasking"))
                    vmoPrivacyMask = VideoOS.Administration.Client.StaticApp.App.VmoClient.Repositories.GetObjectById<PrivacyProtection>(deviceIds[0], true);
            }
            catch (VmoException vmoEx)
            {
                // On a server error the tab is disabled and left unregistered, so Deactivate skips
                // unsubscribing; the exception is rethrown only when the client's handler asks for
                // it.
                _registrationID = Guid.Empty;
                Enabled = false;
                if (VideoOS.Administration.Client.StaticApp.App.ShowExceptionCheck4Rethrow(vmoEx))
                    throw;
                return;
            }

            // A count mismatch, or a licensed privacy mask that could not be read, means the
            // client's data is out of date; the user is told to refresh and the tab is disabled.
            if ((_vmoMotionDetectionObjects.Length != Devices.Length)
                || (VideoOS.Administration.Client.StaticApp.App.FeatureManager.IsFeatureLicensed("ExtendedPrivacyMasking") && (vmoPrivacyMask == null)))
            {
                // If the configuration does not match
                Utils.ShowMessageAsError(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName, Properties.AddInResources.MsgBoxMustRefresh, this);
                this._registrationID = Guid.Empty;
                Enabled = false;
                return;
            }

            // Primary object: the one matching the first selected device, whose values are shown
            // and previewed.
            _vmoMotionDetectionPrimaryDevice = _vmoMotionDetectionObjects.FirstOrDefault(i => i.Id == Devices[0].ID);

            // Clear regions from a previous activation; LoadSettings rebuilds them from the
            // primary device.
            UserDefinedUseRegions = false;
            UserDefinedExcludeRegions = null;

            Enabled = true;
            // Enabled = true when motion data is fetched.
            InitializeUI();
            // Order matters: InitializeUI resets controls and flags and decides group mode, the
            // detector, hover cell and GOP state are reset, and the privacy mask cache must exist
            // before LoadSettings because LoadSettings merges it into the preview exclude area and
            // uses it to enable the privacy mask check box.
            motionDetectionPreviewSettings.Reset();
            // -1 means no hovered cell, which forces the next mouse move to draw the pen outline.
            xIdxSave = -1;
            yIdxSave = -1;
            _currentGop = null;

            PopulatePrivacyMaskCache(vmoPrivacyMask);
            LoadSettings();
            // Draws the overlays and an empty motion bar with its threshold marker before the
            // first frame arrives.
            SetStartupImage();

            /* We are registering with LiveStream-object here based on the registration fps
             */
            App.LiveStream.DataReceived += LiveStream_DataReceived;

            // only get the primary stream if multi-streaming is licensed
            bool liveMultiStreaming = VideoOS.Administration.Client.StaticApp.App.FeatureManager.IsFeatureLicensed("LiveMultiStreaming");
            // The primary stream is requested only when multi-streaming is licensed and the
            // device's stream configuration has a primary track with a live feed.
            var cfgStreams = new StreamsConfiguration();
            cfgStreams.LoadXml(Devices[0].Streams);
            bool anyLiveFeed = cfgStreams.Any((StreamInfo s) => { return s.IsPrimaryTrack && s.LiveFeed; });

            // Registration comes last, after the handler is attached and settings are loaded, so
            // the first frame is processed with the loaded configuration; the returned ID is
            // needed to unregister.
            _registrationID = App.LiveStream.Register(LiveStreamRegistration.GetCameraRegistrationMaxFps(Devices[0], false, -1, -1, liveMultiStreaming && anyLiveFeed));
        }

        public override void Deactivate()
        {
            // Cleared first so frames still in flight are ignored by LiveStream_DataReceived and
            // MotionDataReceivedUIThread.
            activated = false;
            // Only a successful Activate leaves a non-empty ID, so a failed activation skips the
            // unsubscribe and unregister.
            if (this._registrationID != Guid.Empty)
            {
                App.LiveStream.DataReceived -= LiveStream_DataReceived;
                App.LiveStream.Unregister(this._registrationID);
            }
            this._registrationID = Guid.Empty;
            picStreamImage.Image = null;

            // Drop the pen overlay and frame references; the next activation rebuilds them.
            penBmp = null;
            sizedBmp = null;
            base.Deactivate();
        }

        /// <summary>
        /// The text showed for this Plugin tab
        /// </summary>
        public override string TabText => Resources.TabTextMotion;

        /// <summary>
        /// Tab Icon
        /// </summary>
        public override Icon TabIcon
        {
            get { return Resources.MotionIcon; }
        }

        /// <summary>
        /// The tool tip text when mouse stop at the plugin tab
        /// </summary>
        public override string ToolTipText
        {
            get { return null; }
        }

        private void InitializeUI()
        {
            // Group mode, when DeviceGroups is set: region editing and privacy mask controls are
            // hidden and the grid overlay dropped.
            if (DeviceGroups != null)
            {
                groupMotionOnly = true;
                exclRegionCBox.Visible = false;
                ExclRegionsGroupBox.Visible = false;
                chkShowPrivacyMask.Visible = false;
                lblPrivacyMaskInfo.Visible = false;

                gridBmp = null;
            }
            else
            {
                groupMotionOnly = false;
                exclRegionCBox.Visible = true;
                ExclRegionsGroupBox.Visible = true;
                chkShowPrivacyMask.Visible = true;
                lblPrivacyMaskInfo.Visible = true;
            }

            // Guard the handlers while the combo boxes are repopulated and the check boxes reset.
            loadingSettings = true;

            processImgMsCBox.Items.Clear();
            // Process-time choices are the integer values of ProcessTimeType; LoadSettings later
            // selects one by its text.
            foreach (int i in Enum.GetValues(typeof(ProcessTime.ProcessTimeType)))
            {
                processImgMsCBox.Items.Add(i);
            }

            regionSizeCBox.Items.Clear();
            foreach (int i in Enum.GetValues(typeof(GridSize.GridSizeType)))
            {
                // Region sizes are shown as "N x N"; the selected index is mapped to grid sizes 8,
                // 16, 32 and 64 in regionSizeCBox_SelectedIndexChanged and
                // LoadSettings_InitializeRegionSizeComboBox.
                regionSizeCBox.Items.Add(string.Format(CultureInfo.InvariantCulture, "{0} x {0}", i));
            }

            // Removing Optimized Detection empty option
            int index = OptimizedDetectionCBox.Items.IndexOf(string.Empty);
            // An empty entry can remain from SetIndeterminateSettings in an earlier load; without
            // it the pixel step is the selected index plus one.
            if (index != -1)
            {
                OptimizedDetectionCBox.Items.RemoveAt(index);
            }

            // Initializing Hardware Acceleration RadioButton selection
            HARadioButtonAutomatic.Checked = false;
            // Both radio buttons are cleared; LoadSettings checks the one matching the primary
            // camera.
            HARadioButtonOff.Checked = false;

            pluginEnabledCBox.Checked = false;
            // All check boxes return to two states; SetIndeterminateSettings re-enables the third
            // state only where cameras differ.
            pluginEnabledCBox.ThreeState = false;

            keyFamesOnlyCBox.Checked = false;
            keyFamesOnlyCBox.ThreeState = false;

            manualSensitivityCBox.Checked = false;
            manualSensitivityCBox.ThreeState = false;

            generateSearchDataCBox.Checked = false;
            generateSearchDataCBox.ThreeState = false;

            // Leaving the guard and clearing every changed flag here means nothing is saved until
            // the user edits a control after loading.
            loadingSettings = false;
            motionPixCountThresholdChanged = false;
            motionPixThresholdChanged = false;
            pixelStepChanged = false;
            timeThresholdChanged = false;
            enabledChanged = false;
            keyFamesOnlyChanged = false;
            manualSensitivityChanged = false;
            generateSearchDataChanged = false;
            hardwareAccelerationChanged = false;
        }

        void UpdatePreviewWithNewExcludeRegions()
        {
            // Builds the exclude area given to the preview detector: the user's regions when
            // enabled, the privacy-mask cells outside motion detection, or the merge of both. With
            // a privacy mask, exclusion is always on even when the user turned regions off.
            FillableGridArea theGridArea = UserDefinedExcludeRegions;
            bool theBoolean = UserDefinedUseRegions;
            if (privacyMaskMotionExcludedArea != null)
            {
                theBoolean = true;
                // Added privacy mask settings to excludeRegions.
                if (UserDefinedUseRegions)
                    // If either one would mask a pixel, we mask it.
                    theGridArea = FillableGridArea.MergeGridAreas(UserDefinedExcludeRegions, privacyMaskMotionExcludedArea);
                else
                    theGridArea = privacyMaskMotionExcludedArea;
            }
            motionDetectionPreviewSettings.UpdateExcludeRegions(theBoolean, theGridArea);
        }

        private void SaveSettings()
        {
            // Applies the edited values to every selected camera. Only settings whose changed flag
            // is set are written, so a setting shown as undecided and left alone keeps each
            // camera's own value. Values come from the preview detector rather than the controls,
            // except Enabled.
            foreach (var item in _vmoMotionDetectionObjects)
            {
                if (enabledChanged)
                    item.Enabled = pluginEnabledCBox.Checked;
                if (motionPixThresholdChanged)
                    item.ManualSensitivity = motionDetectionPreviewSettings.MotionPixThreshold;
                if (motionPixCountThresholdChanged)
                    item.Threshold = motionDetectionPreviewSettings.MotionPixCountThreshold;
                if (timeThresholdChanged)
                    item.ProcessTime = ProcessTime.ConvertInt32ToProcessTime(motionDetectionPreviewSettings.TimeThresholdMs);
                if (keyFamesOnlyChanged)
                    item.KeyframesOnly = motionDetectionPreviewSettings.KeyframesOnly;
                if (manualSensitivityChanged)
                    item.ManualSensitivityEnabled = motionDetectionPreviewSettings.ManualSensitivity;
                if (generateSearchDataChanged)
                    item.GenerateMotionMetadata = motionDetectionPreviewSettings.GenerateSearchData;
                if (pixelStepChanged)
                    item.DetectionMethod = DetectionMethod.ConvertInt32ToDetectionMethod(motionDetectionPreviewSettings.PixelStep);
                if (hardwareAccelerationChanged)
                    item.HardwareAccelerationMode = motionDetectionPreviewSettings.HardwareAcceleration;
                // Outside group mode the exclude-region flag is written whether or not it was
                // edited, and the grid only when it is in use.
                if (!groupMotionOnly)
                {
                    item.UseExcludeRegions = UserDefinedUseRegions;

                    if (UserDefinedUseRegions)
                    {
                        // The region map is the decimal text of each byte of the grid,
                        // concatenated, e.g. bytes 0, 1, 1 give "011"; the grid size enum is taken
                        // from the column count alone.
                        string regionMap = String.Join("", UserDefinedExcludeRegions.GetRegionsAsByteArray());
                        GridSize.GridSizeType gridSizeAsEnum = GridSize.ConvertInt32ToGridSize(UserDefinedExcludeRegions.RegionsXAxis);
                        item.ExcludeRegions.Initialize(regionMap, gridSizeAsEnum);
                    }
                }

                try
                {
                    // On a server error the object's pending changes are undone, and the loop goes
                    // on to the next camera unless the error is rethrown.
                    item.Update();
                }
                catch (VideoOS.Management.VmoClient.VmoException e)
                {
                    item.Undo();
                    if (VideoOS.Administration.Client.StaticApp.App.ShowExceptionCheck4Rethrow(e))
                        throw;
                }
            }
        }

        /// <summary>
        /// Editable exclude grid loaded from the primary device; null until the first load, which
        /// keeps DisableDrawingCode true.
        /// </summary>
        private FillableGridArea UserDefinedExcludeRegions { get; set; }

        /// <summary>
        /// Whether the user's exclude regions apply; mirrored by exclRegionCBox.
        /// </summary>
        private bool UserDefinedUseRegions { get; set; }

        private void LoadSettings()
        {
            // Fills the preview detector and every control from the primary camera under the
            // loadingSettings guard, then in group mode marks differing settings as undecided. A
            // server error is shown to the user, and the guard is cleared in every case.
            loadingSettings = true;

            motionDetectionPreviewSettings.Initialize();
            pluginEnabledCBox.Checked = false;

            DifferingSettings allDifferences = DifferingSettings.None;

            try
            {
                LoadPrimaryDeviceToPreviewSettings(_vmoMotionDetectionPrimaryDevice);

                pluginEnabledCBox.Checked = _vmoMotionDetectionPrimaryDevice.Enabled;
                noiseSBar.Value = motionDetectionPreviewSettings.MotionPixThreshold;
                // The sensitivity slider moves in steps of 3 and the label shows a third of its
                // value, e.g. 150 shows 50.
                lblSensibilityValue.Text = (noiseSBar.Value / 3).ToString(CultureInfo.CurrentCulture);

                motionSBar.Value = motionDetectionPreviewSettings.MotionPixCountThreshold;
                lblMotionValue.Text = (motionSBar.Value).ToString(CultureInfo.CurrentCulture);

                processImgMsCBox.Text = (motionDetectionPreviewSettings.TimeThresholdMs).ToString(CultureInfo.CurrentCulture);
                keyFamesOnlyCBox.Checked = motionDetectionPreviewSettings.KeyframesOnly;
                manualSensitivityCBox.Checked = motionDetectionPreviewSettings.ManualSensitivity;
                generateSearchDataCBox.Checked = motionDetectionPreviewSettings.GenerateSearchData;
                // Pixel step n selects index n - 1, e.g. step 2 selects index 1; this holds
                // because InitializeUI removed any empty entry.
                OptimizedDetectionCBox.SelectedIndex = motionDetectionPreviewSettings.PixelStep - 1;
                HARadioButtonOff.Checked = motionDetectionPreviewSettings.HardwareAcceleration == HardwareAccelerationMode.HardwareAccelerationModeType.Off;
                HARadioButtonAutomatic.Checked = motionDetectionPreviewSettings.HardwareAcceleration == HardwareAccelerationMode.HardwareAccelerationModeType.Automatic;

                // Compare every selected camera with the primary and OR their differences, so a
                // setting that differs on any camera is shown as undecided.
                if (groupMotionOnly)
                {
                    foreach (VideoOS.Management.VmoClient.MotionDetection item in _vmoMotionDetectionObjects)
                    {
                        allDifferences |= CheckCameraDifferences(item, _vmoMotionDetectionPrimaryDevice);
                    }
                    SetIndeterminateSettings(allDifferences);
                }

                // Display toggles come from the shared UI settings, not from the camera.
                showGridCBox.Checked = MotionDetectionUISettings.Instance.ShowGrid;
                chkShowPrivacyMask.Checked = MotionDetectionUISettings.Instance.ShowPrivacyMask;
                showRegionsCBox.Checked = MotionDetectionUISettings.Instance.ShowRegions;

                // Control enabling has to follow the values set above, because it reads
                // pluginEnabledCBox and manualSensitivityCBox.
                SetControlStateFromPluginEnabled();
                // Push the combined exclude area to the detector now that both the user regions
                // and the privacy mask cache are loaded.
                UpdatePreviewWithNewExcludeRegions();
            }
            catch (VideoOS.Management.VmoClient.VmoException vmoEx)
            {
                Utils.ShowMessageAsError(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName, vmoEx, this);
            }
            finally
            {
                loadingSettings = false;
            }

        }

        private void LoadPrimaryDeviceToPreviewSettings(VideoOS.Management.VmoClient.MotionDetection primaryDeviceMotionConfiguration)
        {
            // Copies every server value of the primary camera into the preview detector, then
            // builds the user exclude grid from the stored cells.
            motionDetectionPreviewSettings.MotionPixThreshold = primaryDeviceMotionConfiguration.ManualSensitivity;
            motionDetectionPreviewSettings.MotionPixCountThreshold = primaryDeviceMotionConfiguration.Threshold;
            motionDetectionPreviewSettings.TimeThresholdMs = ProcessTime.ConvertProcessTimeToInt32(primaryDeviceMotionConfiguration.ProcessTime);
            motionDetectionPreviewSettings.KeyframesOnly = primaryDeviceMotionConfiguration.KeyframesOnly;
            motionDetectionPreviewSettings.ManualSensitivity = primaryDeviceMotionConfiguration.ManualSensitivityEnabled;
            motionDetectionPreviewSettings.GenerateSearchData = primaryDeviceMotionConfiguration.GenerateMotionMetadata;
            motionDetectionPreviewSettings.PixelStep = DetectionMethod.ConvertDetectionMethodToIn32(primaryDeviceMotionConfiguration.DetectionMethod);
            motionDetectionPreviewSettings.HardwareAcceleration = primaryDeviceMotionConfiguration.HardwareAccelerationMode;
            int gridSizeAsInt = GridSize.ConvertGridSizeToInt32(primaryDeviceMotionConfiguration.ExcludeRegions.GridSize);
            // The grid is square, with the stored grid size on both axes.
            FillableGridArea excludeFilledArea = new FillableGridArea(gridSizeAsInt, gridSizeAsInt);
            foreach (GridCell cell in primaryDeviceMotionConfiguration.ExcludeRegions.Cells)
            {
                // Stored cell coordinates start at 1 and the grid's at 0, so stored cell (1, 1)
                // fills region (0, 0).
                excludeFilledArea.SetRegion(cell.X - 1, cell.Y - 1, true);
            }
            UserDefinedExcludeRegions = excludeFilledArea;

            UserDefinedUseRegions = primaryDeviceMotionConfiguration.UseExcludeRegions;
            // Runs inside the LoadSettings guard, so selecting the size here does not regrid the
            // area.
            LoadSettings_InitializeRegionSizeComboBox();
            exclRegionCBox.Checked = UserDefinedUseRegions;
        }

        /// <summary>
        /// Returns one flag per setting where item differs from the primary; exclude regions are
        /// not compared, and the primary compared with itself yields None.
        /// </summary>
        private static DifferingSettings CheckCameraDifferences(VideoOS.Management.VmoClient.MotionDetection item, VideoOS.Management.VmoClient.MotionDetection primaryConfiguration)
        {
            DifferingSettings itemDifferences = DifferingSettings.None;
            if (item.Enabled != primaryConfiguration.Enabled)
            {
                itemDifferences |= DifferingSettings.Enabled;
            }
            if (item.ManualSensitivity != primaryConfiguration.ManualSensitivity)
            {
                itemDifferences |= DifferingSettings.MotionPixThreshold;
            }
            if (item.Threshold != primaryConfiguration.Threshold)
            {
                itemDifferences |= DifferingSettings.MotionPixCountThreshold;
            }
            if (item.ProcessTime != primaryConfiguration.ProcessTime)
            {
                itemDifferences |= DifferingSettings.TimeTresholdMsDiffer;
            }
            if (item.KeyframesOnly != primaryConfiguration.KeyframesOnly)
            {
                itemDifferences |= DifferingSettings.KeyFramesOnly;
            }
            if (item.ManualSensitivityEnabled != primaryConfiguration.ManualSensitivityEnabled)
            {
                itemDifferences |= DifferingSettings.ManualSensitivity;
            }
            if (item.GenerateMotionMetadata != primaryConfiguration.GenerateMotionMetadata)
            {
                itemDifferences |= DifferingSettings.GenerateSearchData;
            }
            if (item.DetectionMethod != primaryConfiguration.DetectionMethod)
            {
                itemDifferences |= DifferingSettings.OptimizedDetection;
            }
            if (item.HardwareAccelerationMode != primaryConfiguration.HardwareAccelerationMode)
            {
                itemDifferences |= DifferingSettings.HardwareAcceleration;
            }
            return itemDifferences;
        }

        private void SetIndeterminateSettings(DifferingSettings differences)
        {
            // Shows each differing setting as undecided: check boxes go to the indeterminate
            // state, sliders show the default with a placeholder label, combo boxes get an empty
            // first entry that is selected, and both hardware acceleration buttons are cleared. It
            // runs under the loading guard, so no changed flag is set.
            if (differences.HasFlag(DifferingSettings.Enabled))
            {
                pluginEnabledCBox.ThreeState = true;
                pluginEnabledCBox.CheckState = CheckState.Indeterminate;
            }

            if (differences.HasFlag(DifferingSettings.MotionPixThreshold))
            {
                // The slider needs some value; the default is shown while the label marks it as
                // undecided, and the preview detector keeps the primary's value.
                noiseSBar.Value = defMotionPixThreshold;
                lblSensibilityValue.Text = Resources.IndeterminateStateChar;
            }

            if (differences.HasFlag(DifferingSettings.MotionPixCountThreshold))
            {
                motionSBar.Value = defMotionPixCountThreshold;
                lblMotionValue.Text = Resources.IndeterminateStateChar;
            }

            if (differences.HasFlag(DifferingSettings.TimeTresholdMsDiffer))
            {
                // The empty entry at index 0 shifts the other items by one;
                // processImgMsCBox_SelectedIndexChanged treats selecting it as no change.
                processImgMsCBox.Items.Insert(0, string.Empty);
                processImgMsCBox.Text = string.Empty;
            }

            if (differences.HasFlag(DifferingSettings.KeyFramesOnly))
            {
                keyFamesOnlyCBox.ThreeState = true;
                keyFamesOnlyCBox.CheckState = CheckState.Indeterminate;
            }

            if (differences.HasFlag(DifferingSettings.ManualSensitivity))
            {
                manualSensitivityCBox.ThreeState = true;
                manualSensitivityCBox.CheckState = CheckState.Indeterminate;
            }

            if (differences.HasFlag(DifferingSettings.GenerateSearchData))
            {
                generateSearchDataCBox.ThreeState = true;
                generateSearchDataCBox.CheckState = CheckState.Indeterminate;
            }

            if (differences.HasFlag(DifferingSettings.OptimizedDetection))
            {
                // With the empty entry present, OptimizedDetectionCBox_SelectedIndexChanged uses
                // the selected index itself as the pixel step.
                OptimizedDetectionCBox.Items.Insert(0, string.Empty);
                OptimizedDetectionCBox.Text = string.Empty;
            }

            if (differences.HasFlag(DifferingSettings.HardwareAcceleration))
            {
                HARadioButtonAutomatic.Checked = false;
                HARadioButtonOff.Checked = false;
            }
        }

        private void LoadSettings_InitializeRegionSizeComboBox()
        {
            // Maps a square grid of 8, 16, 32 or 64 to indices 0 to 3; any other size, or a grid
            // that is not square, falls back to index 1 (16 x 16) without changing the grid
            // itself.
            if (UserDefinedExcludeRegions.RegionsXAxis == UserDefinedExcludeRegions.RegionsYAxis)
            {
                if (UserDefinedExcludeRegions.RegionsXAxis == 8)
                {
                    regionSizeCBox.SelectedIndex = 0;
                    return;
                }
                if (UserDefinedExcludeRegions.RegionsXAxis == 16)
                {
                    regionSizeCBox.SelectedIndex = 1;
                    return;
                }
                if (UserDefinedExcludeRegions.RegionsXAxis == 32)
                {
                    regionSizeCBox.SelectedIndex = 2;
                    return;
                }
                if (UserDefinedExcludeRegions.RegionsXAxis == 64)
                {
                    regionSizeCBox.SelectedIndex = 3;
                    return;
                }
            }

            regionSizeCBox.SelectedIndex = 1;
        }

        private void PopulatePrivacyMaskCache(VideoOS.Management.VmoClient.PrivacyProtection vmoPrivacyMask)
        {
            // The cache stays null when there is no mask, it is disabled, or it has no cells; null
            // means no privacy overlay and nothing merged into the exclude area.
            privacyMaskMotionExcludedArea = null;
            if ((vmoPrivacyMask == null) || !vmoPrivacyMask.Enabled || (vmoPrivacyMask.Mask.Cells.Count() <= 0))
                return;

            int gridSize = (int)vmoPrivacyMask.Mask.Size;
            FillableGridArea sparxGrid = new FillableGridArea(gridSize, gridSize);

            // Only cells of masking methods not included in motion detection are excluded; their
            // coordinates are used without the one-based shift applied to exclude region cells.
            foreach (PrivacyMask.Cell cell in vmoPrivacyMask.Mask.Methods.Where(m => !m.IncludedInMotionDetection).SelectMany(m => m.Cells))
                sparxGrid.SetRegion(cell.X, cell.Y, true);

            privacyMaskMotionExcludedArea = sparxGrid;
        }

        public override bool ValidateAndSave()
        {
            // Nothing is written when the tab is not dirty; the result is true even after a save
            // error that SaveSettings handles without rethrowing.
            if (IsDirty)
            {
                SaveSettings();
            }

            return true;
        }

        /// <summary>
        /// Method to refresh UI
        /// </summary>
        public override void RefreshData()
        {
            // Reloads from the objects fetched at activation, then rebuilds the overlay for the
            // possibly changed grid.
            LoadSettings();
            UpdateGridImage();
        }

        private static int[] findPartValues(int parts, int fullLenght)
        {
            // Returns the parts + 1 pixel boundaries that split fullLenght into parts cells using
            // integer division, e.g. 3 parts of 100 give 0, 33, 66, 100, and cell i spans
            // values[i] to values[i + 1]. With 0 parts it returns a single 0 and skips the
            // division.
            int[] values = new int[parts + 1];
            if (parts == 0)
                return values;

            for (int idx = 0; idx <= parts; idx++)
            {
                values[idx] = idx * fullLenght / parts;
            }
            return values;
        }

        private void CreateGridImage()
        {
            // Rebuilds gridBmp at the picture box client size. Grid lines and user regions are
            // drawn only when detection and regions are enabled; the privacy mask is drawn in its
            // own colour on its own grid size when detection is enabled and it is shown,
            // independent of the user regions.
            if (DisableDrawingCode)
            {
                return;
            }

            int col = picStreamImage.ClientSize.Width;
            int row = picStreamImage.ClientSize.Height;
            int[] xVal = findPartValues(UserDefinedExcludeRegions.RegionsXAxis, col);
            int[] yVal = findPartValues(UserDefinedExcludeRegions.RegionsYAxis, row);

            Color color = Color.FromArgb(115, Color.MediumBlue);
            gridBmp = new Bitmap(col, row);
            Graphics g = Graphics.FromImage(gridBmp);

            using (Pen p = new Pen(color, 2.0f))
            {
                if (pluginEnabledCBox.Checked && UserDefinedUseRegions)
                {
                    if (showGridCBox.Checked)
                    {
                        // part id = 0 and id = parts.lenght are both left and right boreders, so these lines shoud not be drawn.
                        for (int nXIndex = 1; nXIndex < xVal.Length - 1; nXIndex++)
                        {
                            int x = xVal[nXIndex];
                            g.DrawLine(p, x, 0, x, row);
                        }

                        for (int nYIndex = 1; nYIndex < yVal.Length - 1; nYIndex++)
                        {
                            int y = yVal[nYIndex];
                            g.DrawLine(p, 0, y, col, y);
                        }
                    }
                    if (showRegionsCBox.Checked)
                    {
                        DrawGridArea(g, color, UserDefinedExcludeRegions, xVal, yVal);
                    }
                }
                if (privacyMaskMotionExcludedArea != null && pluginEnabledCBox.Checked && chkShowPrivacyMask.Checked)
                {
                    int psize = privacyMaskMotionExcludedArea.RegionsXAxis;
                    // The privacy mask grid can differ from the user grid, so its boundaries are
                    // recomputed from its own size on both axes.
                    xVal = findPartValues(psize, col);
                    yVal = findPartValues(psize, row);
                    DrawGridArea(g, Color.FromArgb(115, 192, 0, 192), privacyMaskMotionExcludedArea, xVal, yVal);
                }
            }

        }

        /// <summary>
        /// Fills each filled cell of area using the boundary arrays, which must hold RegionsXAxis +
        /// 1 and RegionsYAxis + 1 entries; a null area draws nothing.
        /// </summary>
        private static void DrawGridArea(Graphics g, Color color, FillableGridArea area, int[] xVal, int[] yVal)
        {
            if (area == null)
            {
                return;
            }

            using (Brush b = new SolidBrush(color))
            {
                for (int xi = 0; xi < area.RegionsXAxis; xi++)
                {
                    for (int yi = 0; yi < area.RegionsYAxis; yi++)
                    {
                        if (area.IsRegionFilled(xi, yi))
                        {
                            g.FillRectangle(b, xVal[xi], yVal[yi], xVal[xi + 1] - xVal[xi], yVal[yi + 1] - yVal[yi]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws the outline of the square of cells a click at the hovered cell would paint.
        /// hoverPosX and hoverPosY are cell indices, and negative values draw nothing.
        /// </summary>
        private void CreatePenImage(int hoverPosX, int hoverPosY)
        {
            if (DisableDrawingCode)
            {
                return;
            }

            int col = picStreamImage.ClientSize.Width;
            int row = picStreamImage.ClientSize.Height;
            int[] xVal = findPartValues(UserDefinedExcludeRegions.RegionsXAxis, col);
            int[] yVal = findPartValues(UserDefinedExcludeRegions.RegionsYAxis, row);

            Color penColor = Color.FromArgb(115, Color.WhiteSmoke);
            penBmp = new Bitmap(col, row);
            Graphics g = Graphics.FromImage(penBmp);

            using (Pen p = new Pen(penColor, 2.0f))
            {
                if (pluginEnabledCBox.Checked && UserDefinedUseRegions && hoverPosX >= 0 & hoverPosY >= 0)
                {
                    // The square starts radius - 1 cells before the hovered cell and spans 2 *
                    // radius - 1 cells, e.g. radius 2 at cell 5 covers cells 4 to 6, outlined from
                    // boundary 4 to boundary 7; GetItemSafe clamps boundaries at the image edges.
                    int fromX = hoverPosX - (trbPenRadius.Value - 1);
                    int fromY = hoverPosY - (trbPenRadius.Value - 1);
                    int width = trbPenRadius.Value * 2 - 1;

                    g.DrawLine(p, GetItemSafe(xVal, fromX), GetItemSafe(yVal, fromY), GetItemSafe(xVal, fromX), GetItemSafe(yVal, fromY + width));
                    g.DrawLine(p, GetItemSafe(xVal, fromX), GetItemSafe(yVal, fromY + width), GetItemSafe(xVal, fromX + width), GetItemSafe(yVal, fromY + width));
                    g.DrawLine(p, GetItemSafe(xVal, fromX), GetItemSafe(yVal, fromY), GetItemSafe(xVal, fromX + width), GetItemSafe(yVal, fromY));
                    g.DrawLine(p, GetItemSafe(xVal, fromX + width), GetItemSafe(yVal, fromY), GetItemSafe(xVal, fromX + width), GetItemSafe(yVal, fromY + width));
                }
            }
        }

        /// <summary>
        /// Clamps the index into the array, e.g. with 17 entries, -1 reads entry 0 and 20 reads
        /// entry 16, so the pen outline stops at the image border.
        /// </summary>
        private static int GetItemSafe(int[] array, int index)
        {
            return array[Math.Max(Math.Min(index, array.Length - 1), 0)];
        }

        private void SetStartupImage()
        {
            // Grid first, then a bar with no motion so that only the threshold marker is drawn.
            UpdateGridImage();
            HandleMotionBar(false, 0);
        }

        private void UpdateGridImage()
        {
            CreateGridImage();
            UpdateVisualImage();
        }

        private void UpdateVisualImage()
        {
            // we can render grid even when we don't have any current image yet
            if (!activated || sizedBmp == null)
                return;
            // The frame is rescaled when it was scaled for a different preview area, as after the
            // panel was resized.
            Size tempImageSize = CalculateTempImageSize(sizedBmp);
            // when sizedBmp has not been rendered with correct size, re-calculate temp size
            if (sizedBmp.Size != tempImageSize)
            {
                sizedBmp = CreateTempSizedBitmap(sizedBmp);
            }

            // Overlays are drawn on a copy so sizedBmp stays a plain frame for the next
            // composition.
            Bitmap tempSizedBmp = new Bitmap(sizedBmp);
            Graphics g = Graphics.FromImage(tempSizedBmp);
            if (gridBmp != null)
            {
                g.DrawImage(gridBmp, 0, 0);
            }
            if (penBmp != null)
            {
                g.DrawImage(penBmp, 0, 0);
            }
            g.Dispose();

            // The new image is swapped in before the old one is disposed, so the picture box never
            // holds a disposed bitmap.
            Image previousImage = picStreamImage.Image;
            picStreamImage.Image = tempSizedBmp;
            if (previousImage != null)
            {
                previousImage.Dispose();
            }
            // Re-centre the picture box within the preview area for its current size.
            picStreamImage.Location = CalculatePreviewLocation(picStreamImage);
            picStreamImage.Refresh();

            // Keeps the privacy mask check box 10 px below the preview group box.
            chkShowPrivacyMask.Location = new Point(previewGBox.Location.X, previewGBox.Location.Y + previewGBox.Height + 10);
        }


        private void HandleMotionImage(Bitmap sizedBitmap)
        {
            // Takes over the new frame and disposes the previous one unless the same bitmap is
            // passed again, then recomposes the preview.
            Bitmap previousBmp = sizedBmp;
            sizedBmp = sizedBitmap;
            if (previousBmp != null && previousBmp != sizedBitmap)
            {
                previousBmp.Dispose();
            }
            UpdateVisualImage();
        }

        private void HandleMotionBar(bool motionDetected, int relativeMotion)
        {
            // Paints the motion bar straight onto the panel: the motion level as a gradient from
            // the left, the rest in the control colour, and the threshold as a black line. With
            // detection disabled the level is drawn as zero.
            if (!pluginEnabledCBox.Checked)
            {
                relativeMotion = 0;
            }

            Graphics g = motionPanel.CreateGraphics();

            int totalWidth = motionPanel.Width;
            int height = motionPanel.Height;
            // Level and threshold are both scaled by the motion slider's Maximum, e.g. a 200 px
            // panel and relative motion 5100 against 10199 give a 100 px bar.
            int markerX = Convert.ToInt32(motionPanel.Width * ((double)relativeMotion / (double)motionSBar.Maximum));

            if (markerX > 0)
            {
                Rectangle r = new Rectangle(0, 0, markerX, height);

                Color c1, c2;
                // Pink to red when motion was detected, green otherwise.
                if (motionDetected)
                {
                    c1 = Color.LightPink;
                    c2 = Color.IndianRed;
                }
                else
                {
                    c1 = Color.LightGreen;
                    c2 = Color.LightSeaGreen;
                }

                using (LinearGradientBrush br = new LinearGradientBrush(r,
                    c1,
                    c2,
                    LinearGradientMode.Vertical))
                {
                    g.FillRectangle(br, 0, 0, markerX, height);
                }
            }
            if (markerX < totalWidth)
            {
                using (SolidBrush sb = new SolidBrush(SystemColors.Control))
                {
                    g.FillRectangle(sb, markerX, 0, totalWidth - markerX, height);
                }
            }

            // The threshold line uses the same scale, shifted 1 px left so a full-scale marker
            // stays inside the panel.
            int penX = Convert.ToInt32(motionPanel.Width * ((double)this.motionSBar.Value / (double)this.motionSBar.Maximum)) - 1;
            using (Pen p = new Pen(Color.Black, 3))
            {
                g.DrawLine(p, penX, 0, penX, height);
            }
            g.Dispose();

            // Remember what was drawn so repaints redraw the same state.
            this.saveMotionDetected = motionDetected;
            this.saveRelativeMotion = relativeMotion;
        }

        private void HandleMotionBar()
        {
            HandleMotionBar(this.saveMotionDetected, this.saveRelativeMotion);
        }

        /// <summary>
        /// Result of one frame handed from the stream handler to the UI thread: the preview-sized
        /// frame, whether motion was detected, and the motion level for the bar.
        /// </summary>
        private class MotionData
        {
            public Bitmap SizedBmp;
            public bool MotionDetected;
            public int RelativeMotion;

            public MotionData(Bitmap sizedBmp, bool motionDetected, int relativeMotion)
            {
                SizedBmp = sizedBmp;
                MotionDetected = motionDetected;
                RelativeMotion = relativeMotion;
            }
        }

        private void MotionDataReceivedUIThread(object o)
        {
            // Frames sent before Deactivate can still arrive here; they are dropped and their
            // bitmap is not taken over.
            if (!activated)
            {
                return;
            }

            MotionData md = o as MotionData;
            if (md != null)
            {
                HandleMotionImage(md.SizedBmp);
                HandleMotionBar(md.MotionDetected, md.RelativeMotion);
            }
        }

        private void setSelection(bool selection, int x, int y)
        {
            // Converts a pixel position in the picture box to a grid cell and paints (selection
            // true) or clears around it with the pen radius. E.g. a 320 px wide image with 16
            // columns has 20 px cells, so x = 45 falls in column 2. Positions outside the grid, as
            // during a drag past the edge, are ignored.
            int col = picStreamImage.ClientSize.Width;
            int row = picStreamImage.ClientSize.Height;
            int colIdx = Convert.ToInt32(Math.Floor((double)x / ((double)col / (double)UserDefinedExcludeRegions.RegionsXAxis)));
            int rowIdx = Convert.ToInt32(Math.Floor((double)y / ((double)row / (double)UserDefinedExcludeRegions.RegionsYAxis)));
            if (colIdx >= 0 && colIdx < UserDefinedExcludeRegions.RegionsXAxis &&
                rowIdx < UserDefinedExcludeRegions.RegionsYAxis && rowIdx >= 0)
            {
                // Only when SetRegion returns true are the preview detector, overlay and dirty
                // flag updated.
                if (UserDefinedExcludeRegions.SetRegion(colIdx, rowIdx, trbPenRadius.Value, selection))
                {
                    UpdatePreviewWithNewExcludeRegions();
                    UpdateGridImage();
                    SetDirty();
                }
            }
        }

        private void picStreamImage_MouseDown(object sender, MouseEventArgs e)
        {
            if (DisableDrawingCode)
            {
                return;
            }

            // Editing is possible only with detection and user regions enabled; the left button
            // paints and the right button clears.
            if (UserDefinedUseRegions && pluginEnabledCBox.Checked)
            {
                leftSelect = e.Button == MouseButtons.Left;
                rightSelect = e.Button == MouseButtons.Right;

                if (leftSelect || rightSelect)
                {
                    setSelection(leftSelect, e.X, e.Y);
                }
            }
        }

        private bool DisableDrawingCode
        {
            // True in group mode or before any exclude grid is loaded; the drawing and mouse code
            // that indexes the grid checks it first.
            get { return groupMotionOnly || (UserDefinedExcludeRegions == null); }
        }

        /// <summary>
        /// Last hovered cell; -1 means none, so the next move always redraws the pen outline.
        /// </summary>
        private int xIdxSave = -1;
        private int yIdxSave = -1;

        private void picStreamImage_MouseMove(object sender, MouseEventArgs e)
        {
            if (DisableDrawingCode)
            {
                return;
            }

            // Continue the drag with the button recorded on mouse down.
            if (leftSelect || rightSelect)
            {
                setSelection(leftSelect, e.X, e.Y);
            }

            var colIdx = Convert.ToInt32(Math.Floor(e.X / ((double)picStreamImage.ClientSize.Width / (double)UserDefinedExcludeRegions.RegionsXAxis)));
            var rowIdx = Convert.ToInt32(Math.Floor(e.Y / ((double)picStreamImage.ClientSize.Height / (double)UserDefinedExcludeRegions.RegionsYAxis)));
            // The pen outline is rebuilt only when the hovered cell changes, not on every pixel of
            // movement.
            if (colIdx != xIdxSave || rowIdx != yIdxSave)
            {
                CreatePenImage(colIdx, rowIdx);
                UpdateVisualImage();

                xIdxSave = colIdx;
                yIdxSave = rowIdx;
            }
        }

        private void picStreamImage_MouseUp(object sender, MouseEventArgs e)
        {
            leftSelect = false;
            rightSelect = false;
        }

        private void picStreamImage_MouseLeave(object sender, EventArgs e)
        {
            // Forget the hovered cell and remove the pen outline from the preview.
            xIdxSave = -1;
            yIdxSave = -1;
            penBmp = null;
            UpdateVisualImage();
        }

        private void noiseSBar_ValueChanged(object sender, EventArgs e)
        {
            if (loadingSettings)
            {
                return;
            }

            // Edits go straight to the preview detector so the live preview reflects them before
            // saving.
            motionDetectionPreviewSettings.MotionPixThreshold = noiseSBar.Value;
            lblSensibilityValue.Text = (noiseSBar.Value / 3).ToString(CultureInfo.CurrentCulture);
            motionPixThresholdChanged = true;
            SetDirty();
        }

        private void motionSBar_ValueChanged(object sender, EventArgs e)
        {
            if (loadingSettings)
            {
                return;
            }

            motionDetectionPreviewSettings.MotionPixCountThreshold = motionSBar.Value;
            lblMotionValue.Text = motionSBar.Value.ToString(CultureInfo.CurrentCulture);
            motionPixCountThresholdChanged = true;
            // Redraw the bar so the threshold line follows the slider.
            HandleMotionBar();
            SetDirty();
        }

        private void motionPanel_Paint(object sender, PaintEventArgs e)
        {
            // The bar is drawn outside Paint, so a repaint restores it from the saved level.
            HandleMotionBar();
        }

        private void keyFamesOnlyCBox_CheckStateChanged(object sender, EventArgs e)
        {
            if (loadingSettings)
            {
                return;
            }

            motionDetectionPreviewSettings.KeyframesOnly = keyFamesOnlyCBox.Checked;
            // In three-state mode, returning to indeterminate marks the setting unchanged so each
            // camera keeps its own value on save; in two-state mode any change counts.
            if (keyFamesOnlyCBox.ThreeState)
            {
                keyFamesOnlyChanged = keyFamesOnlyCBox.CheckState != CheckState.Indeterminate;
            }
            else
            {
                keyFamesOnlyChanged = true;
            }
            SetDirty();
        }

        private void manualSensitivityCBox_CheckStateChanged(object sender, EventArgs e)
        {
            if (loadingSettings)
            {
                return;
            }

            motionDetectionPreviewSettings.ManualSensitivity = manualSensitivityCBox.Checked;
            if (manualSensitivityCBox.ThreeState)
            {
                // Same three-state rule as keyframes only.
                manualSensitivityChanged = manualSensitivityCBox.CheckState != CheckState.Indeterminate;
            }
            else
            {
                manualSensitivityChanged = true;
            }

            // Refresh enabled/disabled status for noiseSBar
            noiseSBar.Enabled = manualSensitivityCBox.Checked;
            lblSensibilityValue.Enabled = manualSensitivityCBox.Checked;

            SetDirty();
        }

        private void generateSearchDataCBox_CheckStateChanged(object sender, EventArgs e)
        {
            if (loadingSettings)
            {
                return;
            }

            motionDetectionPreviewSettings.GenerateSearchData = generateSearchDataCBox.Checked;
            if (generateSearchDataCBox.ThreeState)
            {
                // Same three-state rule as keyframes only.
                generateSearchDataChanged = generateSearchDataCBox.CheckState != CheckState.Indeterminate;
            }
            else
            {
                generateSearchDataChanged = true;
            }
            SetDirty();
        }

        private void processImgMsCBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (loadingSettings)
            {
                return;
            }

            // The empty entry exists only when cameras differ; selecting it restores the primary's
            // process time in the preview and withdraws the change.
            if (string.IsNullOrEmpty(processImgMsCBox.Text))
            {
                motionDetectionPreviewSettings.TimeThresholdMs = ProcessTime.ConvertProcessTimeToInt32(_vmoMotionDetectionPrimaryDevice.ProcessTime);
                timeThresholdChanged = false;
            }
            else
            {
                // Each item is the integer value of a process-time option, so its text parses back
                // to the number stored in the detector.
                motionDetectionPreviewSettings.TimeThresholdMs = Convert.ToInt32(processImgMsCBox.Text,CultureInfo.CurrentCulture);
                timeThresholdChanged = true;
            }

            SetDirty();
        }

        private void OptimizedDetectionCBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (loadingSettings)
            {
                return;
            }

            // Selecting the empty entry restores the primary's detection method in the preview and
            // withdraws the change.
            if (string.IsNullOrEmpty(OptimizedDetectionCBox.Text))
            {
                motionDetectionPreviewSettings.PixelStep = DetectionMethod.ConvertDetectionMethodToIn32(_vmoMotionDetectionPrimaryDevice.DetectionMethod);
                pixelStepChanged = false;
            }
            else
            {
                // Without the empty entry at index 0 the pixel step is the selected index plus one.
                motionDetectionPreviewSettings.PixelStep = (OptimizedDetectionCBox.Items.IndexOf(string.Empty) == -1) ? OptimizedDetectionCBox.SelectedIndex + 1 : OptimizedDetectionCBox.SelectedIndex;
                pixelStepChanged = true;
            }

            SetDirty();
        }

        private void SetControlStateFromPluginEnabled()
        {
            // Enables the setting controls from the Enabled check box and licences: the
            // sensitivity slider also needs manual sensitivity, hardware acceleration needs its
            // own licence, and the privacy mask check box is hidden without the privacy licence
            // and disabled without a cached mask or in group mode.
            bool enabled = pluginEnabledCBox.Checked;
            bool hardwareAccelerationLicensed = base.App.FeatureManager.IsFeatureLicensed("HardwareAcceleratedVMD");

            manualSensitivityCBox.Enabled = enabled;
            noiseSBar.Enabled = enabled && manualSensitivityCBox.Checked;
            lblSensibilityValue.Enabled = enabled && manualSensitivityCBox.Checked;
            motionSBar.Enabled = enabled;
            lblMotion.Enabled = enabled;
            lblMotionValue.Enabled = enabled;
            lblProcessImage.Enabled = enabled;
            HardwareAccelerationGroup.Enabled = enabled && hardwareAccelerationLicensed;
            processImgMsCBox.Enabled = enabled;
            keyFamesOnlyCBox.Enabled = enabled;
            manualSensitivityCBox.Enabled = enabled;
            generateSearchDataCBox.Enabled = enabled;
            lblOptimizedDetection.Enabled = enabled;
            OptimizedDetectionCBox.Enabled = enabled;
            exclRegionCBox.Enabled = enabled;

            // Warning: If you fix this so that this depnds on DeviceGroups instead of the current Devices, the logic in save on the control's change event must also be fixed 
            if (!VideoOS.Administration.Client.StaticApp.App.FeatureManager.IsFeatureLicensed("ExtendedPrivacyMasking"))
            {
                chkShowPrivacyMask.Visible = false;
                lblPrivacyMaskInfo.Visible = false;
            }
            else
            {
                if ((privacyMaskMotionExcludedArea == null) || groupMotionOnly)
                {
                    chkShowPrivacyMask.Enabled = false;
                    chkShowPrivacyMask.Checked = true;    // InitializeComponent() or LoadSettings() will reinitialize this to correct state later
                    lblPrivacyMaskInfo.Visible = false;
                }
                else
                {
                    chkShowPrivacyMask.Enabled = enabled;
                    lblPrivacyMaskInfo.Visible = true;
                    lblPrivacyMaskInfo.Enabled = enabled;
                }
            }

            // Region controls depend on both the Enabled and the exclude-region check boxes.
            SetRegionCtlsState();

            // The preview overlay follows the Enabled check box, while the detector's own Enabled
            // is forced true regardless.
            motionDetectionPreviewSettings.ProduceOverlay = enabled;
            motionDetectionPreviewSettings.Enabled = true;     // This is getting reset some time between Init and Draw, so we initialize it here.
        }

        private void SetRegionCtlsState()
        {
            // Editing regions needs both detection and exclude regions enabled; the hand cursor
            // shows that clicks paint cells.
            bool enabled = pluginEnabledCBox.Checked && exclRegionCBox.Checked;
            ExclRegionsGroupBox.Enabled = enabled;

            selectLabel.Enabled = enabled;

            picStreamImage.Cursor = enabled ? Cursors.Hand : Cursors.Arrow;
        }

        private void exclRegionCBox_CheckedChanged(object sender, EventArgs e)
        {
            if (loadingSettings)
            {
                return;
            }

            // Toggling exclude regions changes both the detector's exclude area and whether
            // regions are drawn.
            UserDefinedUseRegions = exclRegionCBox.Checked;
            UpdatePreviewWithNewExcludeRegions();
            SetRegionCtlsState();
            UpdateGridImage();
            SetDirty();
        }

        private void showGridCBox_CheckedChanged(object sender, EventArgs e)
        {
            if (loadingSettings)
            {
                return;
            }

            // Display toggles are stored in the shared UI settings and do not mark the tab dirty,
            // since nothing is saved to the cameras.
            MotionDetectionUISettings.Instance.ShowGrid = showGridCBox.Checked;
            UpdateGridImage();
        }

        private void chkShowPrivacyMask_CheckedChanged(object sender, EventArgs e)
        {
            if (loadingSettings)
            {
                return;
            }

            MotionDetectionUISettings.Instance.ShowPrivacyMask = chkShowPrivacyMask.Checked;
            UpdateGridImage();
        }

        private void showRegionsCBox_CheckedChanged(object sender, EventArgs e)
        {
            if (loadingSettings)
            {
                return;
            }

            MotionDetectionUISettings.Instance.ShowRegions = showRegionsCBox.Checked;
            UpdateGridImage();
        }

        /// <summary>
        /// Debug-only check; with the Conditional attribute, calls to it are removed from builds
        /// without DEBUG.
        /// </summary>
        [Conditional("DEBUG")]
        private void VerifyNotGroupMode()
        {
            Debug.Assert(!DisableDrawingCode, "If this changes we need to also disable regions in the UI in group mode");
        }

        private void regionSizeCBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (loadingSettings)
            {
                return;
            }

            // Regrids the user exclude area to the chosen size. Going to a finer size that is a
            // whole multiple of the current one uses IncreaseNumberOfRegions with the ratio, e.g.
            // 16 to 64 uses 4; every other change, including any move to a coarser grid and every
            // change to 8 x 8, goes through InitializeGridArea. Choosing the current size leaves
            // the grid alone, though the preview is still refreshed and the tab marked dirty.
            switch (regionSizeCBox.SelectedIndex)
            {
                case 0:
                    if (UserDefinedExcludeRegions.RegionsXAxis != 8 ||
                        UserDefinedExcludeRegions.RegionsYAxis != 8)
                    {
                        UserDefinedExcludeRegions.InitializeGridArea(8, 8);
                    }
                    break;
                case 1:
                    if (UserDefinedExcludeRegions.RegionsXAxis != 16 ||
                        UserDefinedExcludeRegions.RegionsYAxis != 16)
                    {
                        if (UserDefinedExcludeRegions.RegionsXAxis == 8)
                        {
                            UserDefinedExcludeRegions.IncreaseNumberOfRegions(2);
                        }
                        else
                        {
                            UserDefinedExcludeRegions.InitializeGridArea(16, 16);
                        }
                    }
                    break;
                case 2:
                    if (UserDefinedExcludeRegions.RegionsXAxis != 32 ||
                        UserDefinedExcludeRegions.RegionsYAxis != 32)
                    {
                        if (UserDefinedExcludeRegions.RegionsXAxis == 8)
                        {
                            UserDefinedExcludeRegions.IncreaseNumberOfRegions(4);
                        }
                        else if (UserDefinedExcludeRegions.RegionsXAxis == 16)
                        {
                            UserDefinedExcludeRegions.IncreaseNumberOfRegions(2);
                        }
                        else
                        {
                            UserDefinedExcludeRegions.InitializeGridArea(32, 32);
                        }
                    }
                    break;
                case 3:
                    if (UserDefinedExcludeRegions.RegionsXAxis != 64 ||
                        UserDefinedExcludeRegions.RegionsYAxis != 64)
                    {
                        if (UserDefinedExcludeRegions.RegionsXAxis == 8)
                        {
                            UserDefinedExcludeRegions.IncreaseNumberOfRegions(8);
                        }
                        else if (UserDefinedExcludeRegions.RegionsXAxis == 16)
                        {
                            UserDefinedExcludeRegions.IncreaseNumberOfRegions(4);
                        }
                        else if (UserDefinedExcludeRegions.RegionsXAxis == 32)
                        {
                            UserDefinedExcludeRegions.IncreaseNumberOfRegions(2);
                        }
                        else
                        {
                            UserDefinedExcludeRegions.InitializeGridArea(64, 64);
                        }
                    }
                    break;
            }

            UpdatePreviewWithNewExcludeRegions();
            UpdateGridImage();
            SetDirty();
        }

        private void clearRegions_Click(object sender, EventArgs e)
        {
            // Clears the user regions only; privacy mask exclusions stay in the preview's exclude
            // area.
            UserDefinedExcludeRegions.ClearGridArea();
            UpdatePreviewWithNewExcludeRegions();
            UpdateGridImage();
            SetDirty();
        }

        private void pluginEnabledCBox_CheckedStateChanged(object sender, EventArgs e)
        {
            if (loadingSettings)
            {
                return;
            }

            // Same three-state rule as the other check boxes: returning to indeterminate withdraws
            // the change.
            if (pluginEnabledCBox.ThreeState)
            {
                enabledChanged = pluginEnabledCBox.CheckState != CheckState.Indeterminate;
            }
            else
            {
                enabledChanged = true;
            }

            motionDetectionPreviewSettings.ProduceOverlay = pluginEnabledCBox.Checked;
            // Re-evaluate which controls are usable, then redraw, since grid and regions are drawn
            // only when detection is enabled.
            SetControlStateFromPluginEnabled();
            UpdateGridImage();
            SetDirty();
        }

        private void hARadioButtonAutomatic_CheckedStateChanged(object sender, EventArgs e)
        {
            // Only changes raised by the Automatic button itself are handled here.
            if (sender != HARadioButtonAutomatic)
            {
                return;
            }
            if (loadingSettings)
            {
                return;
            }

            // The unchecked state of Automatic maps to Off. A click on Off while neither button
            // was checked reaches only the Off handler, which sets Off itself.
            motionDetectionPreviewSettings.HardwareAcceleration = (HARadioButtonAutomatic.Checked
                ? HardwareAccelerationMode.HardwareAccelerationModeType.Automatic
                : HardwareAccelerationMode.HardwareAccelerationModeType.Off);

            hardwareAccelerationChanged = true;
            SetDirty();
        }

        private void HARadioButtonOff_OnCheckedChanged(object sender, EventArgs e)
        {
            if (sender != HARadioButtonOff)
            {
                return;
            }
            if (loadingSettings)
            {
                return;
            }

            // Only checking Off sets the mode; when Off is unchecked because Automatic was
            // checked, the Automatic handler sets the mode.
            if (HARadioButtonOff.Checked)
            {
                motionDetectionPreviewSettings.HardwareAcceleration = HardwareAccelerationMode.HardwareAccelerationModeType.Off;
            }

            SetDirty();
            hardwareAccelerationChanged = true;
        }


        private int GetMaxPreviewImageWidth()
        {
            // Widest image that fits: saved area width minus the left and right margins, e.g. 400
            // - 32 = 368.
            return savedPreviewClientArea.Width - PreviewHorizontalMargin * 2;
        }

        private int GetMaxPreviewImageHeight()
        {
            return savedPreviewClientArea.Height - PreviewVerticalMargin * 2;
        }

        private Point CalculatePreviewLocation(PictureBox image)
        {
            // Centres the picture box within the margins, e.g. a 368 px fit width and a 320 px
            // image give x = 16 + 24 = 40; an image larger than the fit area is placed left of or
            // above the margin.
            int x = PreviewHorizontalMargin + (GetMaxPreviewImageWidth() - image.Width) / 2;
            int y = PreviewVerticalMargin + (GetMaxPreviewImageHeight() - image.Height) / 2;

            return new Point(x, y);
        }

        private void picStreamImage_ClientSizeChanged(object sender, EventArgs e)
        {
            // A resized picture box changes the pixel boundaries of the cells, so the overlay is
            // rebuilt.
            UpdateGridImage();
        }

        private void previewAreaPanel_ClientSizeChanged(object sender, EventArgs e)
        {
            // The reserved 7 px at the bottom is left out of the fit area; the overlay is rebuilt
            // only once a frame exists, and UpdateVisualImage then rescales that frame.
            savedPreviewClientArea = new Size(previewAreaPanel.ClientSize.Width, previewAreaPanel.ClientSize.Height - PrevieVerticalMargingBottom);

            if (sizedBmp != null)
            {
                UpdateGridImage();
            }
        }

        private Bitmap CreateTempSizedBitmap(Bitmap bmp)
        {
            // Scales the whole bitmap to fit the preview area, keeping its aspect ratio; the
            // caller owns the new bitmap.
            Size bmpSize = CalculateTempImageSize(bmp);

            return new Bitmap(bmp, bmpSize);
        }

        private Size CalculateTempImageSize(Bitmap bmp)
        {
            // Fits the bitmap into the saved area, keeping the aspect ratio with integer
            // arithmetic. E.g. area 400 x 293 and a 640 x 480 frame: 480 * 400 / 640 = 300 exceeds
            // 293, so the height limits and the width becomes 640 * 293 / 480 = 390, giving 390 x
            // 293.
            Size clientArea = savedPreviewClientArea;
            var width = clientArea.Width;
            var height = clientArea.Height;

            // calculate new dimensions to fit the new window.
            if (bmp.Height * width / bmp.Width > height)
            {
                width = bmp.Width * height / bmp.Height;
                // resize image preserving aspect ratio
            }
            else
            {
                height = bmp.Height * width / bmp.Width;
            }

            return new Size(width, height);
        }

        private void noiseSBar_Enter(object sender, EventArgs e)
        {
            // The value label of the focused slider is shown bold.
            changeFont(lblSensibilityValue, true);
        }

        private void noiseSBar_Leave(object sender, EventArgs e)
        {
            changeFont(lblSensibilityValue, false);
        }

        private void motionSBar_Enter(object sender, EventArgs e)
        {
            changeFont(lblMotionValue, true);
        }

        private void motionSBar_Leave(object sender, EventArgs e)
        {
            changeFont(lblMotionValue, false);
        }

        private static void changeFont(Control ctl, bool bold)
        {
            // Builds a new font with the same family and point size, only adding or removing bold.
            Font oldfnt = ctl.Font;
            FontStyle fnts;
            if (bold)
                fnts = oldfnt.Style | FontStyle.Bold;
            else
                fnts = oldfnt.Style & ~FontStyle.Bold;

            Font newfnt = new Font(oldfnt.FontFamily.Name, oldfnt.SizeInPoints, fnts);
            ctl.Font = newfnt;
        }

        #region data receiving

        private void LiveStream_DataReceived(object sender, LiveStreamEventArgs e)
        {
            // Receives stream events for every registration and keeps only media events for the
            // first selected device while active. Each frame's result goes synchronously through
            // the context captured in Init, so this thread waits until the UI has drawn it.
            // Exceptions are written to trace and not passed back to the stream.
            try
            {
                LiveStreamMediaEventArgs le = e as LiveStreamMediaEventArgs;
                if (activated && le != null && e.DeviceID == Devices[0].ID)
                {
                    MotionData md = null;
                    // No-video events carry an image to show instead of a frame to analyse.
                    if (!le.NoVideo)
                    {
                        md = LiveStream_DataReceived_HandleData(le);
                    }
                    else
                    {
                        md = LiveStream_DataReceived_HandleNoData(le);
                    }

                    if (md != null)
                    {
                        syncContext.Send(MotionDataReceivedUIThread, md);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("MotionDetection, LiveStream_DataReceived: " + ex);
            }
        }

        MotionData LiveStream_DataReceived_HandleData(LiveStreamMediaEventArgs eventArgs)
        {
            // Feeds the detector every frame of the current GOP up to the received one and returns
            // the last result produced, scaled to the preview, or null when there is none.
            MotionData retMotionData = null;
            var currentTime = DateTime.Now;
            // When the detector reports a changed configuration it is reset, at most once per 2000
            // ms; clearing the GOP makes the next step replay the current GOP from its first
            // frame.
            if (motionDetectionPreviewSettings.ConfigChanged && _nextConfigUpdateAllowed < currentTime)
            {
                motionDetectionPreviewSettings.Reset();
                _currentGop = null;

                // Later changes wait until this time has passed; until then frames are processed
                // with the existing detector state.
                _nextConfigUpdateAllowed = currentTime + _MinTimeBtwConfigUpdates;
            }

            // Going to a new GOP? Start from the beginning
            if (_currentGop != eventArgs.GenericFrame.ParentGop)
            {
                // A new GOP restarts at frame 0 so the detector sees the GOP's frames in order
                // from its start.
                _currentGop = eventArgs.GenericFrame.ParentGop;
                _frameIdx = 0;
            }

            // Run the new frame through.
            // Sometimes a single GOP contains more than 1 new frame, so run through all new frames even at the cost of handling
            // multiple motion events so that we don't skip motion detections
            int frameIndex = eventArgs.GenericFrame.FrameIndex;
            MotionEventArgs motionResult = null;

            // E.g. with _frameIdx 3 and FrameIndex 5, frames 3, 4 and 5 are processed and
            // _frameIdx ends at 6; a frame index below _frameIdx processes nothing.
            while (_frameIdx <= frameIndex)
            {
                motionDetectionPreviewSettings.ProcessFrame(_currentGop.GetGenericFrame(_frameIdx));

                // Finds and clears any result
                MotionEventArgs nextMotionResult = motionDetectionPreviewSettings.FindLastResultAndClear();
                if (nextMotionResult != null)
                {
                    if (motionResult != null)
                    {
                        // Dispose of any left over result from the previous frame run
                        motionResult.MotionImage.Dispose();
                    }

                    motionResult = nextMotionResult;
                }

                _frameIdx++;
            }

            if (motionResult != null)
            {
                // The detector's image wrapper is disposed once a scaled copy has been made for
                // the UI.
                using (IBitmapWrapper bitmap = motionResult.MotionImage)
                {
                    retMotionData = new MotionData(CreateTempSizedBitmap(bitmap.InternalBitmap),
                                                    motionResult.MotionDetected,
                                                    motionResult.RelativeMotion);
                }
            }

            return retMotionData;
        }

        MotionData LiveStream_DataReceived_HandleNoData(LiveStreamMediaEventArgs eventArgs)
        {
            // No motion and a zero level, so the bar shows only the threshold.
            return new MotionData(CreateTempSizedBitmap(eventArgs.Image.InternalBitmap), false, 0);
        }

        #endregion

        /// <summary>
        /// Each admin tabs can have a separate html page for documentation.
        /// This unique part of the url should be returned in this property.
        /// </summary>
        public override string HelpTopic => "Camera_Motion";

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        private Label lblPrivacyMaskInfo;

        #region component's publick variables and properties
        /// <summary>
        /// Guid.Empty means no live stream registration; Activate sets it and Deactivate clears it.
        /// </summary>
        private Guid _registrationID = Guid.Empty;
        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer components and the two overlay bitmaps held at the time of
            // disposal.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                if (gridBmp != null)
                {
                    gridBmp.Dispose();
                }
                if (penBmp != null)
                {
                    penBmp.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Code from Designer generated code

        /// <summary>
        /// Designer-generated: noiseSBar runs 0 to 302 in steps of 3 and motionSBar 0 to 10199 with
        /// a LargeChange of 200, so by scroll bar rules the user can reach 300 and 10000; the pen
        /// radius starts at 1, and Off is the hardware acceleration button checked at start.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlMotionDetection));
            this.noiseSBar = new System.Windows.Forms.HScrollBar();
            this.motionSBar = new System.Windows.Forms.HScrollBar();
            this.lblMotion = new System.Windows.Forms.Label();
            this.lblProcessImage = new System.Windows.Forms.Label();
            this.processImgMsCBox = new System.Windows.Forms.ComboBox();
            this.motionPanel = new System.Windows.Forms.Panel();
            this.pluginEnabledCBox = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ExclRegionsGroupBox = new Infragistics.Win.Misc.UltraGroupBox();
            this.lblPenSizeLarge = new System.Windows.Forms.Label();
            this.lblPenSizeSmall = new System.Windows.Forms.Label();
            this.lblPenRadius = new System.Windows.Forms.Label();
            this.trbPenRadius = new System.Windows.Forms.TrackBar();
            this.clearRegions = new Infragistics.Win.Misc.UltraButton();
            this.regionSizeCBox = new System.Windows.Forms.ComboBox();
            this.showRegionsCBox = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.showGridCBox = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.exclRegionCBox = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.previewGBox = new Infragistics.Win.Misc.UltraGroupBox();
            this.previewAreaPanel = new System.Windows.Forms.Panel();
            this.picStreamImage = new System.Windows.Forms.PictureBox();
            this.lblPrivacyMaskInfo = new System.Windows.Forms.Label();
            this.selectLabel = new System.Windows.Forms.Label();
            this.chkShowPrivacyMask = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.keyFamesOnlyCBox = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.lblMotionValue = new System.Windows.Forms.Label();
            this.lblSensibilityValue = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.generateSearchDataCBox = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.manualSensitivityCBox = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.OptimizedDetectionCBox = new System.Windows.Forms.ComboBox();
            this.HARadioButtonOff = new System.Windows.Forms.RadioButton();
            this.HARadioButtonAutomatic = new System.Windows.Forms.RadioButton();
            this.HardwareAccelerationGroup = new Infragistics.Win.Misc.UltraGroupBox();
            this.lblOptimizedDetection = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pluginEnabledCBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ExclRegionsGroupBox)).BeginInit();
            this.ExclRegionsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trbPenRadius)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.showRegionsCBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.showGridCBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.exclRegionCBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.previewGBox)).BeginInit();
            this.previewGBox.SuspendLayout();
            this.previewAreaPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picStreamImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkShowPrivacyMask)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.keyFamesOnlyCBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.generateSearchDataCBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.manualSensitivityCBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HardwareAccelerationGroup)).BeginInit();
            this.HardwareAccelerationGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // noiseSBar
            // 
            resources.ApplyResources(this.noiseSBar, "noiseSBar");
            this.noiseSBar.LargeChange = 3;
            this.noiseSBar.Maximum = 302;
            this.noiseSBar.Name = "noiseSBar";
            this.noiseSBar.SmallChange = 3;
            this.noiseSBar.TabStop = true;
            this.toolTip.SetToolTip(this.noiseSBar, resources.GetString("noiseSBar.ToolTip"));
            this.noiseSBar.ValueChanged += new System.EventHandler(this.noiseSBar_ValueChanged);
            this.noiseSBar.Enter += new System.EventHandler(this.noiseSBar_Enter);
            this.noiseSBar.Leave += new System.EventHandler(this.noiseSBar_Leave);
            // 
            // motionSBar
            // 
            resources.ApplyResources(this.motionSBar, "motionSBar");
            this.motionSBar.LargeChange = 200;
            this.motionSBar.Maximum = 10199;
            this.motionSBar.Name = "motionSBar";
            this.motionSBar.SmallChange = 20;
            this.motionSBar.TabStop = true;
            this.toolTip.SetToolTip(this.motionSBar, resources.GetString("motionSBar.ToolTip"));
            this.motionSBar.ValueChanged += new System.EventHandler(this.motionSBar_ValueChanged);
            this.motionSBar.Enter += new System.EventHandler(this.motionSBar_Enter);
            this.motionSBar.Leave += new System.EventHandler(this.motionSBar_Leave);
            // 
            // lblMotion
            // 
            resources.ApplyResources(this.lblMotion, "lblMotion");
            this.lblMotion.Name = "lblMotion";
            // 
            // lblProcessImage
            // 
            resources.ApplyResources(this.lblProcessImage, "lblProcessImage");
            this.lblProcessImage.Name = "lblProcessImage";
            // 
            // processImgMsCBox
            // 
            resources.ApplyResources(this.processImgMsCBox, "processImgMsCBox");
            this.processImgMsCBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.processImgMsCBox.Name = "processImgMsCBox";
            this.toolTip.SetToolTip(this.processImgMsCBox, resources.GetString("processImgMsCBox.ToolTip"));
            this.processImgMsCBox.SelectedIndexChanged += new System.EventHandler(this.processImgMsCBox_SelectedIndexChanged);
            // 
            // motionPanel
            // 
            resources.ApplyResources(this.motionPanel, "motionPanel");
            this.motionPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.motionPanel.Name = "motionPanel";
            this.motionPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.motionPanel_Paint);
            // 
            // pluginEnabledCBox
            // 
            resources.ApplyResources(this.pluginEnabledCBox, "pluginEnabledCBox");
            this.pluginEnabledCBox.Name = "pluginEnabledCBox";
            this.toolTip.SetToolTip(this.pluginEnabledCBox, resources.GetString("pluginEnabledCBox.ToolTip"));
            this.pluginEnabledCBox.CheckStateChanged += new System.EventHandler(this.pluginEnabledCBox_CheckedStateChanged);
            // 
            // ExclRegionsGroupBox
            // 
            resources.ApplyResources(this.ExclRegionsGroupBox, "ExclRegionsGroupBox");
            this.ExclRegionsGroupBox.Controls.Add(this.lblPenSizeLarge);
            this.ExclRegionsGroupBox.Controls.Add(this.lblPenSizeSmall);
            this.ExclRegionsGroupBox.Controls.Add(this.lblPenRadius);
            this.ExclRegionsGroupBox.Controls.Add(this.trbPenRadius);
            this.ExclRegionsGroupBox.Controls.Add(this.clearRegions);
            this.ExclRegionsGroupBox.Controls.Add(this.regionSizeCBox);
            this.ExclRegionsGroupBox.Controls.Add(this.showRegionsCBox);
            this.ExclRegionsGroupBox.Controls.Add(this.showGridCBox);
            this.ExclRegionsGroupBox.Name = "ExclRegionsGroupBox";
            // 
            // lblPenSizeLarge
            // 
            resources.ApplyResources(this.lblPenSizeLarge, "lblPenSizeLarge");
            this.lblPenSizeLarge.Name = "lblPenSizeLarge";
            // 
            // lblPenSizeSmall
            // 
            resources.ApplyResources(this.lblPenSizeSmall, "lblPenSizeSmall");
            this.lblPenSizeSmall.Name = "lblPenSizeSmall";
            // 
            // lblPenRadius
            // 
            resources.ApplyResources(this.lblPenRadius, "lblPenRadius");
            this.lblPenRadius.Name = "lblPenRadius";
            // 
            // trbPenRadius
            // 
            resources.ApplyResources(this.trbPenRadius, "trbPenRadius");
            this.trbPenRadius.LargeChange = 3;
            this.trbPenRadius.Minimum = 1;
            this.trbPenRadius.Name = "trbPenRadius";
            this.trbPenRadius.Value = 1;
            // 
            // clearRegions
            // 
            resources.ApplyResources(this.clearRegions, "clearRegions");
            this.clearRegions.Name = "clearRegions";
            this.toolTip.SetToolTip(this.clearRegions, resources.GetString("clearRegions.ToolTip"));
            this.clearRegions.Click += new System.EventHandler(this.clearRegions_Click);
            // 
            // regionSizeCBox
            // 
            this.regionSizeCBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.regionSizeCBox, "regionSizeCBox");
            this.regionSizeCBox.Name = "regionSizeCBox";
            this.toolTip.SetToolTip(this.regionSizeCBox, resources.GetString("regionSizeCBox.ToolTip"));
            this.regionSizeCBox.SelectedIndexChanged += new System.EventHandler(this.regionSizeCBox_SelectedIndexChanged);
            // 
            // showRegionsCBox
            // 
            resources.ApplyResources(this.showRegionsCBox, "showRegionsCBox");
            this.showRegionsCBox.Name = "showRegionsCBox";
            this.toolTip.SetToolTip(this.showRegionsCBox, resources.GetString("showRegionsCBox.ToolTip"));
            this.showRegionsCBox.CheckedChanged += new System.EventHandler(this.showRegionsCBox_CheckedChanged);
            // 
            // showGridCBox
            // 
            resources.ApplyResources(this.showGridCBox, "showGridCBox");
            this.showGridCBox.Name = "showGridCBox";
            this.toolTip.SetToolTip(this.showGridCBox, resources.GetString("showGridCBox.ToolTip"));
            this.showGridCBox.CheckedChanged += new System.EventHandler(this.showGridCBox_CheckedChanged);
            // 
            // exclRegionCBox
            // 
            resources.ApplyResources(this.exclRegionCBox, "exclRegionCBox");
            this.exclRegionCBox.Name = "exclRegionCBox";
            this.toolTip.SetToolTip(this.exclRegionCBox, resources.GetString("exclRegionCBox.ToolTip"));
            this.exclRegionCBox.CheckedChanged += new System.EventHandler(this.exclRegionCBox_CheckedChanged);
            // 
            // previewGBox
            // 
            resources.ApplyResources(this.previewGBox, "previewGBox");
            this.previewGBox.ContentPadding.Bottom = 10;
            this.previewGBox.ContentPadding.Left = 10;
            this.previewGBox.ContentPadding.Right = 10;
            this.previewGBox.ContentPadding.Top = 10;
            this.previewGBox.Controls.Add(this.previewAreaPanel);
            this.previewGBox.Controls.Add(this.lblPrivacyMaskInfo);
            this.previewGBox.Controls.Add(this.selectLabel);
            this.previewGBox.Name = "previewGBox";
            // 
            // previewAreaPanel
            // 
            this.previewAreaPanel.BackColor = System.Drawing.SystemColors.Control;
            this.previewAreaPanel.Controls.Add(this.picStreamImage);
            resources.ApplyResources(this.previewAreaPanel, "previewAreaPanel");
            this.previewAreaPanel.Name = "previewAreaPanel";
            this.previewAreaPanel.ClientSizeChanged += new System.EventHandler(this.previewAreaPanel_ClientSizeChanged);
            // 
            // picStreamImage
            // 
            resources.ApplyResources(this.picStreamImage, "picStreamImage");
            this.picStreamImage.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picStreamImage.Name = "picStreamImage";
            this.picStreamImage.TabStop = false;
            this.picStreamImage.ClientSizeChanged += new System.EventHandler(this.picStreamImage_ClientSizeChanged);
            this.picStreamImage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picStreamImage_MouseDown);
            this.picStreamImage.MouseLeave += new System.EventHandler(this.picStreamImage_MouseLeave);
            this.picStreamImage.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picStreamImage_MouseMove);
            this.picStreamImage.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picStreamImage_MouseUp);
            // 
            // lblPrivacyMaskInfo
            // 
            resources.ApplyResources(this.lblPrivacyMaskInfo, "lblPrivacyMaskInfo");
            this.lblPrivacyMaskInfo.Name = "lblPrivacyMaskInfo";
            // 
            // selectLabel
            // 
            resources.ApplyResources(this.selectLabel, "selectLabel");
            this.selectLabel.Name = "selectLabel";
            // 
            // chkShowPrivacyMask
            // 
            resources.ApplyResources(this.chkShowPrivacyMask, "chkShowPrivacyMask");
            this.chkShowPrivacyMask.Name = "chkShowPrivacyMask";
            this.chkShowPrivacyMask.CheckedChanged += new System.EventHandler(this.chkShowPrivacyMask_CheckedChanged);
            // 
            // keyFamesOnlyCBox
            // 
            resources.ApplyResources(this.keyFamesOnlyCBox, "keyFamesOnlyCBox");
            this.keyFamesOnlyCBox.Name = "keyFamesOnlyCBox";
            this.toolTip.SetToolTip(this.keyFamesOnlyCBox, resources.GetString("keyFamesOnlyCBox.ToolTip"));
            this.keyFamesOnlyCBox.CheckStateChanged += new System.EventHandler(this.keyFamesOnlyCBox_CheckStateChanged);
            // 
            // lblMotionValue
            // 
            resources.ApplyResources(this.lblMotionValue, "lblMotionValue");
            this.lblMotionValue.Name = "lblMotionValue";
            // 
            // lblSensibilityValue
            // 
            resources.ApplyResources(this.lblSensibilityValue, "lblSensibilityValue");
            this.lblSensibilityValue.Name = "lblSensibilityValue";
            // 
            // toolTip
            // 
            this.toolTip.AutoPopDelay = 5000;
            this.toolTip.InitialDelay = 500;
            this.toolTip.ReshowDelay = 100;
            // 
            // generateSearchDataCBox
            // 
            resources.ApplyResources(this.generateSearchDataCBox, "generateSearchDataCBox");
            this.generateSearchDataCBox.Name = "generateSearchDataCBox";
            this.toolTip.SetToolTip(this.generateSearchDataCBox, resources.GetString("generateSearchDataCBox.ToolTip"));
            this.generateSearchDataCBox.CheckStateChanged += new System.EventHandler(this.generateSearchDataCBox_CheckStateChanged);
            // 
            // manualSensitivityCBox
            // 
            resources.ApplyResources(this.manualSensitivityCBox, "manualSensitivityCBox");
            this.manualSensitivityCBox.Name = "manualSensitivityCBox";
            this.toolTip.SetToolTip(this.manualSensitivityCBox, resources.GetString("manualSensitivityCBox.ToolTip"));
            this.manualSensitivityCBox.CheckStateChanged += new System.EventHandler(this.manualSensitivityCBox_CheckStateChanged);
            // 
            // OptimizedDetectionCBox
            // 
            resources.ApplyResources(this.OptimizedDetectionCBox, "OptimizedDetectionCBox");
            this.OptimizedDetectionCBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.OptimizedDetectionCBox.Items.AddRange(new object[] {
            resources.GetString("OptimizedDetectionCBox.Items"),
            resources.GetString("OptimizedDetectionCBox.Items1"),
            resources.GetString("OptimizedDetectionCBox.Items2")});
            this.OptimizedDetectionCBox.Name = "OptimizedDetectionCBox";
            this.toolTip.SetToolTip(this.OptimizedDetectionCBox, resources.GetString("OptimizedDetectionCBox.ToolTip"));
            this.OptimizedDetectionCBox.SelectedIndexChanged += new System.EventHandler(this.OptimizedDetectionCBox_SelectedIndexChanged);
            // 
            // HARadioButtonOff
            // 
            resources.ApplyResources(this.HARadioButtonOff, "HARadioButtonOff");
            this.HARadioButtonOff.Checked = true;
            this.HARadioButtonOff.Name = "HARadioButtonOff";
            this.HARadioButtonOff.TabStop = true;
            this.HARadioButtonOff.UseVisualStyleBackColor = true;
            this.HARadioButtonOff.CheckedChanged += new System.EventHandler(this.HARadioButtonOff_OnCheckedChanged);
            // 
            // HARadioButtonAutomatic
            // 
            resources.ApplyResources(this.HARadioButtonAutomatic, "HARadioButtonAutomatic");
            this.HARadioButtonAutomatic.Name = "HARadioButtonAutomatic";
            this.HARadioButtonAutomatic.UseVisualStyleBackColor = true;
            this.HARadioButtonAutomatic.CheckedChanged += new System.EventHandler(this.hARadioButtonAutomatic_CheckedStateChanged);
            // 
            // HardwareAccelerationGroup
            // 
            resources.ApplyResources(this.HardwareAccelerationGroup, "HardwareAccelerationGroup");
            this.HardwareAccelerationGroup.Controls.Add(this.HARadioButtonAutomatic);
            this.HardwareAccelerationGroup.Controls.Add(this.HARadioButtonOff);
            this.HardwareAccelerationGroup.Name = "HardwareAccelerationGroup";
            // 
            // lblOptimizedDetection
            // 
            resources.ApplyResources(this.lblOptimizedDetection, "lblOptimizedDetection");
            this.lblOptimizedDetection.Name = "lblOptimizedDetection";
            // 
            // UserControlMotionDetection
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.OptimizedDetectionCBox);
            this.Controls.Add(this.lblOptimizedDetection);
            this.Controls.Add(this.HardwareAccelerationGroup);
            this.Controls.Add(this.chkShowPrivacyMask);
            this.Controls.Add(this.generateSearchDataCBox);
            this.Controls.Add(this.manualSensitivityCBox);
            this.Controls.Add(this.previewGBox);
            this.Controls.Add(this.keyFamesOnlyCBox);
            this.Controls.Add(this.lblMotionValue);
            this.Controls.Add(this.lblSensibilityValue);
            this.Controls.Add(this.exclRegionCBox);
            this.Controls.Add(this.ExclRegionsGroupBox);
            this.Controls.Add(this.pluginEnabledCBox);
            this.Controls.Add(this.motionPanel);
            this.Controls.Add(this.processImgMsCBox);
            this.Controls.Add(this.lblProcessImage);
            this.Controls.Add(this.lblMotion);
            this.Controls.Add(this.motionSBar);
            this.Controls.Add(this.noiseSBar);
            this.Name = "UserControlMotionDetection";
            ((System.ComponentModel.ISupportInitialize)(this.pluginEnabledCBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ExclRegionsGroupBox)).EndInit();
            this.ExclRegionsGroupBox.ResumeLayout(false);
            this.ExclRegionsGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trbPenRadius)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.showRegionsCBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.showGridCBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.exclRegionCBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.previewGBox)).EndInit();
            this.previewGBox.ResumeLayout(false);
            this.previewAreaPanel.ResumeLayout(false);
            this.previewAreaPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picStreamImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkShowPrivacyMask)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.keyFamesOnlyCBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.generateSearchDataCBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.manualSensitivityCBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.HardwareAccelerationGroup)).EndInit();
            this.HardwareAccelerationGroup.ResumeLayout(false);
            this.HardwareAccelerationGroup.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Sensitivity slider; its value is the detector's MotionPixThreshold and its label shows
        /// value / 3.
        /// </summary>
        private HScrollBar noiseSBar;
        /// <summary>
        /// Motion threshold slider; its value is MotionPixCountThreshold and its Maximum scales the
        /// motion bar.
        /// </summary>
        private HScrollBar motionSBar;
        private Label lblMotion;
        private Label lblProcessImage;
        private ComboBox processImgMsCBox;
        /// <summary>
        /// Motion level bar drawn by HandleMotionBar.
        /// </summary>
        private Panel motionPanel;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor pluginEnabledCBox;
        private Infragistics.Win.Misc.UltraGroupBox ExclRegionsGroupBox;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor showGridCBox;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor exclRegionCBox;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor showRegionsCBox;
        private ComboBox regionSizeCBox;
        private Infragistics.Win.Misc.UltraButton clearRegions;
        private Label selectLabel;
        private Infragistics.Win.Misc.UltraGroupBox previewGBox;
        private ToolTip toolTip;

        private Label lblSensibilityValue;
        private Label lblMotionValue;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor keyFamesOnlyCBox;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkShowPrivacyMask;
        /// <summary>
        /// Pen radius in cells; the pen outline covers 2r - 1 cells per side, so radius 1 outlines
        /// a single cell.
        /// </summary>
        private TrackBar trbPenRadius;
        private Label lblPenRadius;
        private Label lblPenSizeSmall;
        private Label lblPenSizeLarge;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor manualSensitivityCBox;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor generateSearchDataCBox;
        private RadioButton HARadioButtonOff;
        private RadioButton HARadioButtonAutomatic;
        private Infragistics.Win.Misc.UltraGroupBox HardwareAccelerationGroup;
        /// <summary>
        /// Detection method choice; the selected index plus one is the pixel step, unless an empty
        /// undecided entry is first.
        /// </summary>
        private ComboBox OptimizedDetectionCBox;
        private Label lblOptimizedDetection;
        #endregion

        #endregion

        #region real device plugin support

        private Panel previewAreaPanel;
        private PictureBox picStreamImage;
        /// <summary>
        /// Minimum time between detector resets after a configuration change;
        /// _nextConfigUpdateAllowed starts at DateTime.MinValue, so the first change applies on the
        /// next frame.
        /// </summary>
        private static readonly TimeSpan _MinTimeBtwConfigUpdates = TimeSpan.FromMilliseconds(2000);
        private DateTime _nextConfigUpdateAllowed = DateTime.MinValue;
        #endregion
    }
}
