/*
 * Lets a user define PTZ camera presets. It reads a device and an optional starting position from
 * Parameters, enables pan, tilt and zoom sliders and movement buttons according to the device's
 * PTZ capabilities, and shows a live preview from the camera. User actions post asynchronous PTZ
 * commands through CommandProcessor. Their responses come back in PtzResponseHandler, which moves
 * to the UI thread, reports errors, and drives a 500 ms timer that polls the camera's absolute
 * position until the sliders match it. Pressing Add checks the name, reads the camera position
 * synchronously and appends a PresetInternalStorage to Presets, keeping the dialog open for more.
 * The volatile activated flag gates position responses and preview frames: it is set on first
 * activation, when the live stream is registered, and cleared at closing before the stream and
 * frame are released.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Net.Sockets;
using Infragistics.Win;
using Infragistics.Win.Misc;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Administration.Controls;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Management.VmoClient.Properties;
using Drivers = VideoOS.Common.Integration.Drivers;
using Configuration = VideoOS.Common.Integration.Configuration;
using Definition = VideoOS.Common.Integration.Definition;

namespace VideoOS.Administration.AddIn
{
	/// <summary>
	/// Modal form whose caller fills Parameters (device, dialog mode, preset id and initial values)
	/// before showing it, and reads Presets afterwards. In Edit mode the Add button is hidden and
	/// OK runs the add path before closing.
	/// </summary>
	public class DialogAddNewEditCameraPreset : HelpForm
	{

		#region Public events

		/// <summary> 
		/// Raised to validate the entered preset name before a preset is added.
		/// </summary>
		public event EventHandler<CameraPresetDialogEventArgs> ValidateParameters;

        #endregion

        #region Public properties

        /// <summary>
        /// The presets collected from the dialog.
        /// One preset is collected each time the user presses the Add button.
        /// Usually only one preset will be collected, but in multi-edit we might collect more than one.
        /// </summary>
        public ArrayList Presets { get; private set; }

        /// <summary>
        /// ParameterInternalStorage contains preset information
        /// </summary>
        public ParameterInternalStorage Parameters { get; private set; }

        #endregion

        #region Private variables

        /// <summary>
        /// Reference-counted wrapper of the frame currently shown in preview. One reference is held
        /// while the frame is displayed, and it is released when the next frame arrives or the form
        /// closes.
        /// </summary>
        private VideoOS.Common.Media.IBitmapWrapper savedBmpWrap = null;
        private PictureBox preview;

        /// <summary>
        /// Capability list from the device's setting utilities, filled in Load only when PTZ is
        /// enabled. SetValues and IsSlidersEqualWithResult walk it to decide which controls a
        /// position response may touch.
        /// </summary>
        private VideoOS.Common.Integration.PtzSetting[] PtzCapabilities;
        private IContainer components;
		private Infragistics.Win.Misc.UltraButton cmdOK;
		private GroupBox grpPreview;
        private GroupBox grpPreset;
		private Infragistics.Win.Misc.UltraButton cmdCancel;
        private Infragistics.Win.Misc.UltraButton cmdHelp;
        private Label lblName;
        private Label lblDescription;
        private TextBox txtDescription;
        private ClickBar pnlPan;
        private ClickBar pnlTilt;
        private Infragistics.Win.Misc.UltraButton cmdUpLeft;
        private Infragistics.Win.Misc.UltraButton cmdUp;
        private Infragistics.Win.Misc.UltraButton cmdUpRight;
		private Infragistics.Win.Misc.UltraButton cmdRight;
		private Infragistics.Win.Misc.UltraButton cmdHome;
        private Infragistics.Win.Misc.UltraButton cmdLeft;
        private Infragistics.Win.Misc.UltraButton cmdDownRight;
        private Infragistics.Win.Misc.UltraButton cmdDown;
        private Infragistics.Win.Misc.UltraButton cmdDownLeft;
        private Infragistics.Win.Misc.UltraButton cmdZoomOut;
        private Infragistics.Win.Misc.UltraButton cmdZoomIn;
        private Panel pnlAdditional;
        private ImageList imageList;
        private TextBox txtName;
        private Panel DialogAddNewEditCameraPreset_Fill_Panel;
        private Infragistics.Win.Misc.UltraButton cmdAdd;
        /// <summary>
        /// Polls the camera position every 500 ms (interval set in the designer). It is started on
        /// Load and after relative, home or click-to-center moves, and stopped once a response
        /// matches the sliders or a position request fails.
        /// </summary>
        private System.Windows.Forms.Timer getCameraPositionTimer;
        /// <summary>
        /// Set on first activation or after an add, and cleared at closing. While it is false,
        /// position responses, UI updates and preview frames are ignored. It is volatile because
        /// PtzResponseHandler may read it off the UI thread before marshalling.
        /// </summary>
        private volatile bool activated;
        private ClickBar pnlZoom;
        private Panel pnlZoomGroup;
        private Label lblTele;
        private Label lblWide;
        private CheckBox chkLocked;
        /// <summary>
        /// The three tables are keyed by setting name for PTZ settings other than pan, tilt and
        /// zoom. They hold the auto/manual toggle button, that setting's slider, and a bool that is
        /// true when the setting is under manual control.
        /// </summary>
        private Hashtable AdditionalControlsAutoButton = new System.Collections.Hashtable();
        private Hashtable AdditionalControlsClickBar = new System.Collections.Hashtable();
        private Hashtable AdditionalControlsManual = new System.Collections.Hashtable();
        /// <summary>
        /// Live-stream registration handle. Guid.Empty means not registered, which FormClosing
        /// checks before unregistering.
        /// </summary>
        private Guid registrationID = Guid.Empty;
        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Parameters and Presets are created empty here so the caller can fill Parameters before
        /// Load reads it. The designer code runs last.
        /// </summary>
        public DialogAddNewEditCameraPreset()
		{
            activated = false;
            Parameters = new ParameterInternalStorage();
            Presets = new ArrayList();

            InitializeComponent();
        }
		
		#endregion

        #region Private methods

        /// <summary>
        /// Copies a position reported by the camera onto the controls. A value is applied only if
        /// the response carries it and the matching slider was enabled in Load. For other settings,
        /// the manual flag becomes the inverse of the reported auto state, and the setting's slider
        /// takes the reported movement value.
        /// </summary>
        private void SetValues(PtzArgs args)
        {
            foreach (PtzSetting p in PtzCapabilities)
            {
                // Type ids are compared case-insensitively against the pan, tilt and zoom
                // reference ids. Any other id is treated as an additional setting keyed by its
                // SettingName.
                if (String.Equals(p.TypeId, TypeReferenceIds.PtzPan.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    if (args.PanAvailable && pnlPan.Enabled)
                    {
                        // do not post message that slider has changed
                        pnlPan.SetValueInternal(args.Pan);
                        pnlPan.Invalidate();
                    }
                }
                else if (String.Equals(p.TypeId, TypeReferenceIds.PtzTilt.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    if (args.TiltAvailable && pnlTilt.Enabled)
                    {
                        // do not post message that slider has changed
                        pnlTilt.SetValueInternal(args.Tilt);
                        pnlTilt.Invalidate();
                    }
                }
                else if (String.Equals(p.TypeId, TypeReferenceIds.PtzZoom.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    if (args.ZoomAvailable && pnlZoom.Enabled)
                    {
                        // do not post message that slider has changed
                        pnlZoom.SetValueInternal(args.Zoom);
                        pnlZoom.Invalidate();
                    }
                }
                else
                {
                    // AutoDefined and Available are checked separately, so a response can update a
                    // setting's mode without its value, or the reverse.
                    if (args.AutoDefined(p.SettingName))
                    {
                        // do not post messages
                        AdditionalControlsManual[p.SettingName] = (!args.GetAuto(p.SettingName));
                    }

                    if (args.Available(p.SettingName))
                    {
                        // do not post messages
                        ((ClickBar)AdditionalControlsClickBar[p.SettingName]).SetValueInternal(args.GetMovement(p.SettingName));
                    }
                }
            }
        }

        /// <summary>
        /// Initializes the form from Parameters and the device's PTZ capabilities, then starts
        /// position polling. Load only ever enables PTZ controls. Their starting state otherwise
        /// comes from the form resources.
        /// </summary>
        private void DialogAddNewEditCameraPreset_Load(object sender, EventArgs e)
        {
            Definition.DevicePtzSupport ptzSupport = null;
            PtzCapabilities = null;

            // Fill page with values
            txtName.Text = Parameters.PresetName;
            txtDescription.Text = Parameters.Description;
            chkLocked.Checked = Parameters.Locked;

            // locked preset is available only with the extended PTZ feature licensed
            this.chkLocked.Visible = StaticApp.App.FeatureManager.IsFeatureLicensed("ExtendedPtz");

            // Sets the Add button from the name just loaded. In Edit mode this does nothing, and
            // the switch below enables OK instead.
            UpdateOKButton();

            txtName.Select();

            // Registers handlers for the three PTZ command types posted by this form so
            // CommandProcessor.ProcessAsync can execute them directly.
            CommandProcessor.Register(typeof(PtzCommand), new PtzCommandHandler(), ExecutorType.Direct);
            CommandProcessor.Register(typeof(PtzCenterCommand), new PtzCommandHandler(), ExecutorType.Direct);
            CommandProcessor.Register(typeof(PtzCommandGetAbsolutePosition), new PtzCommandHandler(), ExecutorType.Direct);

            // Add mode sets the add caption and leaves OK as the resources set it. Edit mode puts
            // the preset name into the caption, hides Add and enables OK, because OK itself runs
            // the add path.
            switch (Parameters.DialogMode)
            {
                case DialogMode.Add:
                    this.Text = Properties.Forms.DialogCaptionAddPreset;
                    break;
                case DialogMode.Edit:
                    this.Text = string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Forms.DialogCaptionEditPreset, this.Parameters.PresetName);
                    this.cmdAdd.Visible = false;
                    this.cmdOK.Enabled = true;
                    break;
            }

            // For each axis, relative support enables the step buttons and absolute support
            // enables the slider. The slider is preloaded from Parameters.PtzArgs when that
            // carries the axis. Pan and tilt sliders span -1 to 1, and zoom spans 0 to 1.
            if (Parameters.Device.SettingUtilities.IsPtzEnabled)
            {
                bool availableRelativePan = false;
                bool availableRelativeTilt = false;

                ptzSupport = Parameters.Device.SettingUtilities.PtzSupport;
                PtzCapabilities = Parameters.Device.SettingUtilities.PtzControls;
                cmdHome.Enabled = ptzSupport.Home;

                foreach (PtzSetting p in PtzCapabilities)
                {
                    if (String.Equals(p.TypeId, TypeReferenceIds.PtzPan.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        if (p.Relative)
                        {
                            availableRelativePan = true;
                            cmdLeft.Enabled = true;
                            cmdRight.Enabled = true;
                        }

                        if (p.Absolute)
                        {
                            pnlPan.Enabled = true;
                            pnlPan.MinValue = -1;
                            pnlPan.MaxValue = 1;
                            // set pan value from given parameters
                            if (Parameters.PtzArgs != null && Parameters.PtzArgs.PanAvailable)
                                pnlPan.SetValueInternal((Parameters.PtzArgs.Pan));
                        }
                    }
                    else if (String.Equals(p.TypeId, TypeReferenceIds.PtzTilt.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        if (p.Relative)
                        {
                            availableRelativeTilt = true;
                            cmdUp.Enabled = true;
                            cmdDown.Enabled = true;
                        }

                        if (p.Absolute)
                        {
                            pnlTilt.Enabled = true;
                            pnlTilt.MinValue = -1;
                            pnlTilt.MaxValue = 1;
                            // set tilt value from given parameters
                            if (Parameters.PtzArgs != null && Parameters.PtzArgs.TiltAvailable)
                                pnlTilt.SetValueInternal((Parameters.PtzArgs.Tilt));
                        }
                    }
                    else if (String.Equals(p.TypeId, TypeReferenceIds.PtzZoom.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        if (p.Relative)
                        {
                            cmdZoomIn.Enabled = true;
                            cmdZoomOut.Enabled = true;
                        }

                        if (p.Absolute)
                        {
                            pnlZoom.Enabled = true;
                            pnlZoom.MinValue = 0;
                            pnlZoom.MaxValue = 1;

                            // set zoom value from given parameters
                            if (Parameters.PtzArgs != null && Parameters.PtzArgs.ZoomAvailable)
                                pnlZoom.SetValueInternal((Parameters.PtzArgs.Zoom));
                        }
                    }
                }

                // Diagonal buttons need relative pan, relative tilt and the device's diagonal
                // support together. For example, relative pan alone with Diagonal true leaves them
                // unchanged.
                if (availableRelativePan && availableRelativeTilt && ptzSupport.Diagonal)
                {
                    cmdUpLeft.Enabled = true;
                    cmdUpRight.Enabled = true;
                    cmdDownLeft.Enabled = true;
                    cmdDownRight.Enabled = true;
                }
            }

            UpdateAdditionalControls();

            // Polling starts here, but position responses are ignored until activated is set by
            // the first Activated event.
            getCameraPositionTimer.Enabled = true;
        }

        /// <summary>
        /// Refreshes each additional setting from its manual flag. Manual shows the Automatic
        /// button text, shows the selection and clears the overlay. Automatic shows the Manual
        /// text, hides the selection and shows the automatic overlay text. Keys are looked up in
        /// both other tables, so each manual entry needs a button and a slider there.
        /// </summary>
        public void UpdateAdditionalControls()
        {
            foreach (DictionaryEntry dictionary in AdditionalControlsManual)
            {
                bool manual = (bool) dictionary.Value;
                ((UltraButton)AdditionalControlsAutoButton[dictionary.Key.ToString()]).Text = manual ? Properties.Forms.PresetControlAutomatic : Properties.Forms.PresetControlManual;
                ((ClickBar) AdditionalControlsClickBar[dictionary.Key.ToString()]).ShowSelection = manual;
                ((ClickBar) AdditionalControlsClickBar[dictionary.Key.ToString()]).OverlayText = manual ? string.Empty : Properties.Forms.PresetAutomaticOverlayText;
            }
        }
        
        /// <summary>
        /// Only Add mode gates the Add button on the name. A name of only spaces trims to length 0
        /// and disables it. Edit mode leaves the buttons as Load set them.
        /// </summary>
        private void UpdateOKButton()
        {
            if (Parameters.DialogMode != DialogMode.Edit)
            {
                cmdAdd.Enabled = (txtName.Text.Trim().Length > 0);
            }
        }

		/// <summary>
		/// Runs on every edit, including when cmdAdd_Click clears the name after adding, which
		/// disables Add again.
		/// </summary>
		private void txtName_TextChanged(object sender, EventArgs e)
		{
            UpdateOKButton();
		}

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void cmdHelp_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }

        /// <summary>
        /// In Edit mode, OK first runs the add path. An unchanged Presets.Count afterwards means a
        /// check, a prompt or the position read stopped it, so the result is reset to None and the
        /// dialog stays open. In Add mode OK closes with whatever Presets holds, which may be
        /// empty.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            if (Parameters.DialogMode == DialogMode.Edit)
            {
                // if user has press ok button without pressing add button, take the input and as new preset and edit it to preset list
                int presetCount = Presets.Count;
                cmdAdd_Click(sender, e);
                if (Presets.Count == presetCount)
                {
                    DialogResult = DialogResult.None;
                    return;
                }
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        private void cmdAdd_Click(object sender, EventArgs e)
        {
            // Collects warning text. It is still empty when it reaches the patrolling prompt,
            // since the only branch that fills it returns.
            string message = string.Empty;

            // Check if name entered contains the pattern "[#number]" reserved to ensure uniqueness
            Regex myRegex = new Regex(@"^.+\[#(\d+)\]$");
            // Example: "Gate [#2]" matches and is rejected. "[#2]" alone passes because .+ needs
            // at least one character before the bracket, and "Gate [#a]" passes because the group
            // needs digits.
            Match matches = myRegex.Match(txtName.Text.Trim());
            if (matches.Success)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Properties.Forms.MsgBoxInvalidPresetName, this);
                txtName.Select();
                this.DialogResult = DialogResult.None;
                return;
            }

            // Without a ValidateParameters subscriber no uniqueness check runs at all, not even
            // against Presets. Subscribers receive the trimmed name, preset id and edit flag, and
            // set CancelKeyExists or CancelNameExists.
            if (ValidateParameters != null)
            {
                bool isEditMode = (Parameters.DialogMode == DialogMode.Edit);
                // create names array to be checked
                CameraPresetDialogEventArgs eventArgs = new CameraPresetDialogEventArgs(txtName.Text.Trim(), Parameters.PresetId, isEditMode);

                ValidateParameters.Invoke(this, eventArgs);

                // check double ups in our own preset list
                if (!eventArgs.CancelKeyExists && !eventArgs.CancelNameExists)
                {
                    // Names already collected in this session are compared case-insensitively
                    // under the current culture. For example, adding "Door" after "door" is
                    // refused as a duplicate name.
                    foreach (PresetInternalStorage psh in Presets)
                    {
                        if (psh.PresetName.Equals(eventArgs.Name, StringComparison.CurrentCultureIgnoreCase))
                        {
                            eventArgs.CancelNameExists = true;
                            break;
                        }
                    }
                }

                // The key check comes first, so when both flags are set only the key message is
                // shown.
                if (eventArgs.CancelKeyExists)
                { // Preset key already exists
                    String sMsg = string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Forms.DialogPresetKeyAlreadyExists, txtName.Text.Trim());
                    Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, sMsg, this);
                    txtName.Select();
                    this.DialogResult = DialogResult.None;
                    return;
                }

                if (eventArgs.CancelNameExists)
                { // Preset name already exists
                    message = string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Forms.DialogPresetAlreadyExists, txtName.Text.Trim());
                    Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, message, this);
                    txtName.Select();
                    this.DialogResult = DialogResult.None;
                    return;
                }
            }

            // Looks up patrolling profiles that reference this preset id on the device. If any
            // exist, the user's answer to the update question becomes the form's DialogResult and
            // decides the branch below.
            List<string> patrollingRefs = StaticApp.App.ServerManager.OfflineConfigurationManager.PatrollingProfiles.ContainsPreset(Parameters.Device.ID, Parameters.PresetId.ToString());
            if (patrollingRefs.Count > 0)
            {
                string presetsToUpdate = string.Empty;
                // One formatted line per profile name, joined into the placeholder of the question
                // text.
                foreach (string name in patrollingRefs)
                {
                    presetsToUpdate += string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Forms.DialogPresetPatrollingUpdateItem, name);
                }
                string msg = string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Forms.DialogPresetPatrollingUpdate, presetsToUpdate);
                message += msg;
                this.DialogResult = Utils.ShowMessageAsQuestion(OemResources.Instance.Manager.ApplicationName, message, this);
            }

            // Evaluate whether user clicked OK or Cancel
            if (this.DialogResult == DialogResult.OK)
            {
                // get absolute ptz parameters from the device
                Parameters.PresetName = txtName.Text.Trim();
                // Reached when DialogResult is OK, either as it stood on entry or as the
                // patrolling answer. A Cancel answer resets to None below. Any other result skips
                // both branches and adds a preset from the values already in Parameters.
                Parameters.Description = txtDescription.Text.Trim();
                Parameters.Locked = chkLocked.Checked;

                // If user didn't click cancel...
                try
                {
                    // The position is read synchronously, unlike the timer's asynchronous polls,
                    // so the stored preset holds what the camera reports at this moment. The wait
                    // cursor covers the blocking call, and finally restores it on every path.
                    Cursor = Cursors.WaitCursor;
                    Parameters.PtzArgs = GetAbsolutePosition();
                }
                catch (System.Net.WebException exp)
                {
                    // A WebException caused by a socket error other than Fault shows the recorder
                    // offline message and returns without changing DialogResult. Other web errors,
                    // and any other exception, show the position-read error and set None so the
                    // dialog stays open.
                    System.Net.Sockets.SocketException socketException1 = exp.InnerException as SocketException;
                    if (socketException1 != null && socketException1.SocketErrorCode != SocketError.Fault)
                    {
                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxRecorderOffline, this);
                        return;
                    }

                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Properties.Forms.DialogUnableToRetrieveAbsolutePosition, this);
                    this.DialogResult = DialogResult.None;
                    return;
                }
                catch
                {
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Properties.Forms.DialogUnableToRetrieveAbsolutePosition, this);
                    this.DialogResult = DialogResult.None;
                    return;
                }
                finally
                {
                    Cursor = Cursors.Default;
                }
            }
            else if (this.DialogResult == DialogResult.Cancel)
            {
                // Declining the patrolling update leaves the dialog open with nothing added.
                this.DialogResult = DialogResult.None;
                return;
            }


            // Appends the preset built from Parameters, then resets the form for another entry.
            // DialogResult None keeps it open, clearing the name disables Add through TextChanged,
            // and OK is enabled so the collected presets can be returned.
            Presets.Add(new PresetInternalStorage(Parameters.PresetName, Parameters.Description, Parameters.PtzArgs, false, Parameters.Locked));

            this.DialogResult = DialogResult.None;
            txtName.Text = string.Empty;
            txtDescription.Text = string.Empty;
            cmdOK.Enabled = true;

            // Ensures later position responses and preview frames are applied even if no Activated
            // event has run yet.
            activated = true;
        }

        /// <summary>
        /// Resolves the PTZ proxy for the device on each call. Every command helper below goes
        /// through it.
        /// </summary>
        private static Drivers.IPtz PtzDevice(Common.Integration.Configuration.Device device)
        {
            return DeviceProxies.GetDeviceProxyPtz(device);
        }

        /// <summary>
        /// Blocking position read used only by cmdAdd_Click. Exceptions propagate to that method's
        /// catch blocks.
        /// </summary>
        private Drivers.PtzArgs GetAbsolutePosition()
        {
            return PtzDevice(Parameters.Device).GetAbsolutePosition();
        }

		/// <summary>
		/// Asynchronous counterpart, whose response arrives in PtzResponseHandler. update is true
		/// for the first read after activation in Add mode and false for timer polls.
		/// </summary>
		private void GetAbsolutePositionCallBack(bool update)
        {
            // post commmand to get PTZ position
            CommandProcessor.ProcessAsync(new PtzCommandGetAbsolutePosition(PtzDevice(Parameters.Device), update), null, PtzResponseHandler);
        }

        /// <summary>
        /// The move helpers only post commands. PtzResponseHandler restarts polling after relative,
        /// home and click-to-center moves. An absolute move needs no poll, since the sliders
        /// already hold the values that were sent.
        /// </summary>
        private void MoveAbsolute(Drivers.PtzArgs args)
        {
            // post command to move camera to absolute position
            CommandProcessor.ProcessAsync(new PtzCommand("MoveAbsolute", args, PtzDevice(Parameters.Device)), null, PtzResponseHandler);
        }

        private void MoveRelative(Drivers.PtzArgs args)
        {
            // post command to move camera to relative position
            CommandProcessor.ProcessAsync(new PtzCommand("MoveRelative", args, PtzDevice(Parameters.Device)), null, PtzResponseHandler);
        }

        private void MoveHome()
        {
            // post command to move camera to Home position
            CommandProcessor.ProcessAsync(new PtzCommand("MoveHome", null, PtzDevice(Parameters.Device)), null, PtzResponseHandler);
        }

        private void ClickToCenter(Point centerPoint, int imageWidth, int imageHeight)
        {
            // post command to move camera to center of the clicked point on the image
            CommandProcessor.ProcessAsync(new PtzCenterCommand(centerPoint, imageWidth, imageHeight, PtzDevice(Parameters.Device)), null, PtzResponseHandler);
        }

        /// <summary>
        /// Method to enable/disable camera position timer
        /// </summary>
        /// <param name="enable">True to enable timer, false to disable</param>
        public void SetTimerEnabled(bool enable)
        {
            // Called through Invoke from PtzResponseHandler so the success path changes the timer
            // on the UI thread.
            getCameraPositionTimer.Enabled = enable;
        }

        /// <summary>
        /// Runs on the UI thread through Invoke. It skips work once the form is disposed or while
        /// it is not activated.
        /// </summary>
        public void UpdateUIComponents(Drivers.PtzArgs args, bool update)
        {
            if (!this.IsDisposed && activated)
            {
                SetValues(args);
                UpdateAdditionalControls();
            }
        }

        /// <summary>
        /// Callback method to read response of PTzCommandHandler. Will be fired async
        /// </summary>
        /// <param name="command">Ptz command</param>
        /// <param name="response">Ptz response</param>
		public void PtzResponseHandler(CommandBase command, ResponseBase response)
		{
			ErrorResponse err = response as ErrorResponse;
			if (err != null)
			{
                if (command is PtzCommandGetAbsolutePosition)
                {
                    // Stop the timer if the response is an error.
                    // Probably we don't have access to PTZ functionality.
                    getCameraPositionTimer.Stop();
                }
				// Show the error result
				if (this.InvokeRequired)
				{
					// Re-entry on the UI thread repeats the timer stop, which changes nothing
					// further, and then reaches the message code.
					this.Invoke(new ResponseDelegate(PtzResponseHandler), new object[] { command, response });
					return;
				}
				if (err.ErrorCode == 40295)
				{
					if (err.SubErrorCode == 1)
					{
						VideoOS.Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Properties.AddInResources.MsgBoxPresetsUnableToContactDevice, this);
						return;
					}
					if (err.SubErrorCode == 11)
					{
						VideoOS.Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Properties.AddInResources.MsgBoxPresetsNotSupported, this);
						return;
					}
					if (err.SubErrorCode == 2)
					{
						VideoOS.Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Properties.AddInResources.MsgBoxDeviceNotStarted, this);
						return;
					}
					if (err.SubErrorCode == 60)
					{
						VideoOS.Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, VmoResources.VMO61008, this);
						return;
					}

					if (err.SubErrorCode == 20)
					{
						VideoOS.Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Properties.AddInResources.MsgBoxPresetsInsufficientPriority, this);
						return;
					}

					if (err.SubErrorCode == 43)
					{
						VideoOS.Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Properties.AddInResources.MsgBoxPresetsPatrollingSessionHasHigherPriority, this);
						return;
					}

					if (err.SubErrorCode == 80)
					{
						VideoOS.Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Properties.AddInResources.MsgboxPresetsSessionIsReserved, this);
						return;
					}

					VideoOS.Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Properties.AddInResources.MsgBoxPresetsReleaseTimeout, this);
					return;
				}
				VideoOS.Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Properties.AddInResources.MsgBoxPresetsUnableToContactDevice, this);
				return;
			}
            // Successful responses are dispatched by command name. The cast expects every command
            // posted by this form to derive from PtzCommandBase.
            switch (((PtzCommandBase)command).CommandName)
            {
                case "GetAbsolutePosition":
                    PtzResponseGetAbsolutePosition pos = response as PtzResponseGetAbsolutePosition;
                    // Applied only while the handle exists and the form is activated, since Invoke
                    // needs a window handle.
                    if (pos != null && this.IsHandleCreated && activated)
                    {
                        // Example: after a relative move, the first poll differs from the sliders
                        // and updates them. The next poll reporting the same values stops the
                        // timer, so polling ends once two readings agree. The UI update still
                        // runs, refreshing the additional settings as well.
                        if (IsSlidersEqualWithResult(pos.Args))
                        {
                            // Stop the command timer after getting back correct response
                            this.Invoke(new TimerSetter(this.SetTimerEnabled), new object[] { false });
                        }
                        // Displays the result from the callback. It provides progressive notification.
                        this.Invoke(new UIComponentsUpdate(this.UpdateUIComponents), new object[] { pos.Args, pos.Update });
                    }
                    break;
                case "MoveHome":
                // Relative and home moves end at a position the sliders do not hold, so polling
                // restarts to follow the camera.
                case "MoveRelative":
                    // Start the command timer after processing relative commands
                    if (this.IsHandleCreated && activated)
                    {
                        this.Invoke(new TimerSetter(this.SetTimerEnabled), new object[] { true });
                        break;
                    }
                    break;
                // Click-to-center restarts polling the same way. MoveAbsolute and unknown names
                // need no follow-up.
                case "ClickToCenter":
                    // Start the command timer after processing click to center command
                    if (this.IsHandleCreated && activated)
                        this.Invoke(new TimerSetter(this.SetTimerEnabled), new object[] { true });
                    break;
                case "MoveAbsolute":
                    break;
                default:
                    break;
            }
		}

        /// <summary>
        /// Delegates used with Invoke to marshal timer and UI updates onto the UI thread.
        /// </summary>
        private delegate void TimerSetter (bool enable);
        private delegate void UIComponentsUpdate (Drivers.PtzArgs args, bool update);

        /// <summary>
        /// Compares only pan, tilt and zoom, and only where the response carries a value and the
        /// slider is enabled. Doubles are compared exactly: slider pan 0.25 against a reported 0.25
        /// passes, but against 0.2501 it returns false. When no capability matches, the result is
        /// true.
        /// </summary>
        private bool IsSlidersEqualWithResult(Drivers.PtzArgs args)
        {
            foreach (PtzSetting p in PtzCapabilities)
            {
                if (String.Equals(p.TypeId, TypeReferenceIds.PtzPan.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    if (args.PanAvailable && pnlPan.Enabled && pnlPan.Value != args.Pan)
                    {
                        return false;
                    }
                }
                else if (String.Equals(p.TypeId, TypeReferenceIds.PtzTilt.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    if (args.TiltAvailable && pnlTilt.Enabled && pnlTilt.Value != args.Tilt)
                    {
                        return false;
                    }
                }
                else if (String.Equals(p.TypeId, TypeReferenceIds.PtzZoom.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    if (args.ZoomAvailable && pnlZoom.Enabled && pnlZoom.Value != args.Zoom)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Each tick posts one asynchronous poll with update false. Its response is handled in
        /// PtzResponseHandler.
        /// </summary>
        private void getCameraPositionTimer_Tick(object sender, EventArgs e)
        {
            GetAbsolutePositionCallBack(false);
        }

		/// <summary>
		/// Raised by any of the three sliders, and called directly with null arguments from the
		/// Activated handler in Edit mode. Builds one absolute target from every enabled slider
		/// plus each additional setting. Automatic settings send only their auto flag, while manual
		/// ones send auto false and their slider value. The target is posted and kept in
		/// Parameters.PtzArgs.
		/// </summary>
		private void ValueChanged (object sender, ClickBarEventArgs e)
        {
			Drivers.PtzArgs args = new Drivers.PtzArgs();
            if (pnlPan.Enabled)
            {
                args.Pan = pnlPan.Value;
            }
            if (pnlTilt.Enabled)
            {
                args.Tilt = pnlTilt.Value;
            }
            if (pnlZoom.Enabled)
            {
                args.Zoom = pnlZoom.Value;
            }

            foreach (DictionaryEntry dictionary in AdditionalControlsManual)
            {
                if (!(bool)dictionary.Value)
                {
                    args.SetAuto(dictionary.Key.ToString(), true);
                }
                else
                {
                    args.SetAuto(dictionary.Key.ToString(), false);
                    args.SetMovement(dictionary.Key.ToString(), ((ClickBar)AdditionalControlsClickBar[dictionary.Key.ToString()]).Value);
                }
            }
            MoveAbsolute(args);
            Parameters.PtzArgs = args;
        }

        /// <summary>
        /// Maps the clicked button's Tag, set in the designer, to one relative step. Home posts its
        /// own command and returns without touching Parameters.PtzArgs. Every other tag, including
        /// an unlisted one that leaves the arguments as constructed, sends MoveRelative.
        /// </summary>
        private void Movement_Click (object sender, EventArgs e)
        {
            Drivers.PtzRelativeArgs args = new Drivers.PtzRelativeArgs();
            
            UltraButton button = sender as UltraButton;

            if (button != null)
            {
                switch (button.Tag.ToString())
                {
                    case "Home":
                        MoveHome();
                        return;
                    case "Up":
                        args.MoveUp();
                        break;
                    case "UpLeft":
                        args.MoveUpLeft();
                        break;
                    case "UpRight":
                        args.MoveUpRight();
                        break;
                    case "Left":
                        args.MoveLeft();
                        break;
                    case "Right":
                        args.MoveRight();
                        break;
                    case "Down":
                        args.MoveDown();
                        break;
                    case "DownLeft":
                        args.MoveDownLeft();
                        break;
                    case "DownRight":
                        args.MoveDownRight();
                        break;
                    case "ZoomIn":
                        args.MoveZoomIn();
                        break;
                    case "ZoomOut":
                        args.MoveZoomOut();
                        break;
                }
                // The command receives a PtzArgs built from the relative arguments, while
                // Parameters keeps the relative object itself.
                MoveRelative(new Drivers.PtzArgs(args));
                Parameters.PtzArgs = args;
            }
        }

        /// <summary>
        /// Moves the camera to center on the point clicked in the preview image
        /// </summary>
        /// <param name="sender">the preview image</param>
        /// <param name="e"></param>
        private void preview_MouseUp(object sender, MouseEventArgs e)
        {
            ClickToCenter(new Point(e.X, e.Y), preview.Width, preview.Height);
        }

        private void DialogAddNewEditCameraPreset_Activated(object sender, EventArgs e)
        {
            // Only the first activation does this work, since Activated fires each time the form
            // regains focus. The live stream is registered for the preview's client size and
            // Parameters.UseRecStreams. Add mode reads the camera position to seed the sliders.
            // Edit mode sends the slider values Load took from Parameters.PtzArgs, moving the
            // camera to the edited preset.
            if (!activated)
            {
                // defer any commands to get/change ptz coordinates until this point,
                // so that this dialog is fully loaded when we get the first response
                activated = true;
                
                // Register to live stream
                StaticApp.App.LiveStream.DataReceivedUI += LiveStream_DataReceivedUI;
                registrationID = StaticApp.App.LiveStream.Register(LiveStreamRegistration.GetCameraRegistrationMaxFps(Parameters.Device, true, preview.ClientSize.Width, preview.ClientSize.Height, Parameters.UseRecStreams));

                if (Parameters.DialogMode == DialogMode.Add)
                {
                    // get values from camera and set the values for absolute preset during dlg initiation. Will be overwritten by values given to dlg.
                    GetAbsolutePositionCallBack(true);
                }
                else
                {
                    ValueChanged (this, null);
                }
            }
        }

        /// <summary>
        /// Clears activated first so responses and frames still in flight are ignored, then
        /// detaches from the live stream. Failures there are swallowed so closing continues.
        /// DoEvents lets queued ticks and Invoke calls run before the timer is stopped. The preview
        /// image is cleared before the last frame's reference is released, so the box does not keep
        /// showing that bitmap.
        /// </summary>
        private void DialogAddNewEditCameraPreset_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                activated = false;
                StaticApp.App.LiveStream.DataReceivedUI -= LiveStream_DataReceivedUI;
                if (registrationID != Guid.Empty)
                {
                    StaticApp.App.LiveStream.Unregister(registrationID);
                    registrationID = Guid.Empty;
                }
            }
            catch
            {
            }

            // Let timer (and any other pending events) go through before dispose
            System.Windows.Forms.Application.DoEvents();
            getCameraPositionTimer.Enabled = false;

            preview.Image = null;
            if (savedBmpWrap != null)
            {
                savedBmpWrap.DecrementReferenceCount();
                savedBmpWrap = null;
            }
        }

        /// <summary>
        /// Lets timer and any other pending events go through before dispose
        /// </summary>
        private void DialogAddNewEditCameraPreset_FormClosed(object sender, FormClosedEventArgs e)
        {
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// Accepts only media frames for this dialog's device while the form is live and activated.
        /// The new frame is shown first, then the old wrapper's reference is dropped and one is
        /// taken on the new wrapper, so one reference is held for the frame on display. Any
        /// exception is swallowed, dropping that frame.
        /// </summary>
        private void LiveStream_DataReceivedUI(object sender, LiveStreamEventArgs e)
        {
            try
            {
                LiveStreamMediaEventArgs liveStreamMediaEventArgs = e as LiveStreamMediaEventArgs;
                if ((!IsDisposed) && (e != null) && (liveStreamMediaEventArgs != null)
                    && (preview.IsHandleCreated)
                    && (activated)
                    && (liveStreamMediaEventArgs.DeviceID == Parameters.Device.ID)
                    )
                {
                    preview.Image = (Image)liveStreamMediaEventArgs.Image.InternalBitmap;

                    if (savedBmpWrap != null)
                    {
                        savedBmpWrap.DecrementReferenceCount();
                    }
                    savedBmpWrap = liveStreamMediaEventArgs.Image;
                    if (savedBmpWrap != null)
                    {
                        savedBmpWrap.IncrementReferenceCount();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Disposing components also disposes the image list and the position timer, since both
        /// were created with that container.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        #region Code generated by Windows Form Designer

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogAddNewEditCameraPreset));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            this.cmdOK = new Infragistics.Win.Misc.UltraButton();
            this.grpPreview = new System.Windows.Forms.GroupBox();
            this.pnlZoomGroup = new System.Windows.Forms.Panel();
            this.lblTele = new System.Windows.Forms.Label();
            this.lblWide = new System.Windows.Forms.Label();
            this.pnlZoom = new VideoOS.Administration.Controls.ClickBar();
            this.pnlAdditional = new System.Windows.Forms.Panel();
            this.cmdZoomOut = new Infragistics.Win.Misc.UltraButton();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.cmdZoomIn = new Infragistics.Win.Misc.UltraButton();
            this.cmdDownRight = new Infragistics.Win.Misc.UltraButton();
            this.cmdDown = new Infragistics.Win.Misc.UltraButton();
            this.cmdDownLeft = new Infragistics.Win.Misc.UltraButton();
            this.cmdRight = new Infragistics.Win.Misc.UltraButton();
            this.cmdHome = new Infragistics.Win.Misc.UltraButton();
            this.cmdLeft = new Infragistics.Win.Misc.UltraButton();
            this.cmdUpRight = new Infragistics.Win.Misc.UltraButton();
            this.cmdUp = new Infragistics.Win.Misc.UltraButton();
            this.cmdUpLeft = new Infragistics.Win.Misc.UltraButton();
            this.pnlTilt = new VideoOS.Administration.Controls.ClickBar();
            this.pnlPan = new VideoOS.Administration.Controls.ClickBar();
            this.preview = new System.Windows.Forms.PictureBox();
            this.grpPreset = new System.Windows.Forms.GroupBox();
            this.chkLocked = new System.Windows.Forms.CheckBox();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblDescription = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.cmdCancel = new Infragistics.Win.Misc.UltraButton();
            this.cmdHelp = new Infragistics.Win.Misc.UltraButton();
            this.DialogAddNewEditCameraPreset_Fill_Panel = new System.Windows.Forms.Panel();
            this.cmdAdd = new Infragistics.Win.Misc.UltraButton();
            this.getCameraPositionTimer = new System.Windows.Forms.Timer(this.components);
            this.grpPreview.SuspendLayout();
            this.pnlZoomGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.preview)).BeginInit();
            this.grpPreset.SuspendLayout();
            this.DialogAddNewEditCameraPreset_Fill_Panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdOK
            // 
            resources.ApplyResources(this.cmdOK, "cmdOK");
            this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // grpPreview
            // 
            resources.ApplyResources(this.grpPreview, "grpPreview");
            this.grpPreview.Controls.Add(this.pnlZoomGroup);
            this.grpPreview.Controls.Add(this.pnlAdditional);
            this.grpPreview.Controls.Add(this.cmdZoomOut);
            this.grpPreview.Controls.Add(this.cmdZoomIn);
            this.grpPreview.Controls.Add(this.cmdDownRight);
            this.grpPreview.Controls.Add(this.cmdDown);
            this.grpPreview.Controls.Add(this.cmdDownLeft);
            this.grpPreview.Controls.Add(this.cmdRight);
            this.grpPreview.Controls.Add(this.cmdHome);
            this.grpPreview.Controls.Add(this.cmdLeft);
            this.grpPreview.Controls.Add(this.cmdUpRight);
            this.grpPreview.Controls.Add(this.cmdUp);
            this.grpPreview.Controls.Add(this.cmdUpLeft);
            this.grpPreview.Controls.Add(this.pnlTilt);
            this.grpPreview.Controls.Add(this.pnlPan);
            this.grpPreview.Controls.Add(this.preview);
            this.grpPreview.Name = "grpPreview";
            this.grpPreview.TabStop = false;
            // 
            // pnlZoomGroup
            // 
            resources.ApplyResources(this.pnlZoomGroup, "pnlZoomGroup");
            this.pnlZoomGroup.Controls.Add(this.lblTele);
            this.pnlZoomGroup.Controls.Add(this.lblWide);
            this.pnlZoomGroup.Controls.Add(this.pnlZoom);
            this.pnlZoomGroup.Name = "pnlZoomGroup";
            // 
            // lblTele
            // 
            resources.ApplyResources(this.lblTele, "lblTele");
            this.lblTele.Name = "lblTele";
            // 
            // lblWide
            // 
            resources.ApplyResources(this.lblWide, "lblWide");
            this.lblWide.Name = "lblWide";
            // 
            // pnlZoom
            // 
            resources.ApplyResources(this.pnlZoom, "pnlZoom");
            this.pnlZoom.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlZoom.DiagonalDrawType = VideoOS.Administration.Controls.ClickBar.DiagonalDrawingType.Positive;
            this.pnlZoom.DrawType = VideoOS.Administration.Controls.ClickBar.DrawingType.Incremental;
            this.pnlZoom.MaxValue = 1D;
            this.pnlZoom.MinValue = 0D;
            this.pnlZoom.Name = "pnlZoom";
            this.pnlZoom.NumberOfTickMarks = 5;
            this.pnlZoom.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.pnlZoom.OverlayText = "";
            this.pnlZoom.SelectionHeight = 20;
            this.pnlZoom.ShowSelection = true;
            this.pnlZoom.TickBarColor = System.Drawing.Color.Black;
            this.pnlZoom.TickBarSelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.pnlZoom.TickBarSpacing = 3;
            this.pnlZoom.TickMarkHeight = 11;
            this.pnlZoom.Value = 0D;
            this.pnlZoom.ValueChanged += new VideoOS.Administration.Controls.ClickBar.ValueChangedEventHandler(this.ValueChanged);
            // 
            // pnlAdditional
            // 
            resources.ApplyResources(this.pnlAdditional, "pnlAdditional");
            this.pnlAdditional.Name = "pnlAdditional";
            // 
            // cmdZoomOut
            // 
            appearance1.Image = 0;
            this.cmdZoomOut.Appearance = appearance1;
            resources.ApplyResources(this.cmdZoomOut, "cmdZoomOut");
            this.cmdZoomOut.ImageList = this.imageList;
            this.cmdZoomOut.Name = "cmdZoomOut";
            this.cmdZoomOut.Tag = "ZoomOut";
            this.cmdZoomOut.Click += new System.EventHandler(this.Movement_Click);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "Zoom Out 16 n i8.ico");
            this.imageList.Images.SetKeyName(1, "Zoom In 16 n i8.ico");
            this.imageList.Images.SetKeyName(2, "Home 3 16 n i8.ico");
            this.imageList.Images.SetKeyName(3, "Blue Arrow Left 16 n i8.ico");
            this.imageList.Images.SetKeyName(4, "Blue Arrow Right 16 n i8.ico");
            this.imageList.Images.SetKeyName(5, "Blue Arrow Up 16 n i8.ico");
            this.imageList.Images.SetKeyName(6, "Blue Arrow Down 16 n i8.ico");
            this.imageList.Images.SetKeyName(7, "Blue Arrow NW 16 n i8.ico");
            this.imageList.Images.SetKeyName(8, "Blue Arrow NE 16 n i8.ico");
            this.imageList.Images.SetKeyName(9, "Blue Arrow  SW 16 n i8.ico");
            this.imageList.Images.SetKeyName(10, "Blue Arrow SE 16 n i8.ico");
            // 
            // cmdZoomIn
            // 
            appearance2.Image = 1;
            this.cmdZoomIn.Appearance = appearance2;
            resources.ApplyResources(this.cmdZoomIn, "cmdZoomIn");
            this.cmdZoomIn.ImageList = this.imageList;
            this.cmdZoomIn.Name = "cmdZoomIn";
            this.cmdZoomIn.Tag = "ZoomIn";
            this.cmdZoomIn.Click += new System.EventHandler(this.Movement_Click);
            // 
            // cmdDownRight
            // 
            appearance4.Image = 10;
            this.cmdDownRight.Appearance = appearance4;
            this.cmdDownRight.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.cmdDownRight, "cmdDownRight");
            this.cmdDownRight.ImageList = this.imageList;
            this.cmdDownRight.Name = "cmdDownRight";
            this.cmdDownRight.Tag = "DownRight";
            this.cmdDownRight.Click += new System.EventHandler(this.Movement_Click);
            // 
            // cmdDown
            // 
            appearance3.Image = 6;
            this.cmdDown.Appearance = appearance3;
            resources.ApplyResources(this.cmdDown, "cmdDown");
            this.cmdDown.ImageList = this.imageList;
            this.cmdDown.Name = "cmdDown";
            this.cmdDown.Tag = "Down";
            this.cmdDown.Click += new System.EventHandler(this.Movement_Click);
            // 
            // cmdDownLeft
            // 
            appearance6.Image = 9;
            this.cmdDownLeft.Appearance = appearance6;
            resources.ApplyResources(this.cmdDownLeft, "cmdDownLeft");
            this.cmdDownLeft.ImageList = this.imageList;
            this.cmdDownLeft.Name = "cmdDownLeft";
            this.cmdDownLeft.Tag = "DownLeft";
            this.cmdDownLeft.Click += new System.EventHandler(this.Movement_Click);
            // 
            // cmdRight
            // 
            appearance5.Image = 4;
            this.cmdRight.Appearance = appearance5;
            resources.ApplyResources(this.cmdRight, "cmdRight");
            this.cmdRight.ImageList = this.imageList;
            this.cmdRight.Name = "cmdRight";
            this.cmdRight.Tag = "Right";
            this.cmdRight.Click += new System.EventHandler(this.Movement_Click);
            // 
            // cmdHome
            // 
            appearance8.Image = ((object)(resources.GetObject("appearance7.Image")));
            this.cmdHome.Appearance = appearance8;
            resources.ApplyResources(this.cmdHome, "cmdHome");
            this.cmdHome.ImageList = this.imageList;
            this.cmdHome.Name = "cmdHome";
            this.cmdHome.Tag = "Home";
            this.cmdHome.Click += new System.EventHandler(this.Movement_Click);
            // 
            // cmdLeft
            // 
            appearance7.Image = 3;
            this.cmdLeft.Appearance = appearance7;
            resources.ApplyResources(this.cmdLeft, "cmdLeft");
            this.cmdLeft.ImageList = this.imageList;
            this.cmdLeft.Name = "cmdLeft";
            this.cmdLeft.Tag = "Left";
            this.cmdLeft.Click += new System.EventHandler(this.Movement_Click);
            // 
            // cmdUpRight
            // 
            appearance10.Image = 8;
            this.cmdUpRight.Appearance = appearance10;
            resources.ApplyResources(this.cmdUpRight, "cmdUpRight");
            this.cmdUpRight.ImageList = this.imageList;
            this.cmdUpRight.Name = "cmdUpRight";
            this.cmdUpRight.Tag = "UpRight";
            this.cmdUpRight.Click += new System.EventHandler(this.Movement_Click);
            // 
            // cmdUp
            // 
            appearance9.Image = 5;
            this.cmdUp.Appearance = appearance9;
            resources.ApplyResources(this.cmdUp, "cmdUp");
            this.cmdUp.ImageList = this.imageList;
            this.cmdUp.Name = "cmdUp";
            this.cmdUp.Tag = "Up";
            this.cmdUp.Click += new System.EventHandler(this.Movement_Click);
            // 
            // cmdUpLeft
            // 
            appearance11.Image = 7;
            this.cmdUpLeft.Appearance = appearance11;
            resources.ApplyResources(this.cmdUpLeft, "cmdUpLeft");
            this.cmdUpLeft.ImageList = this.imageList;
            this.cmdUpLeft.Name = "cmdUpLeft";
            this.cmdUpLeft.Tag = "UpLeft";
            this.cmdUpLeft.Click += new System.EventHandler(this.Movement_Click);
            // 
            // pnlTilt
            // 
            resources.ApplyResources(this.pnlTilt, "pnlTilt");
            this.pnlTilt.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlTilt.DiagonalDrawType = VideoOS.Administration.Controls.ClickBar.DiagonalDrawingType.Positive;
            this.pnlTilt.DrawType = VideoOS.Administration.Controls.ClickBar.DrawingType.Centered;
            this.pnlTilt.MaxValue = 1D;
            this.pnlTilt.MinValue = -1D;
            this.pnlTilt.Name = "pnlTilt";
            this.pnlTilt.NumberOfTickMarks = 5;
            this.pnlTilt.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.pnlTilt.OverlayText = "";
            this.pnlTilt.SelectionHeight = 20;
            this.pnlTilt.ShowSelection = true;
            this.pnlTilt.TickBarColor = System.Drawing.Color.Black;
            this.pnlTilt.TickBarSelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.pnlTilt.TickBarSpacing = 3;
            this.pnlTilt.TickMarkHeight = 11;
            this.pnlTilt.Value = 0D;
            this.pnlTilt.ValueChanged += new VideoOS.Administration.Controls.ClickBar.ValueChangedEventHandler(this.ValueChanged);
            // 
            // pnlPan
            // 
            resources.ApplyResources(this.pnlPan, "pnlPan");
            this.pnlPan.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlPan.DiagonalDrawType = VideoOS.Administration.Controls.ClickBar.DiagonalDrawingType.Positive;
            this.pnlPan.DrawType = VideoOS.Administration.Controls.ClickBar.DrawingType.Centered;
            this.pnlPan.MaxValue = 1D;
            this.pnlPan.MinValue = -1D;
            this.pnlPan.Name = "pnlPan";
            this.pnlPan.NumberOfTickMarks = 5;
            this.pnlPan.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.pnlPan.OverlayText = "";
            this.pnlPan.SelectionHeight = 20;
            this.pnlPan.ShowSelection = true;
            this.pnlPan.TickBarColor = System.Drawing.Color.Black;
            this.pnlPan.TickBarSelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.pnlPan.TickBarSpacing = 3;
            this.pnlPan.TickMarkHeight = 11;
            this.pnlPan.Value = 0D;
            this.pnlPan.ValueChanged += new VideoOS.Administration.Controls.ClickBar.ValueChangedEventHandler(this.ValueChanged);
            // 
            // preview
            // 
            resources.ApplyResources(this.preview, "preview");
            this.preview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.preview.Name = "preview";
            this.preview.TabStop = false;
            this.preview.MouseUp += new System.Windows.Forms.MouseEventHandler(this.preview_MouseUp);
            // 
            // grpPreset
            // 
            resources.ApplyResources(this.grpPreset, "grpPreset");
            this.grpPreset.Controls.Add(this.chkLocked);
            this.grpPreset.Controls.Add(this.txtDescription);
            this.grpPreset.Controls.Add(this.txtName);
            this.grpPreset.Controls.Add(this.lblDescription);
            this.grpPreset.Controls.Add(this.lblName);
            this.grpPreset.Name = "grpPreset";
            this.grpPreset.TabStop = false;
            // 
            // chkLocked
            // 
            resources.ApplyResources(this.chkLocked, "chkLocked");
            this.chkLocked.Name = "chkLocked";
            this.chkLocked.UseVisualStyleBackColor = true;
            // 
            // txtDescription
            // 
            resources.ApplyResources(this.txtDescription, "txtDescription");
            this.txtDescription.Name = "txtDescription";
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.Name = "txtName";
            this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // cmdCancel
            // 
            resources.ApplyResources(this.cmdCancel, "cmdCancel");
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdHelp
            // 
            resources.ApplyResources(this.cmdHelp, "cmdHelp");
            this.cmdHelp.Name = "cmdHelp";
            this.cmdHelp.Click += new System.EventHandler(this.cmdHelp_Click);
            // 
            // DialogAddNewEditCameraPreset_Fill_Panel
            // 
            resources.ApplyResources(this.DialogAddNewEditCameraPreset_Fill_Panel, "DialogAddNewEditCameraPreset_Fill_Panel");
            this.DialogAddNewEditCameraPreset_Fill_Panel.Controls.Add(this.cmdAdd);
            this.DialogAddNewEditCameraPreset_Fill_Panel.Controls.Add(this.cmdHelp);
            this.DialogAddNewEditCameraPreset_Fill_Panel.Controls.Add(this.cmdCancel);
            this.DialogAddNewEditCameraPreset_Fill_Panel.Controls.Add(this.grpPreset);
            this.DialogAddNewEditCameraPreset_Fill_Panel.Controls.Add(this.grpPreview);
            this.DialogAddNewEditCameraPreset_Fill_Panel.Controls.Add(this.cmdOK);
            this.DialogAddNewEditCameraPreset_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            this.DialogAddNewEditCameraPreset_Fill_Panel.Name = "DialogAddNewEditCameraPreset_Fill_Panel";
            // 
            // cmdAdd
            // 
            resources.ApplyResources(this.cmdAdd, "cmdAdd");
            this.cmdAdd.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdAdd.Name = "cmdAdd";
            this.cmdAdd.Click += new System.EventHandler(this.cmdAdd_Click);
            // 
            // getCameraPositionTimer
            // 
            this.getCameraPositionTimer.Interval = 500;
            this.getCameraPositionTimer.Tick += new System.EventHandler(this.getCameraPositionTimer_Tick);
            // 
            // DialogAddNewEditCameraPreset
            // 
            this.AcceptButton = this.cmdOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cmdCancel;
            this.Controls.Add(this.DialogAddNewEditCameraPreset_Fill_Panel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogAddNewEditCameraPreset";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Activated += new System.EventHandler(this.DialogAddNewEditCameraPreset_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DialogAddNewEditCameraPreset_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DialogAddNewEditCameraPreset_FormClosed);
            this.Load += new System.EventHandler(this.DialogAddNewEditCameraPreset_Load);
            this.grpPreview.ResumeLayout(false);
            this.pnlZoomGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.preview)).EndInit();
            this.grpPreset.ResumeLayout(false);
            this.grpPreset.PerformLayout();
            this.DialogAddNewEditCameraPreset_Fill_Panel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
