/*
 * Tab page that edits a recorder address and a credentials setting on one hardware item.
 * AcceptControls keeps the hardware, RefreshData fills the text boxes from its settings, text
 * edits mark the page dirty, and ValidateAndSave writes both settings back. Credentials are stored
 * as one string, "username:password". The check button sends the saved address to the server and
 * shows whether the recorder is registered.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Vms.Utilities.Oem;
using OemResources = VideoOS.Common.Integration.OemResources;

namespace VideoOS.Administration.AddIn
{
    public partial class UserControlExternalRecorder : TabPluginUserControlRecorder
    {        
        /// <summary>
        /// True while RefreshData fills the text boxes, so the TextChanged handlers do not call
        /// SetDirty.
        /// </summary>
        private bool _loading;
        private const string id = "ExternalRecorder";

        /// <summary>
        /// Set only by AcceptControls; stays null until a selection is accepted.
        /// </summary>
        protected IPHardware Hardware { get; set; }

        public override string ID
        {
            get { return id; }
        }

        public UserControlExternalRecorder()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Accepts the selection when it is a single hardware with the required permissions and settings.
        /// </summary>
        public override bool AcceptControls(Device[] devices, IPHardware[] hardware, Recorder[] recorders, DeviceGroup[] deviceGroups)
        {
            // Only a selection made of exactly one hardware item is accepted: devices, recorders
            // and device groups must all be null. The user also needs write permission, and both
            // settings must exist.
            if (devices == null && hardware != null && recorders == null &&
                deviceGroups == null && hardware.Length == 1
                && RequiredPermissionsPresent(hardware[0])
                && RequiredSettingsPresent(hardware[0]))
            {
                Hardware = hardware[0];
                return true;
            }

            return false;
        }

        public override void Activate()
        {
            RefreshData();
        }

        public override bool ValidateAndSave()
        {
            //Validate data
            HideValidation();
            HideCheckStatus();

            // With no hardware nothing is written, yet the page still reports success.
            if (Hardware != null)
            {
                // Stays empty when both boxes are blank, so saving then stores empty credentials.
                string userName = string.Empty;
                // Filling in either box makes both required.
                if (PasswordPresent() || UserNamePresent())
                {
                    if (!ValidateCredentials())
                    {
                        return false;
                    }
                    else
                    {
                        // The colon is the separator, so user "admin" and password "p:w" are
                        // stored as "admin:p:w".
                        userName = string.Format(CultureInfo.InvariantCulture, "{0}:{1}", txtRecorderUserName.Text, txtRecorderPassword.Text);
                    }
                }

                Hardware.Settings.UpdateByTypeId("hardware", TypeReferenceIds.RecorderAddress.ToString(), txtRecorderAddress.Text);
                Hardware.Settings.UpdateByTypeId("hardware", TypeReferenceIds.RecorderCredentials.ToString(), userName);
            }

            return true;
        }

        private void HideValidation()
        {
            labelUserNameValidation.Hide();
            labelPasswordValidation.Hide();
        }

        private void HideCheckStatus()
        {
            labelCheckRegistrationResult.Hide();
        }

        private void ShowCheckStatus(string status, bool isError)
        {
            labelCheckRegistrationResult.ForeColor = isError ? System.Drawing.Color.Red : System.Drawing.SystemColors.ControlText;
            labelCheckRegistrationResult.Text = status;
            labelCheckRegistrationResult.Show();
        }

        private bool PasswordPresent() => !string.IsNullOrWhiteSpace(txtRecorderPassword.Text);

        private bool UserNamePresent() => !string.IsNullOrWhiteSpace(txtRecorderUserName.Text);

        /// <summary>
        /// Checks run in order and stop at the first failure: missing user name, missing password,
        /// then a colon in the user name. A colon is rejected only there, because RefreshData
        /// splits at the first colon.
        /// </summary>
        private bool ValidateCredentials()
        {
            if (!UserNamePresent())
            {
                labelUserNameValidation.Text = Properties.AddInResources.ExternalRecorderValidationUserNameRequired;
                labelUserNameValidation.Show();
                return false;
            }

            if (!PasswordPresent())
            {
                labelPasswordValidation.Text = Properties.AddInResources.ExternalRecorderValidationPasswordRequired;
                labelPasswordValidation.Show();
                return false;
            }

            if (txtRecorderUserName.Text.Contains(":"))
            {
                labelUserNameValidation.Text = Properties.AddInResources.ExternalRecorderValidationInvalidCharacter;
                labelUserNameValidation.Show();
                return false;
            }

            return true;
        }

        public override void RefreshData()
        {
            try
            {
                // Set before the boxes are cleared, because Clear also raises TextChanged. The
                // finally block resets it even if loading throws.
                _loading = true;

                HideValidation();
                HideCheckStatus();

                if (Hardware != null)
                {
                    // Cleared first so that stored credentials without a colon leave both boxes
                    // empty rather than showing stale values.
                    txtRecorderAddress.Clear();
                    txtRecorderPassword.Clear();
                    txtRecorderUserName.Clear();

                    string address = DefinitionUtility.GetCapabilityDisplayValue(Hardware.Definition, Hardware.Settings, TypeReferenceIds.RecorderAddress);
                    string userName = DefinitionUtility.GetCapabilityDisplayValue(Hardware.Definition, Hardware.Settings, TypeReferenceIds.RecorderCredentials);
                    // The split is limited to two parts: "admin:p:w" gives "admin" and "p:w". A
                    // value with no colon gives one part, so the credential boxes stay blank.
                    var userCredentials = userName.Split(new[] { ':' }, 2);
                    if (userCredentials.Length == 2)
                    {
                        txtRecorderUserName.Text = userCredentials[0];
                        txtRecorderPassword.Text = userCredentials[1];
                    }

                    txtRecorderAddress.Text = address;
                }
            }
            finally
            {
                _loading = false;
            }
        }

        private static bool RequiredSettingsPresent(IPHardware hardware)
        {
            // Both settings must exist under the "hardware" section, or AcceptControls rejects the
            // hardware.
            return hardware.Settings.GetSettingEntryByTypeId("hardware", TypeReferenceIds.RecorderAddress.ToString()) != null
                && hardware.Settings.GetSettingEntryByTypeId("hardware", TypeReferenceIds.RecorderCredentials.ToString()) != null;
        }

        private static bool RequiredPermissionsPresent(IPHardware hardware)
        {
            // Requires GENERIC_WRITE permission on this hardware's ID.
            return StaticApp.App.HasHardwarePermission("GENERIC_WRITE", hardware.ID.ToString());
        }

        private void txtRecorderUserName_TextChanged(object sender, EventArgs e)
        {
            if (!_loading)
            {
                SetDirty();
            }
        }

        private void txtRecorderPassword_TextChanged(object sender, EventArgs e)
        {
            if (!_loading)
            {
                SetDirty();
            }
        }

        private void txtRecorderAddress_TextChanged(object sender, EventArgs e)
        {
            if (!_loading)
            {
                SetDirty();
            }
        }

        private void buttonCheckRegistration_Click(object sender, EventArgs e)
        {
            // Unsaved edits block the check, so the address sent from the text box always matches
            // the saved setting.
            if (IsDirty)
            {
                Utils.ShowMessageOKButton(OemResources.Instance.Manager.ApplicationName, Properties.AddInResources.ExternalRecorderValidationCheckUnsavedChangesMessage, this);
                return;
            }

            var command = new CheckExternalRecorderRegistrationCommand(Hardware.ID, txtRecorderAddress.Text);
            // The collector is disposed when the method returns, after the cursor is restored.
            using var responseCollector = new ResponseCollector(StaticApp.App.ServerCommandResponse);
            var originalCursor = Cursor.Current;    // remember your original mouse cursor!
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                responseCollector.SendCommand(command);
                // Waits at most ten seconds. A null result or any response that is not a
                // BoolResponse falls to the default branch and shows the error text.
                var response = responseCollector.GetNextResponse(TimeSpan.FromSeconds(10));
                switch (response)
                {
                    case BoolResponse br when br.Value:
                        ShowCheckStatus(Properties.AddInResources.ExternalRecorderValidationCheckRegistered, false);
                        break;

                    case BoolResponse br when !br.Value:
                        ShowCheckStatus(Properties.AddInResources.ExternalRecorderValidationCheckNotRegistered, true);
                        break;

                    default:
                        ShowCheckStatus(Properties.AddInResources.ExternalRecorderValidationCheckError, true);
                        break;
                }
            }
            catch (ServerCommunicationException)
            {
                //failed to communicate with server
                ShowCheckStatus(Properties.AddInResources.ExternalRecorderValidationCheckError, true);
            }
            finally
            {
                // The cursor is restored in every case, including exceptions other than
                // ServerCommunicationException, which still propagate.
                Cursor.Current = originalCursor;
            }
        }
    }
}
