/*
 * Edits a device's IP version, address, gateway and mask, starting from the settings held by the
 * handler, and can ping an address or apply the new settings through server commands. Load fills
 * the version combo and the fields before attaching change handlers, then builds the validator
 * that checks the text boxes and drives the error labels. The Apply button's enabled state doubles
 * as the unsaved-changes flag that closing checks. Ping and apply each send a command, wait for
 * the reply matching its token, store it in a public response property and then show the result. A
 * successful apply hands the new device URI to the SaveChanges callback, clears the unsaved flag
 * and raises NetworkSettingsChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;
using static VideoOS.Administration.Client.StaticApp;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Administration.AddIn.RecorderAddIn.EditHardware
{
    /// <summary>
    /// This Form collects user input for the specified hardware network settings.
    /// </summary>
    internal partial class DialogNetworkSettings : Form
    {
        /// <summary>
        /// The combo holds these two string instances, and DetermineIpVersion compares by reference
        /// against them, so the items must be added from these constants.
        /// </summary>
        private const string Ipv6 = "IPv6";
        private const string Ipv4 = "IPv4";

        /// <summary>
        /// HardwareSettings is the baseline that the fields are filled from and that
        /// CheckForChanges compares against.
        /// </summary>
        private readonly HardwareNetworkSettingsHandler _handler;
        /// <summary>
        /// Null until the form has loaded; OnVersionChanged and ConfirmAndSave both call into it.
        /// </summary>
        private HardwareNetworkSettingsValidator _validator;

        private IContainer components;
        private Button btnApply;
        private Button btnClose;
        private FlowLayoutPanel flowPanelControlButtons;
        private Label lblIpVersion;
        private Label lblIpAddress;
        private Label lblGateway;
        private Label lblMask;
        private ComboBox cbIpVersion;
        private TextBox txtIpAddress;
        private TextBox txtGateway;
        private TextBox txtMask;
        private Button btnPing;
        private Label lblIpAddressError;
        private Label lblGatewayError;
        private Label lblMaskError;

        /// <summary>
        /// Indicator that the form has user changes that are not saved or discarded.
        /// </summary>
        private bool UnsavedChanges
        {
            // No separate field: Apply being enabled is the unsaved state, so enabling or
            // disabling the button also changes whether closing prompts.
            get => btnApply.Enabled;
            set => btnApply.Enabled = value;
        }

        /// <summary>
        /// The network device id.
        /// </summary>
        public Guid HardwareId { get; set; }

        /// <summary>
        /// The recorder id that the Hardware is configured on.
        /// </summary>
        public Guid RecorderId { get; set; }

        /// <summary>
        /// The hardware device's address.
        /// </summary>
        public Uri HardwareUrl { get; set; }

        /// <summary>
        /// A callback that allows the AddIn to use its own confirmation dialog before performing network settings changes.
        /// </summary>
        public SaveChangesCallback SaveChanges { get; set; }

        /// <summary>
        /// Response from the <see cref="PingDeviceCommand"/>.
        /// </summary>
        public ResponseBase PingResponse { get; private set; }

        /// <summary>
        /// Response from the <see cref="SetHardwareNetworkSettingsCommand"/>.
        /// </summary>
        public ResponseBase SetNetworkSettingsResponse { get; private set; }

        /// <summary>
        /// Fires after changes are applied to the hardware. This event helps the parent dialog to refresh with new settings.
        /// </summary>
        public event EventHandler<HardwareSettingsChangedEventArgs> NetworkSettingsChanged;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="settingsHandler">The API handler for fetching hardware network settings.</param>
        public DialogNetworkSettings(HardwareNetworkSettingsHandler settingsHandler)
        {
            // The handler is expected to have HardwareSettings ready, since Load reads it straight
            // away.
            _handler = settingsHandler;
            InitializeComponent();
        }

        /// <summary>
        /// Handles form load and populate fields.
        /// </summary>
        private void DialogNetworkSettings_Load(object sender, EventArgs e)
        {
            // Order matters: the items must exist before the current version can be selected, and
            // handlers are attached only after filling the fields, because OnVersionChanged calls
            // into _validator, which is still null at that point.
            InitializeIpVersionCombo();
            PopulateFieldsWithCurrentSettings(true);
            AttachEvents();

            _validator = new HardwareNetworkSettingsValidator(
                cbIpVersion,
                DetermineIpVersion,
                txtIpAddress,
                txtGateway,
                txtMask,
                lblIpAddressError,
                lblGatewayError,
                lblMaskError);

            _validator.Initialize();
        }

        /// <summary>
        /// Handles versions change and handle fields.
        /// </summary>
        private void OnVersionChanged(object sender, EventArgs e)
        {
            // The validator is reinitialised on each version change, before the fields are cleared
            // or refilled.
            _validator.Initialize();

            // Compares the combo text with the enum name. Example: a device on IPv4 switched to
            // IPv6 gets empty fields; switching back to IPv4 refills the stored IPv4 values
            // without selecting the version again.
            if (!cbIpVersion.SelectedItem.ToString().Equals(_handler.HardwareSettings.IPType.ToString()))
            {
                ResetFields();
                return;
            }

            PopulateFieldsWithCurrentSettings(false);
        }

        /// <summary>
        /// Checks if there are unsaved user changes. If not, the form will close. If so, makes a user decision box appear
        /// asking the user to "save before close?".
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (e == null)
            {
                // OnClosing sets e.Cancel below, so a null argument is rejected first.
                throw new ArgumentNullException(nameof(e));
            }

            if (UnsavedChanges)
            {
                var yesNoSave = Utils.ShowMessageYesNoCancelButtons(
                    OemResources.Instance.Manager.ApplicationName,
                    EditHardwareResources.SaveChangesPromptText,
                    this);

                switch (yesNoSave)
                {
                    // Choosing Yes keeps the form open even after a successful save, since the
                    // close is cancelled before saving.
                    case DialogResult.Yes:
                        // Drop close flag and save changes
                        e.Cancel = true;
                        ConfirmAndSave();
                        break;
                    // Choosing No closes without sending anything.
                    case DialogResult.No:
                        // Close without saving changes
                        base.OnClosing(e);
                        break;
                    // Cancel, or any other result, keeps the form open with the edits intact.
                    default:
                        // Keep form open
                        e.Cancel = true;
                        break;
                }
            }
            else
            {
                // Without unsaved changes, closing goes ahead with no prompt.
                base.OnClosing(e);
            }
        }

        private void OnCloseButtonClicked(object sender, EventArgs e) => Close();

        private void OnApplyButtonClick(object sender, EventArgs e) => ConfirmAndSave();

        private void OnPingButtonClick(object sender, EventArgs e)
        {
            // A ping only needs a well-formed IP address, so gateway and mask are not checked
            // here.
            if (!HardwareNetworkSettingsValidator.ValidateIpAddress(txtIpAddress.Text))
            {
                Utils.ShowMessageAsError(
                    EditHardwareResources.PingMessageBoxTitle,
                    EditHardwareResources.InlineInvalidFormatValidationMessage,
                    this);

                return;
            }

            // The wait form runs ExecutePing, and once it closes, PingResponse holds the reply
            // that is shown next.
            using (var waitForm = new EditHardwareWaitForm(ExecutePing))
            {
                waitForm.HeaderText = EditHardwareResources.WaitDialogHeaderProcessing;
                waitForm.ShowDialog(this);
            }

            ProcessPingResponse();
        }

        /// <summary>
        /// Handles user changing settings. This event enables apply button.
        /// </summary>
        private void OnFieldChanged(object sender, EventArgs e) => UnsavedChanges = CheckForChanges();

        /// <summary>
        /// The combo gets both handlers, in this order, so the change check runs before
        /// OnVersionChanged clears or refills the fields; those text changes then rerun the check.
        /// </summary>
        private void AttachEvents()
        {
            cbIpVersion.SelectedValueChanged += OnFieldChanged;
            cbIpVersion.SelectedValueChanged += OnVersionChanged;
            txtIpAddress.TextChanged += OnFieldChanged;
            txtGateway.TextChanged += OnFieldChanged;
            txtMask.TextChanged += OnFieldChanged;
        }

        private void InitializeIpVersionCombo()
        {
            cbIpVersion.Items.Add(Ipv4);
            cbIpVersion.Items.Add(Ipv6);
        }

        /// <summary>
        /// Check if form field value is different from the current hardware setting.
        /// </summary>
        private bool CheckForChanges()
        {
            return (IsFieldChanged(txtIpAddress.Text, _handler.HardwareSettings.IP) ||
                    IsFieldChanged(txtMask.Text, _handler.HardwareSettings.SubnetMask) ||
                    IsFieldChanged(txtGateway.Text, _handler.HardwareSettings.DefaultGateway) ||
                    !DetermineIpVersion(cbIpVersion.SelectedItem).Equals(_handler.HardwareSettings.IPType));
        }

        private static bool IsFieldChanged(string currentValue, string originalValue)
        {
            return !string.Equals(currentValue, originalValue, StringComparison.Ordinal);
        }

        /// <summary>
        /// Resets form fields IP, gateway and Mask. This is for the use case of drop down change to different version.
        /// </summary>
        private void ResetFields()
        {
            // Each cleared box raises TextChanged, which reruns the change check.
            txtIpAddress.Text = string.Empty;
            txtGateway.Text = string.Empty;
            txtMask.Text = string.Empty;
        }

        /// <summary>
        /// Selects hardware's current IP version in the combo.
        /// </summary>
        private void SelectIPVersion(IPAddressType type)
        {
            // A type other than IPv4 or IPv6 leaves the combo selection unchanged.
            switch (type)
            {
                case IPAddressType.IPv4:
                    cbIpVersion.SelectedItem = Ipv4;
                    break;
                case IPAddressType.IPv6:
                    cbIpVersion.SelectedItem = Ipv6;
                    break;
            }
        }

        private IPAddressType DetermineIpVersion(object selection)
        {
            // Reference equality works because the combo items are these same constant strings;
            // the combo uses DropDownList style, so typed text cannot reach it. Any other
            // selection, including null, maps to Other.
            if (selection == (object)Ipv4) return IPAddressType.IPv4;
            if (selection == (object)Ipv6) return IPAddressType.IPv6;
            return IPAddressType.Other;
        }

        /// <summary>
        /// Populates fields from hardware.
        /// </summary>
        /// <param name="selectIpVersion">param to enable or disable version select</param>
        private void PopulateFieldsWithCurrentSettings(bool selectIpVersion)
        {
            // Passing false skips setting the combo, which would otherwise raise its change events
            // again.
            if (selectIpVersion)
            {
                SelectIPVersion(_handler.HardwareSettings.IPType);
            }

            txtIpAddress.Text = _handler.HardwareSettings.IP;
            txtGateway.Text = _handler.HardwareSettings.DefaultGateway;
            txtMask.Text = _handler.HardwareSettings.SubnetMask;
        }

        private Uri BuildNewUri(string newIpAddress)
        {
            var newUri = (HardwareUrl != null)
                ? new UriBuilder(HardwareUrl.Scheme, newIpAddress, HardwareUrl.Port)
                : new UriBuilder(newIpAddress);

            return newUri.Uri;
        }

        private void ConfirmAndSave()
        {
            // Nothing is sent while any field fails validation.
            if (!_validator.Validate())
            {
                return;
            }

            using (var confirm = new DialogUserOperationConfirm())
            {
                // The command runs from inside the confirmation dialog and leaves its reply in
                // SetNetworkSettingsResponse.
                confirm.ActionOnConfirm = ExecuteSetNetworkSettings;
                confirm.ConfirmationMessage = string.Format(
                    System.Globalization.CultureInfo.CurrentCulture,
                    EditHardwareResources.NetworkConfigurationSetConfirmWarning,
                    OemResources.Instance.Recorder.ApplicationNameSimple);

                confirm.ConfirmButtonText = EditHardwareResources.ContinueButtonText;
                confirm.Text = EditHardwareResources.NetworkConfigurationResultHeader;

                // On cancel the previous response is not processed and the edits stay unsaved.
                if (confirm.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
            }

            ProcessSetNetworkSettingsResponse();
        }

        private void ProcessPingResponse()
        {
            // Anything but a SuccessResponse (the server's error or the timeout) is a ping with
            // errors, whose details go to the log file that the warning points at.
            if (PingResponse is SuccessResponse)
            {
                Utils.ShowMessageAsInformation(EditHardwareResources.PingMessageBoxTitle, EditHardwareResources.PingMessageBoxSuccess, this);
                return;
            }

            // The response object itself is logged as the failure detail.
            Client.App.Logger.LogWarning("Ping of {0} failed: {1}", txtIpAddress.Text.Trim(), PingResponse);
            Utils.ShowMessageAsWarning(EditHardwareResources.PingMessageBoxTitle, EditHardwareResources.PingMessageBoxWarning, this);
        }

        private void ProcessSetNetworkSettingsResponse()
        {
            // Only an ErrorResponse supplies its own message; exception replies and a null
            // response show the unknown-error text. The unsaved flag stays set, so Apply stays
            // enabled for another try.
            if (!(SetNetworkSettingsResponse is SuccessResponse))
            {
                Utils.ShowMessageAsError(EditHardwareResources.HeaderNetworkConfigurationError, (SetNetworkSettingsResponse as ErrorResponse)?.Message ?? EditHardwareResources.ErrorUnknownError, this);
                return;
            }

            // The hardware now answers on the new address: the VMS keeps it through the caller's
            // SaveChanges (null leaves the name and credentials as they are).
            var newUri = BuildNewUri(txtIpAddress.Text.Trim());
            // If the callback returns false, the device has the new settings but the error is
            // shown and the unsaved flag stays set; without a callback this step is skipped.
            if (SaveChanges != null && !SaveChanges(null, newUri, null, null))
            {
                Utils.ShowMessageAsError(EditHardwareResources.NetworkConfigurationResultHeader, EditHardwareResources.SaveNetworkSettingsinVMSError, this);
                return;
            }

            // Turning Apply off means a later close does not prompt to save again.
            UnsavedChanges = false;
            Utils.ShowMessageAsInformation(EditHardwareResources.NetworkConfigurationResultHeader, EditHardwareResources.NetworkConfigurationSuccess, this);
            // Listeners get the rebuilt URI that was passed to SaveChanges.
            NetworkSettingsChanged?.Invoke(this, new HardwareSettingsChangedEventArgs { NewHardwareUri = newUri });
        }

        private void ExecutePing()
        {
            // The command is given 10 seconds and the wait below allows 15, so the server has time
            // to reply after the command's own limit.
            var pingCommand = new PingDeviceCommand(txtIpAddress.Text.Trim(), RecorderId, TimeSpan.FromSeconds(10));

            ResponseBase response = null;

            EventHandler<ResponseReceivedEventArgs> responseReceived = (s, eventArgs) =>
            {
                if (eventArgs.Response?.Token == pingCommand.Token)
                {
                    response = eventArgs.Response;
                }
            };

            App.ServerCommandResponse.ResponseReceived += responseReceived;

            App.ServerCommandResponse.SendCommand(pingCommand);

            var pingResponseReceived = App.ServerCommandResponse.WaitForServerResponse(pingCommand.Token, TimeSpan.FromSeconds(15));

            // A timeout becomes an ErrorResponse with code -1 and the timeout text, so
            // ProcessPingResponse handles it like any other failure.
            PingResponse = pingResponseReceived ? response : new ErrorResponse(-1, EditHardwareResources.ErrorTimeout);

            // Removing the handler stops it from seeing later replies.
            App.ServerCommandResponse.ResponseReceived -= responseReceived;
        }

        private void ExecuteSetNetworkSettings()
        {
            // All three text values are trimmed before sending, matching the trimmed address used
            // for the new URI.
            var setNetworkSettingsCommand = new SetHardwareNetworkSettingsCommand(
                HardwareId,
                txtIpAddress.Text.Trim(),
                null,
                txtGateway.Text.Trim(),
                txtMask.Text.Trim());

            ResponseBase response = null;

            EventHandler<ResponseReceivedEventArgs> responseReceived = (s, eventArgs) =>
            {
                if (eventArgs.Response?.Token == setNetworkSettingsCommand.Token)
                {
                    response = eventArgs.Response;
                }
            };

            App.ServerCommandResponse.ResponseReceived += responseReceived;

            App.ServerCommandResponse.SendCommand(setNetworkSettingsCommand);

            // 65 seconds timeout is used because upon the LAN changes the Hardware device may reset.
            var setNetworkSettingsResponseReceived = App.ServerCommandResponse.WaitForServerResponse(setNetworkSettingsCommand.Token, TimeSpan.FromSeconds(65));

            // A timeout is turned into the same kind of ErrorResponse as in ExecutePing, so the
            // error message shows the timeout text.
            SetNetworkSettingsResponse = setNetworkSettingsResponseReceived ? response : new ErrorResponse(-1, EditHardwareResources.ErrorTimeout);

            App.ServerCommandResponse.ResponseReceived -= responseReceived;
        }

        /// <summary>
        /// Releases the designer container when disposing, then the form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls with texts and layout from the form's resources; the combo is a
        /// DropDownList, so only the two added versions can be chosen, and the three error labels
        /// use a red foreground.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(DialogNetworkSettings));
            btnApply = new Button();
            btnClose = new Button();
            flowPanelControlButtons = new FlowLayoutPanel();
            lblIpVersion = new Label();
            lblIpAddress = new Label();
            lblGateway = new Label();
            lblMask = new Label();
            cbIpVersion = new ComboBox();
            txtIpAddress = new TextBox();
            txtGateway = new TextBox();
            txtMask = new TextBox();
            btnPing = new Button();
            lblIpAddressError = new Label();
            lblGatewayError = new Label();
            lblMaskError = new Label();
            flowPanelControlButtons.SuspendLayout();
            SuspendLayout();

            resources.ApplyResources(btnApply, "btnApply");
            btnApply.Name = "btnApply";
            btnApply.UseVisualStyleBackColor = true;
            btnApply.Click += OnApplyButtonClick;

            resources.ApplyResources(btnClose, "btnClose");
            btnClose.Name = "btnClose";
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += OnCloseButtonClicked;

            resources.ApplyResources(flowPanelControlButtons, "flowPanelControlButtons");
            flowPanelControlButtons.Controls.Add(btnClose);
            flowPanelControlButtons.Controls.Add(btnApply);
            flowPanelControlButtons.Name = "flowPanelControlButtons";

            resources.ApplyResources(lblIpVersion, "lblIpVersion");
            lblIpVersion.Name = "lblIpVersion";

            resources.ApplyResources(lblIpAddress, "lblIpAddress");
            lblIpAddress.Name = "lblIpAddress";

            resources.ApplyResources(lblGateway, "lblGateway");
            lblGateway.Name = "lblGateway";

            resources.ApplyResources(lblMask, "lblMask");
            lblMask.Name = "lblMask";

            cbIpVersion.DropDownStyle = ComboBoxStyle.DropDownList;
            cbIpVersion.FormattingEnabled = true;
            resources.ApplyResources(cbIpVersion, "cbIpVersion");
            cbIpVersion.Name = "cbIpVersion";

            resources.ApplyResources(txtIpAddress, "txtIpAddress");
            txtIpAddress.Name = "txtIpAddress";

            resources.ApplyResources(txtGateway, "txtGateway");
            txtGateway.Name = "txtGateway";

            resources.ApplyResources(txtMask, "txtMask");
            txtMask.Name = "txtMask";

            resources.ApplyResources(btnPing, "btnPing");
            btnPing.Name = "btnPing";
            btnPing.UseVisualStyleBackColor = true;
            btnPing.Click += OnPingButtonClick;

            resources.ApplyResources(lblIpAddressError, "lblIpAddressError");
            lblIpAddressError.ForeColor = Color.FromArgb(250, 74, 52);
            lblIpAddressError.Name = "lblIpAddressError";

            resources.ApplyResources(lblGatewayError, "lblGatewayError");
            lblGatewayError.ForeColor = Color.FromArgb(250, 74, 52);
            lblGatewayError.Name = "lblGatewayError";

            resources.ApplyResources(lblMaskError, "lblMaskError");
            lblMaskError.ForeColor = Color.FromArgb(250, 74, 52);
            lblMaskError.Name = "lblMaskError";

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(lblMaskError);
            Controls.Add(lblGatewayError);
            Controls.Add(lblIpAddressError);
            Controls.Add(btnPing);
            Controls.Add(txtMask);
            Controls.Add(txtGateway);
            Controls.Add(txtIpAddress);
            Controls.Add(cbIpVersion);
            Controls.Add(lblMask);
            Controls.Add(lblGateway);
            Controls.Add(lblIpAddress);
            Controls.Add(lblIpVersion);
            Controls.Add(flowPanelControlButtons);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DialogNetworkSettings";
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            Load += DialogNetworkSettings_Load;
            flowPanelControlButtons.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
