/*
 * Shows a dialog that creates a recording storage on a recording server or edits an existing one,
 * covering name, path, retention, maximum size, signing and encryption. The caller sets Mode, plus
 * RecordingServer for Add or RecordingStorage for Edit, before showing it. Load fills the
 * drop-downs and converts the stored minutes and size into the units the controls show. The
 * encryption drop-down and password button gather passwords into private fields, with _loading
 * muting those handlers while Load fills the controls. The OK click validates input, warns about
 * long retention, then creates or updates the storage, may move it, and finally applies encryption
 * and password changes using the gathered passwords.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

using Infragistics.Shared;
using Infragistics.Win;

using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn.RecorderAddIn.MediaStorage
{
    /// <summary>
    /// The outcome is reported through DialogResult; after a successful Add, RecordingStorage holds
    /// the newly created storage.
    /// </summary>
    public class DialogRecordingStorageSettings : HelpForm
    {
        internal enum RetentionItemUnit
        {
            Days,
            Hours
        };

        /// <summary>
        /// Retention drop-down entry pairing the shown text with its unit; ToString supplies the
        /// text the combo box displays.
        /// </summary>
        internal class RetentionItem
        {
            public string DisplayName { get; private set; }
            public RetentionItemUnit Unit { get; private set; }

            public RetentionItem(string displayName, RetentionItemUnit unit)
            {
                DisplayName = displayName;
                Unit = unit;
            }

            public override string ToString()
            {
                return DisplayName;
            }

            /// <summary>
            /// Also matches a bare RetentionItemUnit, and the code passes bare enum values to
            /// Items.IndexOf relying on this to find the matching entry.
            /// </summary>
            public override bool Equals(object obj)
            {
                var other = obj as RetentionItem;
                if (obj is RetentionItemUnit)
                {
                    if (((RetentionItemUnit)obj) == Unit)
                        return true;
                }
                else
                {
                    if (other != null && other.Unit == Unit)
                        return true;
                }

                return false;
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        };

        /// <summary>
        /// Encryption drop-down entry pairing the shown text with a StorageEncryptionMethod.
        /// </summary>
        private class EncryptionMethodItem
        {
            public string DisplayName { get; private set; }
            public StorageEncryptionMethod EncryptionMethod { get; private set; }

            public EncryptionMethodItem(string displayName, StorageEncryptionMethod encryptionMethod)
            {
                DisplayName = displayName;
                EncryptionMethod = encryptionMethod;
            }

            public override string ToString()
            {
                return DisplayName;
            }

            /// <summary>
            /// As with RetentionItem, a bare StorageEncryptionMethod also matches, so Items.IndexOf
            /// can be called with the enum value alone.
            /// </summary>
            public override bool Equals(object obj)
            {
                var other = obj as EncryptionMethodItem;
                if (obj is StorageEncryptionMethod)
                {
                    if (((StorageEncryptionMethod)obj) == EncryptionMethod)
                        return true;
                }
                else
                {
                    if (other != null && other.EncryptionMethod == EncryptionMethod)
                        return true;
                }

                return false;
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        };

        /// <summary>
        /// Mode defaults to Edit, so a caller that wants Add must set it before the form loads; the
        /// logo images set here replace those loaded from resources by InitializeComponent.
        /// </summary>
        public DialogRecordingStorageSettings(): base()
        {
            InitializeComponent();

            logoHorizontalResizable.Logo = OemResources.Instance.Manager.WizardSmallLogo;
            logoHorizontalResizable.BackgroundImage = OemResources.Instance.Manager.WizardSmallTopBar;
            Mode = DialogMode.Edit;
        }

        /// <summary>
        /// Set once a password dialog returns OK; from then on the encryption handler stops
        /// prompting for a new password, and the OK click may change the storage password.
        /// </summary>
        private bool _passwordChanged;
        /// <summary>
        /// New and current passwords from the password dialogs, kept until the OK click passes them
        /// to the storage's encryption calls.
        /// </summary>
        private string _passwordNew;
        private string _passwordOld;
        /// <summary>
        /// True while Load fills the controls, so change handlers that would open dialogs return
        /// early.
        /// </summary>
        private bool _loading;
        /// <summary>
        /// Retention in minutes as it was at load time, before any rounding for display; the
        /// reduce-retention warning compares against it.
        /// </summary>
        private int originalRetainMinutes;

        public DialogMode Mode { get; set; }
        public RecordingServer RecordingServer { get; set; }
        public RecordingStorage RecordingStorage { get; set; }
        /// <summary>
        /// When true, an Edit that lowers retention below its value at load time asks for
        /// confirmation.
        /// </summary>
        public bool ShowWarningOnReduceRetentionTime { get; set; }

        private void DialogRecordingStorageSettings_Load(object sender, EventArgs e)
        {
            _loading = true;

            if (Mode == DialogMode.Add && RecordingServer == null)
                throw new InvalidOperationException("A recording server must be set, when state of dialog is set to Add");

            if (Mode == DialogMode.Edit && RecordingStorage == null)
                throw new InvalidOperationException("A recording storage must be set, when state of dialog is set to Edit");

            // Items must be added before any SelectedIndex is set below, because positions are
            // looked up with Items.IndexOf.
            retentionUnitDropDown.Items.Add(new RetentionItem(AddInResources.RecordingSettingsDays, RetentionItemUnit.Days));
            retentionUnitDropDown.Items.Add(new RetentionItem(AddInResources.RecordingSettingsHours, RetentionItemUnit.Hours));

            encryptionDropDown.Items.Add(new EncryptionMethodItem(AddInResources.RecordingSettingsEncryptionNone, StorageEncryptionMethod.None));
            encryptionDropDown.Items.Add(new EncryptionMethodItem(AddInResources.RecordingSettingsEncryptionLight, StorageEncryptionMethod.Light));
            encryptionDropDown.Items.Add(new EncryptionMethodItem(AddInResources.RecordingSettingsEncryptionStrong, StorageEncryptionMethod.Strong));

            int retainMinutes = 0;
            long maxSize = 0;

            switch (Mode)
            {
                case DialogMode.Add:
                    // Seven days is 10080 minutes, which the code below shows as 7 Days.
                    retainMinutes = (int)TimeSpan.FromDays(7).TotalMinutes;
                    // 1024 * 1000 = 1,024,000; the size up-down works in units of 1024 of MaxSize,
                    // so it shows 1000.
                    maxSize = 1024l * 1000;
                    nameTextBox.Text = GetDefaultName();
                    pathTextBox.Text = String.Empty;
                    // Setting SelectedIndex fires EncryptionDropDown_SelectedIndexChanged, which
                    // returns at once because _loading is still true.
                    encryptionDropDown.SelectedIndex = encryptionDropDown.Items.IndexOf(StorageEncryptionMethod.None);
                    break;
                case DialogMode.Edit:
                    retainMinutes = RecordingStorage.RetainMinutes;
                    maxSize = RecordingStorage.MaxSize; 
                    nameTextBox.Text = RecordingStorage.Name;
                    pathTextBox.Text = RecordingStorage.Path;
                    databaseSigning.Checked = RecordingStorage.Signing;
                    encryptionDropDown.SelectedIndex = encryptionDropDown.Items.IndexOf(RecordingStorage.Encryption);
                    break;
            }

            // Values below 1024 would give 0, which is under the up-down minimum of 1, so 1 is
            // shown instead; otherwise integer division drops any remainder, e.g. 1500 shows 1.
            if (maxSize < 1024)
                maximumSizeUpDown.Value = 1;
            else
                maximumSizeUpDown.Value = maxSize / 1024;

            // Prefers whole days, then whole hours: 2880 minutes gives 2 Days and 300 gives 5
            // Hours. Any other value is cut down to whole hours with a floor of 1, so 90 gives 1
            // Hour and 30 also gives 1 Hour.
            if (retainMinutes % (60 * 24) == 0)
            {
                retentionTimeUpDown.Value = retainMinutes / (60 * 24);
                retentionUnitDropDown.SelectedIndex = retentionUnitDropDown.Items.IndexOf(RetentionItemUnit.Days);
            }
            else if (retainMinutes % 60 == 0)
            {
                retentionTimeUpDown.Value = retainMinutes / 60;
                retentionUnitDropDown.SelectedIndex = retentionUnitDropDown.Items.IndexOf(RetentionItemUnit.Hours);
            }
            else
            {
                retentionTimeUpDown.Value = Math.Max(retainMinutes / 60, 1);
                retentionUnitDropDown.SelectedIndex = retentionUnitDropDown.Items.IndexOf(RetentionItemUnit.Hours);
            }

            // Holds the unrounded minutes, so with 90 stored minutes and 1 Hour shown, saving
            // unchanged yields 60 and counts as a reduction.
            originalRetainMinutes = retainMinutes;
            _loading = false;

            // Runs after _loading is cleared and enables the password button according to the
            // chosen method.
            UpdateControls();
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            // Name and path are checked after trimming; the name is saved as typed, while the path
            // is trimmed wherever it is used.
            if (string.IsNullOrEmpty(nameTextBox.Text.Trim()))
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxRecordingSettingsNameIsEmpty, this);
                nameTextBox.Focus();
                return;
            }

            if (String.IsNullOrEmpty(pathTextBox.Text.Trim()))
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxRecordingSettingsPathIsEmpty, this);
                pathTextBox.Focus();
                return;
            }

            // Runs for both modes before anything is saved; when RecordingStorage is null, as in
            // Add mode unless the caller set it, only the new retention is checked against seven
            // days.
            if (!ShouldProceedAfterRetentionWarning(CalculateRetainMinutes(), RecordingStorage))
            {
                return;
            }

            bool modified = false;
            // Read once here, because the Add branch creates the storage without encryption and
            // the shared block after the switch applies it.
            var encryption = ((EncryptionMethodItem)encryptionDropDown.SelectedItem).EncryptionMethod;
            switch (Mode)
            {
                case DialogMode.Add:
                    var recordingStorage = new RecordingStorage(RecordingServer, pathTextBox.Text.Trim());
                    recordingStorage.RetainMinutes = CalculateRetainMinutes();
                    recordingStorage.MaxSize = (long) maximumSizeUpDown.Value*1024;
                    recordingStorage.Signing = databaseSigning.Checked;
                    recordingStorage.Name = nameTextBox.Text;
                    try
                    {
                        // A rethrow is decided by ShowExceptionCheck4Rethrow; otherwise the dialog
                        // closes as Cancel and no encryption is attempted.
                        recordingStorage.Create();
                    }
                    catch (VmoException vmoEx)
                    {
                        if (StaticApp.App.ShowExceptionCheck4Rethrow(vmoEx))
                            throw;
                        DialogResult = DialogResult.Cancel;
                        return;
                    }
                    // From here on RecordingStorage is the new storage, so the encryption block
                    // below compares against its settings.
                    RecordingStorage = recordingStorage;
                    break;

                case DialogMode.Edit:
                    // Compares against originalRetainMinutes from Load, not the storage's current
                    // value.
                    if (ShowWarningOnReduceRetentionTime && CalculateRetainMinutes() < originalRetainMinutes)
                    {
                        DialogResult res = Utils.ShowMessageYesNoButtons(
                            Forms.DialogConfirmReduceRetentionTimeTitle,
                            Forms.DialogConfirmReduceRetentionTimeMessage + "\n" + Forms.DoYouWantToContinue, 
                            MessageBoxIcon.Warning, 
                            MessageBoxDefaultButton.Button2,
                            this);
                        if (res != DialogResult.Yes)
                        {
                            // DialogResult None leaves the dialog open for further edits.
                            DialogResult = DialogResult.None;
                            return;
                        }
                    }

                    //On change of encryption method with new path, the server reject the request and that's why both shouldn't 
                    if (!string.Equals(RecordingStorage.Path, pathTextBox.Text.Trim(), StringComparison.OrdinalIgnoreCase) &&
                        encryption != RecordingStorage.Encryption)
                    {
                        Utils.ShowMessageAsInformation(
                            OemResources.Instance.Manager.ApplicationName, 
                            AddInResources.MsgBoxMultipleRecordingSettingsChangesIsNotPossible, 
                            this);
                        encryptionDropDown.Focus();
                        return;
                    }

                    // Each field is written only when it differs, and modified records whether a
                    // single Update call is needed.
                    if (RecordingStorage.RetainMinutes != CalculateRetainMinutes())
                    {
                        RecordingStorage.RetainMinutes = CalculateRetainMinutes();
                        modified = true;
                    }
                    if (RecordingStorage.MaxSize != (long)maximumSizeUpDown.Value * 1024)
                    {
                        RecordingStorage.MaxSize = (long)maximumSizeUpDown.Value * 1024;
                        modified = true;
                    }
                    if (RecordingStorage.Signing != databaseSigning.Checked)
                    {
                        RecordingStorage.Signing = databaseSigning.Checked;
                        modified = true;
                    }
                    if (RecordingStorage.Name != nameTextBox.Text)
                    {
                        RecordingStorage.Name = nameTextBox.Text;
                        modified = true;
                    }
                   
                    if (modified)
                    {
                        try
                        {
                            RecordingStorage.Update();
                        }
                        catch (VmoException vmoEx)
                        {
                            // Undo is called on the edited storage before the error is reported.
                            RecordingStorage.Undo();
                            if (StaticApp.App.ShowExceptionCheck4Rethrow(vmoEx))
                                throw;
                            DialogResult = DialogResult.Cancel;
                            return;
                        }
                    }

                    // Runs after Update, so the other settings are already saved whether the move
                    // is declined, succeeds or fails.
                    if (!string.Equals(RecordingStorage.Path, pathTextBox.Text.Trim(), StringComparison.OrdinalIgnoreCase))
                    {
                        try
                        {
                            var moveRes = Utils.ShowMessageYesNoButtons(
                                Forms.DialogConfirmMoveRecordingTitle,
                                Forms.DialogConfirmMoveRecordingMessage, 
                                MessageBoxIcon.Warning, 
                                MessageBoxDefaultButton.Button2, 
                                this);
                            if (moveRes == DialogResult.Yes)
                            {
                                RecordingStorage.Move(pathTextBox.Text.Trim());
                            }
                        }
                        catch (VmoException vmoEx)
                        {
                            var message = String.Format(
                                CultureInfo.CurrentUICulture, 
                                AddInResources.MsgBoxRecordingStorageMoveFailed, vmoEx.Message);
                            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, message, this);

                            // When other settings were already saved, a failed move falls through
                            // to the encryption step and the dialog still closes with OK.
                            if (!modified)
                            {
                                DialogResult = DialogResult.Cancel;
                                return;
                            }
                        }
                    }

                    break;
            }

            try
            {
                // Marks that EnableEncryption has just used _passwordNew, so the password-change
                // step below is skipped.
                var encryptionEnabled = false;
                if (encryption != RecordingStorage.Encryption)
                {
                    // Branches on the method stored on the storage: an encrypted storage needs the
                    // current password to disable or switch methods, while an unencrypted one is
                    // enabled with the new password.
                    if (IsEncryptionEnabledInCurrentConfig())
                    {
                        if (encryption == StorageEncryptionMethod.None)
                            RecordingStorage.DisableEncryption(_passwordOld);
                        else
                            RecordingStorage.ChangeEncryptionMethod(encryption, _passwordOld);
                    }
                    else
                    {
                        RecordingStorage.EnableEncryption(encryption, _passwordNew);
                        encryptionEnabled = true;
                    }
                }

                // Applies a password change made through the dialogs when the storage stays
                // encrypted and encryption was not just enabled.
                if (encryption != StorageEncryptionMethod.None && _passwordChanged && !encryptionEnabled)
                    RecordingStorage.ChangeEncryptionPassword(_passwordOld, _passwordNew);
            }
            catch (VmoException vmoEx)
            {
                // Errors not rethrown are only shown; the dialog still closes with OK after them.
                if (StaticApp.App.ShowExceptionCheck4Rethrow(vmoEx))
                    throw;
            }

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Shows warning if the retention time is increased and that can lead to non GPDR compliance installation.
        /// </summary>
        /// <param name="newStorageRetentionTimeMinutes">The retain time of the new storage to set</param>
        /// <param name="recordingStorage">The storage in reference</param>
        /// <returns>True if should proceed with saving, else false.</returns>
        private static bool ShouldProceedAfterRetentionWarning(int newStorageRetentionTimeMinutes, RecordingStorage recordingStorage)
        {
            // Without a storage only the new retention counts; seven days or less passes silently,
            // e.g. 10080 minutes, while 10081 brings up the warning.
            if (recordingStorage == null)
            {                
                if (TimeSpan.FromMinutes(newStorageRetentionTimeMinutes) <= TimeSpan.FromDays(7)) 
                    return true;

                return ShowRetentionWarning() == DialogResult.Yes;
            }
            
            // An unchanged retention never warns, even if it is above seven days.
            if (newStorageRetentionTimeMinutes == recordingStorage.RetainMinutes)
            {
                return true;
            }            

            // When archive storages exist, their longest retention is checked instead of the new
            // value: new 30 days with archives at most 3 days passes, while new 3 days with an
            // archive at 14 days warns.
            var maxArchiveRetentionTime = FindMaxArchiveRetention(recordingStorage.ArchiveStorages);

            var storeMaxRetainTimeMinutes =
                maxArchiveRetentionTime != TimeSpan.Zero
                    ? maxArchiveRetentionTime
                    : TimeSpan.FromMinutes(newStorageRetentionTimeMinutes);
                                    
            if (storeMaxRetainTimeMinutes <= TimeSpan.FromDays(7))
            {
                return true;
            }

            return ShowRetentionWarning() == DialogResult.Yes;
        }

        /// <summary>
        /// Returns TimeSpan.Zero when the collection is null or empty, which the caller reads as no
        /// archives.
        /// </summary>
        private static TimeSpan FindMaxArchiveRetention(ArchiveStorageCollection archiveStorageCollection)
        {
            int archiveRetentionTime = 0;

            if (archiveStorageCollection != null && archiveStorageCollection.Any())
            {
                archiveRetentionTime = archiveStorageCollection.Max(a => a.RetainMinutes);
            }

            return TimeSpan.FromMinutes(archiveRetentionTime);
        }

        public static DialogResult ShowRetentionWarning()
        {
            // Formatted with the invariant culture, filling the product name and privacy guide
            // address into the resource text.
            var message = String.Format(CultureInfo.InvariantCulture,
                Properties.Resources.GdprRetentionWarningMessage,
                OemResources.Instance.App.ProductNameWithoutCompany,
                OemResources.Instance.App.PrivacyGuideUrl);

            int linkPosition = 0;
            int linkLength = 0;
            // Locates the address inside the message so the box can render it as a link; with no
            // address both stay 0, and if it is absent from the text IndexOf returns -1.
            if (!string.IsNullOrEmpty(OemResources.Instance.App.PrivacyGuideUrl))
            {
                linkPosition = message.IndexOf(OemResources.Instance.App.PrivacyGuideUrl,
                    StringComparison.Ordinal);
                linkLength = OemResources.Instance.App.PrivacyGuideUrl.Length;
            }

            // Being static, it has no dialog instance, so the currently active form is used as the
            // owner.
            return Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName,
                message, OemResources.Instance.App.PrivacyGuideUrl,
                linkPosition, linkLength, MessageBoxIcon.Warning, Form.ActiveForm);
        }

        private void HelpButton_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }

        /// <summary>
        /// Also passed to every child dialog opened from here, so they share this help topic.
        /// </summary>
        protected override string GetHelpTopic()
        {
            return "DialogRecordingStorageSettings";
        }

        /// <summary>
        /// Add mode opens the password dialog for the selected method; Edit mode opens it for the
        /// existing storage. In both, OK replaces both password fields and marks the password as
        /// changed.
        /// </summary>
        private void SetPasswordButton_Click(object sender, EventArgs e)
        {
            if (Mode == DialogMode.Add)
            {
                var encryption = ((EncryptionMethodItem)encryptionDropDown.SelectedItem).EncryptionMethod;
                using (var dialog = new DialogSetPassword(GetHelpTopic(), encryption))
                {
                    dialog.Mode = DialogMode.Add;
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        _passwordChanged = true;
                        _passwordNew = dialog.PasswordNew;
                        _passwordOld = dialog.PasswordOld;

                        UpdateControls();
                    }
                }
            }
            else if (Mode == DialogMode.Edit)
            {
                using (var dialog = new DialogSetPassword(GetHelpTopic(), RecordingStorage))
                {
                    dialog.Mode = DialogMode.Edit;
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        _passwordChanged = true;
                        _passwordNew = dialog.PasswordNew;
                        _passwordOld = dialog.PasswordOld;

                        UpdateControls();
                    }
                }
            }
        }

        /// <summary>
        /// The server whose folders are browsed comes from the edited storage in Edit mode, or from
        /// RecordingServer in Add mode; its Name and Id feed the browser.
        /// </summary>
        private void BrowsePathButton_Click(object sender, EventArgs e)
        {
            using (var dialog = new DialogServerFolderBrowser(GetHelpTopic()))
            {
                RecordingServer recorder = null;
                if(Mode == DialogMode.Edit)
                    recorder = RecordingStorage.RecordingServer;
                else if(Mode == DialogMode.Add)
                    recorder = RecordingServer;

                dialog.ShowNewFolderButton = true;
                dialog.SelectedPath = pathTextBox.Text.Trim();
                dialog.ServerName = recorder.Name;
                dialog.FileSystemLoader = new RecordingServerFileSystemLoader(recorder.Id);

                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    pathTextBox.Text = dialog.SelectedPath;
                }
            }
        }

        /// <summary>
        /// In Add mode, choosing an encrypted method asks for a password once; in Edit mode,
        /// changing away from the stored method asks for the current password if the storage is
        /// encrypted, or for a new one if not. Cancelling any prompt resets the selection.
        /// </summary>
        private void EncryptionDropDown_SelectedIndexChanged(object sender, EventArgs e)
        {
            // to avoid problemns on Dialog.Load()
            if (_loading)
                return;

            var encryption = ((EncryptionMethodItem)encryptionDropDown.SelectedItem).EncryptionMethod;
            if (Mode == DialogMode.Add)
            {
                if (encryption != StorageEncryptionMethod.None && !_passwordChanged)
                {
                    using (var dialog = new DialogSetPassword(GetHelpTopic(), encryption))
                    {
                        dialog.Mode = DialogMode.Add;
                        if (dialog.ShowDialog() == DialogResult.OK)
                        {
                            _passwordChanged = true;
                            _passwordNew = dialog.PasswordNew;
                            _passwordOld = dialog.PasswordOld;
                        }
                        else
                        {
                            // Resetting SelectedIndex raises this handler again, but with None
                            // chosen no further prompt opens.
                            encryptionDropDown.SelectedIndex = encryptionDropDown.Items.IndexOf(StorageEncryptionMethod.None);
                        }
                    }
                }
            }
            else if (Mode == DialogMode.Edit)
            {
                if (encryption != RecordingStorage.Encryption)
                {
                    // Only the current password is collected here; the chosen method is applied in
                    // the OK click.
                    if (IsEncryptionEnabledInCurrentConfig() && _passwordOld == null)
                    {
                        // we need current password to 
                        using (var dialog = new DialogChangeEncryptionMethod(GetHelpTopic()))
                        {
                            dialog.RecordingStorage = RecordingStorage;
                            if (dialog.ShowDialog() == DialogResult.OK)
                            {
                                _passwordOld = dialog.Password;
                            }
                            else
                            {
                                // Reverts to the stored method, which re-enters this handler with
                                // no change and so opens no dialog.
                                encryptionDropDown.SelectedIndex = encryptionDropDown.Items.IndexOf(RecordingStorage.Encryption);
                            }
                        }
                    }
                    else if (encryption != StorageEncryptionMethod.None && !_passwordChanged)
                    {
                        using (var dialog = new DialogSetPassword(GetHelpTopic(), RecordingStorage))
                        {
                            dialog.Mode = DialogMode.Edit;
                            if (dialog.ShowDialog() == DialogResult.OK)
                            {
                                _passwordChanged = true;
                                _passwordNew = dialog.PasswordNew;
                                _passwordOld = dialog.PasswordOld;
                            }
                            else
                            {
                                encryptionDropDown.SelectedIndex = encryptionDropDown.Items.IndexOf(StorageEncryptionMethod.None);
                            }
                        }
                    }
                }
            }

            UpdateControls();
        }

        /// <summary>
        /// Tries 1, 2, 3 and so on in the resource format and returns the first name no storage on
        /// RecordingServer uses, ignoring case; used only in Add mode, where RecordingServer is
        /// set. A GUID-based name is the fallback.
        /// </summary>
        private string GetDefaultName()
        {
            for (var i = 0; i < int.MaxValue; i++)
            {
                var name = String.Format(CultureInfo.CurrentCulture, AddInResources.DefaultStorageNameFormat, i + 1);
                if (!RecordingServer.RecordingStorages.Any(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)))
                    return name;
            }

            return String.Format(CultureInfo.CurrentCulture, AddInResources.DefaultStorageNameFormat, Guid.NewGuid());
        }

        /// <summary>
        /// The set-password button is enabled only when an encrypted method is selected.
        /// </summary>
        private void UpdateControls()
        {
            var encryption = ((EncryptionMethodItem)encryptionDropDown.SelectedItem).EncryptionMethod;
            if (encryption == StorageEncryptionMethod.None)
            {
                setPasswordButton.Enabled = false;
            }
            else
            {
                setPasswordButton.Enabled = true;
            }

            // When signing is not licensed, its label and check box are hidden and the dialog
            // shrinks by the check box height.
            if (!StaticApp.App.FeatureManager.IsFeatureLicensed("RecordingStorageSigning"))
            {
                labelSigning.Visible = false;
                databaseSigning.Visible = false;
                Height -= databaseSigning.Height;
            }

            if (!StaticApp.App.FeatureManager.IsFeatureLicensed("RecordingStorageEncryption"))
            {
                encryptionLabel.Visible = false;
                encryptionDropDown.Visible = false;
                passwordLabel.Visible = false;
                setPasswordButton.Visible = false;

                // Shrinks by the vertical span from the encryption label's top to the password
                // button's bottom, the area the hidden controls took.
                Height -= setPasswordButton.Bottom - encryptionLabel.Top;
            }
        }

        /// <summary>
        /// Converts the up-down value to minutes by the chosen unit: 7 Days gives 7 * 60 * 24 =
        /// 10080, and 5 Hours gives 300. At the up-down maximum of 365000 days the result is
        /// 525,600,000, within int range.
        /// </summary>
        private int CalculateRetainMinutes()
        {
            switch (((RetentionItem)retentionUnitDropDown.SelectedItem).Unit)
            {
                case RetentionItemUnit.Days:
                    return ((int)retentionTimeUpDown.Value) * 60 * 24;
                case RetentionItemUnit.Hours:
                    return ((int)retentionTimeUpDown.Value) * 60;
                default:
                    throw new InvalidArgumentException("Unsupported retention unit");
            }
        }

        /// <summary>
        /// Reads the method saved on the storage, not the drop-down, so it tells whether the server
        /// currently expects an old password.
        /// </summary>
        private bool IsEncryptionEnabledInCurrentConfig()
        {
            return RecordingStorage.Encryption == StorageEncryptionMethod.None ? false : true;
        }

        /// <summary>
        /// When ExtendedPrivacyMasking is licensed and an existing storage gets signing switched
        /// on, warns if any camera using the storage has privacy protection enabled.
        /// </summary>
        private void databaseSigning_CheckStateChanged(object sender, EventArgs e)
        {
            if (!StaticApp.App.FeatureManager.IsFeatureLicensed("ExtendedPrivacyMasking"))
                return;

            if (!_loading && databaseSigning.Checked && Mode != DialogMode.Add)
            {
                bool privacyMaskingEnabled = false;
                try
                {
                    // Only camera devices are checked; each one's privacy settings are refreshed
                    // before being read, and the scan stops at the first enabled one.
                    var devices = RecordingStorage.GetDevicesUsingStorage().Where(device => device.DeviceType == DeviceType.Camera);
                    if (devices != null)
                    {
                        foreach (CameraDevice device in devices)
                        {
                            device.PrivacyProtectionSettings.Refresh();
                            privacyMaskingEnabled = device.PrivacyProtectionSettings.Enabled;
                            if (privacyMaskingEnabled)
                                break;
                        }
                    }
                }
                catch (VmoException)
                {
                    // If the devices cannot be queried, masking is assumed to be on so the warning
                    // is still shown.
                    privacyMaskingEnabled = true;
                }
                catch (ServerCommunicationException)
                {
                    privacyMaskingEnabled = true;
                }
                if (privacyMaskingEnabled)
                {
                    Utils.ShowMessageOKButton(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxRecordingStorageSignatureWarning, this);
                }
            }
          }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires the Click, CheckStateChanged, SelectedIndexChanged and
        /// Load handlers. Retention ranges 1 to 365000 and size 1 to 1073741824 in display units.
        /// Only the cancel button has a DialogResult, so OKButton_Click sets the result itself and
        /// can keep the dialog open.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2240:ImplementISerializableCorrectly")]
        [SuppressMessage("Microsoft.Usage", "CA2229")]
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogRecordingStorageSettings));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.helpButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.recordingGroupBox = new System.Windows.Forms.GroupBox();
            this.labelSigning = new System.Windows.Forms.Label();
            this.databaseSigning = new System.Windows.Forms.CheckBox();
            this.retentionUnitDropDown = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.browsePathButton = new Infragistics.Win.Misc.UltraButton();
            this.retentionTimeUpDown = new System.Windows.Forms.NumericUpDown();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.encryptionLabel = new System.Windows.Forms.Label();
            this.maximumSizeLabel = new System.Windows.Forms.Label();
            this.retentionTimeLabel = new System.Windows.Forms.Label();
            this.pathLabel = new System.Windows.Forms.Label();
            this.setPasswordButton = new System.Windows.Forms.Button();
            this.encryptionDropDown = new System.Windows.Forms.ComboBox();
            this.maximumSizeUpDown = new System.Windows.Forms.NumericUpDown();
            this.pathTextBox = new System.Windows.Forms.TextBox();
            this.nameLabel = new System.Windows.Forms.Label();
            this.nameTextBox = new System.Windows.Forms.TextBox();
            this.logoHorizontalResizable = new LogoHorizontalResizable();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.recordingGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.retentionTimeUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.maximumSizeUpDown)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // helpButton
            // 
            resources.ApplyResources(this.helpButton, "helpButton");
            this.helpButton.Name = "helpButton";
            this.helpButton.UseVisualStyleBackColor = true;
            this.helpButton.Click += new System.EventHandler(this.HelpButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // recordingGroupBox
            // 
            resources.ApplyResources(this.recordingGroupBox, "recordingGroupBox");
            this.recordingGroupBox.Controls.Add(this.labelSigning);
            this.recordingGroupBox.Controls.Add(this.databaseSigning);
            this.recordingGroupBox.Controls.Add(this.retentionUnitDropDown);
            this.recordingGroupBox.Controls.Add(this.label1);
            this.recordingGroupBox.Controls.Add(this.browsePathButton);
            this.recordingGroupBox.Controls.Add(this.retentionTimeUpDown);
            this.recordingGroupBox.Controls.Add(this.passwordLabel);
            this.recordingGroupBox.Controls.Add(this.encryptionLabel);
            this.recordingGroupBox.Controls.Add(this.maximumSizeLabel);
            this.recordingGroupBox.Controls.Add(this.retentionTimeLabel);
            this.recordingGroupBox.Controls.Add(this.pathLabel);
            this.recordingGroupBox.Controls.Add(this.setPasswordButton);
            this.recordingGroupBox.Controls.Add(this.encryptionDropDown);
            this.recordingGroupBox.Controls.Add(this.maximumSizeUpDown);
            this.recordingGroupBox.Controls.Add(this.pathTextBox);
            this.recordingGroupBox.Name = "recordingGroupBox";
            this.recordingGroupBox.TabStop = false;
            // 
            // labelSigning
            // 
            resources.ApplyResources(this.labelSigning, "labelSigning");
            this.labelSigning.Name = "labelSigning";
            // 
            // databaseSigning
            // 
            resources.ApplyResources(this.databaseSigning, "databaseSigning");
            this.databaseSigning.Name = "databaseSigning";
            this.databaseSigning.UseVisualStyleBackColor = true;
            this.databaseSigning.CheckStateChanged += new System.EventHandler(this.databaseSigning_CheckStateChanged);
            // 
            // retentionUnitDropDown
            // 
            this.retentionUnitDropDown.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.retentionUnitDropDown.FormattingEnabled = true;
            resources.ApplyResources(this.retentionUnitDropDown, "retentionUnitDropDown");
            this.retentionUnitDropDown.Name = "retentionUnitDropDown";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // browsePathButton
            // 
            resources.ApplyResources(this.browsePathButton, "browsePathButton");
            appearance1.Image = global::VideoOS.Administration.AddIn.Properties.Resources.folder_open;
            appearance1.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance1.ImageVAlign = Infragistics.Win.VAlign.Middle;
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            resources.ApplyResources(appearance1, "appearance1");
            appearance1.ForceApplyResources = "FontData|";
            this.browsePathButton.Appearance = appearance1;
            this.browsePathButton.Name = "browsePathButton";
            this.browsePathButton.Click += new System.EventHandler(this.BrowsePathButton_Click);
            // 
            // retentionTimeUpDown
            // 
            resources.ApplyResources(this.retentionTimeUpDown, "retentionTimeUpDown");
            this.retentionTimeUpDown.Maximum = new decimal(new int[] {
            365000,
            0,
            0,
            0});
            this.retentionTimeUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.retentionTimeUpDown.Name = "retentionTimeUpDown";
            this.retentionTimeUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // passwordLabel
            // 
            resources.ApplyResources(this.passwordLabel, "passwordLabel");
            this.passwordLabel.Name = "passwordLabel";
            // 
            // encryptionLabel
            // 
            resources.ApplyResources(this.encryptionLabel, "encryptionLabel");
            this.encryptionLabel.Name = "encryptionLabel";
            // 
            // maximumSizeLabel
            // 
            resources.ApplyResources(this.maximumSizeLabel, "maximumSizeLabel");
            this.maximumSizeLabel.Name = "maximumSizeLabel";
            // 
            // retentionTimeLabel
            // 
            resources.ApplyResources(this.retentionTimeLabel, "retentionTimeLabel");
            this.retentionTimeLabel.Name = "retentionTimeLabel";
            // 
            // pathLabel
            // 
            resources.ApplyResources(this.pathLabel, "pathLabel");
            this.pathLabel.Name = "pathLabel";
            // 
            // setPasswordButton
            // 
            resources.ApplyResources(this.setPasswordButton, "setPasswordButton");
            this.setPasswordButton.Name = "setPasswordButton";
            this.setPasswordButton.UseVisualStyleBackColor = true;
            this.setPasswordButton.Click += new System.EventHandler(this.SetPasswordButton_Click);
            // 
            // encryptionDropDown
            // 
            resources.ApplyResources(this.encryptionDropDown, "encryptionDropDown");
            this.encryptionDropDown.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.encryptionDropDown.FormattingEnabled = true;
            this.encryptionDropDown.Name = "encryptionDropDown";
            this.encryptionDropDown.SelectedIndexChanged += new System.EventHandler(this.EncryptionDropDown_SelectedIndexChanged);
            // 
            // maximumSizeUpDown
            // 
            resources.ApplyResources(this.maximumSizeUpDown, "maximumSizeUpDown");
            this.maximumSizeUpDown.Maximum = new decimal(new int[] {
            1073741824,
            0,
            0,
            0});
            this.maximumSizeUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.maximumSizeUpDown.Name = "maximumSizeUpDown";
            this.maximumSizeUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // pathTextBox
            // 
            resources.ApplyResources(this.pathTextBox, "pathTextBox");
            this.pathTextBox.Name = "pathTextBox";
            // 
            // nameLabel
            // 
            resources.ApplyResources(this.nameLabel, "nameLabel");
            this.nameLabel.Name = "nameLabel";
            // 
            // nameTextBox
            // 
            resources.ApplyResources(this.nameTextBox, "nameTextBox");
            this.nameTextBox.Name = "nameTextBox";
            // 
            // logoHorizontalResizable
            // 
            resources.ApplyResources(this.logoHorizontalResizable, "logoHorizontalResizable");
            this.logoHorizontalResizable.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("logoHorizontalResizable.BackgroundImage")));
            this.logoHorizontalResizable.Logo = ((Image)(resources.GetObject("logoHorizontalResizable.Logo")));
            this.logoHorizontalResizable.Name = "logoHorizontalResizable";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.nameLabel);
            this.groupBox2.Controls.Add(this.nameTextBox);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // DialogRecordingStorageSettings
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.recordingGroupBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.helpButton);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.logoHorizontalResizable);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogRecordingStorageSettings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.DialogRecordingStorageSettings_Load);
            this.recordingGroupBox.ResumeLayout(false);
            this.recordingGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.retentionTimeUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.maximumSizeUpDown)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Container for designer components, released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private LogoHorizontalResizable logoHorizontalResizable;
        private GroupBox groupBox1;
        private Button helpButton;
        private Button cancelButton;
        private Button okButton;
        private GroupBox recordingGroupBox;
        private Button setPasswordButton;
        private ComboBox encryptionDropDown;
        private NumericUpDown maximumSizeUpDown;
        private TextBox pathTextBox;
        private TextBox nameTextBox;
        private Label nameLabel;
        private Label passwordLabel;
        private Label encryptionLabel;
        private Label maximumSizeLabel;
        private Label retentionTimeLabel;
        private Label pathLabel;
        private NumericUpDown retentionTimeUpDown;
        private Infragistics.Win.Misc.UltraButton browsePathButton;
        private ComboBox retentionUnitDropDown;
        private Label label1;
        private GroupBox groupBox2;
        private CheckBox databaseSigning;
        private Label labelSigning;

    }
}
