/*
 * Fills the dialog's controls from Settings.Default and, when the application is logged on, from
 * the per-user ServerSideConfigurationHive, then writes the values back when Apply is clicked. The
 * constructor loads every control and removes the tabs that should not be shown. _BtnApply_Click
 * checks the access password, copies control values into Settings.Default, saves, updates the hive
 * and ends with DialogResult.OK. Event handlers enable or disable dependent fields. The autostart
 * toggle creates or deletes a shortcut in the Startup folder, and autostartExists keeps the
 * toggle's state and text in line with whether that file exists.
 */
using SELRANO.Calbevia.UI.CustomControl;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;
using VideoOS.Platform;
using IWshRuntimeLibrary;


namespace SELRANO.SmartDesk.Alarm.Config
{
    public partial  class ConfigurationForm : CustomForm
    {
        /// <summary>
        /// Starts with a backslash so that appending it to the Startup folder path gives the full
        /// shortcut file path. Creation, removal and the existence check all build the path the
        /// same way, so they always refer to the same file.
        /// </summary>
        String shorcutname = @"\Smart Alarm Desk edition.lnk";
        /// <summary>
        /// Runs after InitializeComponent has wired the event handlers, so several of the
        /// assignments below raise those handlers while the form is being filled.
        /// </summary>
        public ConfigurationForm(String title)
        {
             InitializeComponent();
             base.SetTitleText = title;

             // The access password boxes receive the stored hash string itself, not a password, so
             // both hold the same text after loading. _BtnApply_Click relies on this to tell an
             // untouched password from a new one.
             _ChkSecureConfig.Checked = SELRANO.SmartDesk.Alarm.Properties.Settings.Default.NeedConfigLogin;
             // If the shortcut already exists, setting the toggle to checked raises
             // _BtnAutostart_CheckedChanged, which saves the shortcut again at the same path.
             autostartExists();
             // Setting the first box raises the match handler while the confirm box is still
             // empty, so the label briefly reads "Not matching!". The next line makes the two
             // boxes equal, and the label then reads "OK!".
             _TxtConfigPassword.Text = SELRANO.SmartDesk.Alarm.Properties.Settings.Default.ConfigAccessHash;
             _TxtConfirmConfigPassword.Text = SELRANO.SmartDesk.Alarm.Properties.Settings.Default.ConfigAccessHash;
			             
			// Index 2 triggers _CmbAuthenticationType_SelectedIndexChanged, which clears and
			// disables the user name and password boxes. The next lines refill them, so the boxes
			// stay disabled but still show the stored values.
			_CmbAuthenticationType.SelectedIndex = SELRANO.SmartDesk.Alarm.Properties.Settings.Default.Authentication;
			_TxtServerAddress.Text = SELRANO.SmartDesk.Alarm.Properties.Settings.Default.ServerUrl;
			_TxtUsername.Text = SELRANO.SmartDesk.Alarm.Properties.Settings.Default.Username;
            // When Conv is set, the stored Password is passed through Encrypt, written back and
            // saved, and the flag is cleared. Decrypt below then always receives a value that has
            // gone through Encrypt.
            if (SELRANO.SmartDesk.Alarm.Properties.Settings.Default.Conv == true)
            {
                String passwd = SELRANO.SmartDesk.Alarm.Properties.Settings.Default.Password;

                SELRANO.SmartDesk.Alarm.Properties.Settings.Default.Password = ConfigHelper.Encrypt(passwd);

                SELRANO.SmartDesk.Alarm.Properties.Settings.Default.Conv = false;
                SELRANO.SmartDesk.Alarm.Properties.Settings.Default.Save();
            }
            _TxtPassword.Text = ConfigHelper.Decrypt(SELRANO.SmartDesk.Alarm.Properties.Settings.Default.Password);
            _ChkAutoLogin.Checked = SELRANO.SmartDesk.Alarm.Properties.Settings.Default.Autologin;

            _ChkStartMinimized.Checked = SELRANO.SmartDesk.Alarm.Properties.Settings.Default.StartMinimized;
            _CmbMouseStartPosition.SelectedIndex = SELRANO.SmartDesk.Alarm.Properties.Settings.Default.MouseStartPosition;
            // Both radio buttons share one CheckedChanged handler, which enables the twelve
            // position and size boxes only when "Last position" is not checked.
            _RadioUseLastPosition.Checked = SELRANO.SmartDesk.Alarm.Properties.Settings.Default.UseLastPosition;
            _RadioUseDefaultPosition.Checked = !SELRANO.SmartDesk.Alarm.Properties.Settings.Default.UseLastPosition;
            _TxtPosX.Text = SELRANO.SmartDesk.Alarm.Properties.Settings.Default.Location.X.ToString() ;
            _TxtPosY.Text = SELRANO.SmartDesk.Alarm.Properties.Settings.Default.Location.Y.ToString();
            _TxtWidth.Text = SELRANO.SmartDesk.Alarm.Properties.Settings.Default.Size.Width.ToString();
            _TxtHeight.Text = SELRANO.SmartDesk.Alarm.Properties.Settings.Default.Size.Height.ToString();
            _TxtPosXAlarmList.Text = SELRANO.SmartDesk.Alarm.Properties.Settings.Default.LocationListForm.X.ToString();
            _TxtPosYAlarmList.Text = SELRANO.SmartDesk.Alarm.Properties.Settings.Default.LocationListForm.Y.ToString();
            _TxtWidthAlarmList.Text = SELRANO.SmartDesk.Alarm.Properties.Settings.Default.SizeAlarmList.Width.ToString();
            _TxtHeightAlarmList.Text = SELRANO.SmartDesk.Alarm.Properties.Settings.Default.SizeAlarmList.Height.ToString();
            _TxtPosXAlarmPrev.Text = SELRANO.SmartDesk.Alarm.Properties.Settings.Default.LocationAlarmPreviewForm.X.ToString();
            _TxtPosYAlarmPrev.Text = SELRANO.SmartDesk.Alarm.Properties.Settings.Default.LocationAlarmPreviewForm.Y.ToString();
            _TxtWidthAlarmPrev.Text = SELRANO.SmartDesk.Alarm.Properties.Settings.Default.SizeAlarmPreview.Width.ToString();
            _TxtHeightAlarmPrev.Text = SELRANO.SmartDesk.Alarm.Properties.Settings.Default.SizeAlarmPreview.Height.ToString();
            _ChkShowAlarmPreviewOnHover.Checked = SELRANO.SmartDesk.Alarm.Properties.Settings.Default.ShowAlarmPreviewOnHover;
            _ChkMinimizeWhenAllClosed.Checked = SELRANO.SmartDesk.Alarm.Properties.Settings.Default.MinimizeWhenAllAlarmClosed;
            _ChkNewestAlarmOnTop.Checked = SELRANO.SmartDesk.Alarm.Properties.Settings.Default.NewestAlarmOnTop;
            _chkAllowPlayback.Checked = SELRANO.SmartDesk.Alarm.Properties.Settings.Default.AllowPlayback;

            String path = SELRANO.SmartDesk.Alarm.Properties.Settings.Default.ExportPath;
            // An empty ExportPath shows the user's Desktop folder instead. This only fills the
            // text box; Settings.Default keeps its value until Apply writes the box back.
            if (path.Equals(String.Empty))
            {
                path = Environment.GetFolderPath(Environment.SpecialFolder.Desktop); 
            }
            _TxtExportDirectory.Text = path;

            // The per-user hive is only read after logon. The else branch removes the tabs whose
            // controls would otherwise show unloaded values.
            if (EnvironmentManager.Instance.ApplicationLoggedOn)
            {
                _TabPageStartupSettings.Show();
                // An empty stored user name falls back to the Windows account name.
                // _BtnApply_Click uses the same rule, so reading and writing use the same hive
                // instance key.
                String username = SELRANO.SmartDesk.Alarm.Properties.Settings.Default.Username;
                if (username.Equals(String.Empty))
                {
                    username = Environment.UserName;
                }
                // Value throws if the stored number lies outside the up-down's designer Minimum
                // and Maximum.
                _NumericAutoHide.Value = ServerSideConfigurationHive.Instance(username).TimeToAutoHide;
                _NumericAutoLive.Value = ServerSideConfigurationHive.Instance(username).TimeToAutoLive;
                _ChkGetAllAlarms.Checked = ServerSideConfigurationHive.Instance(username).GetAllAlarms;
                _ChkGetAssignedToMe.Checked = ServerSideConfigurationHive.Instance(username).GetAlarmsAssignedToMe;
                _ChkGetAssignedToAll.Checked = ServerSideConfigurationHive.Instance(username).GetAlarmsAssignedToAll;
            }
            else
            {
                _TabCtrlSettings.TabPages.Remove(_TabPageAutoTimers);
                _TabCtrlSettings.TabPages.Remove(_TabPageStartupSettings);
                _TabCtrlSettings.TabPages.Remove(_TabPageAdvanced);
                _TabCtrlSettings.TabPages.Remove(_TabPageAccess);
            }

            // The items are added in code rather than in the designer. The saved mode string is
            // matched against them by SelectedItem, so the names must stay identical to what Apply
            // stores.
            _CmbHardwareAccelerationMode.Items.Add("Auto");
            _CmbHardwareAccelerationMode.Items.Add("AutoNvidia");
            _CmbHardwareAccelerationMode.Items.Add("OnlyNvidia");
            _CmbHardwareAccelerationMode.Items.Add("OnlyIntel");
            // Any exception while reading or applying the setting is swallowed, and the checkbox
            // keeps its designer default (checked).
            try
            {
                _ChkHWAccelerationOn.Checked = SELRANO.SmartDesk.Alarm.Properties.Settings.Default.UseHardwareAcceleration;

            }
            catch (Exception)
            {


            }
            // If the saved string is not one of the four items, no item is selected.
            try
            {
                _CmbHardwareAccelerationMode.SelectedItem = SELRANO.SmartDesk.Alarm.Properties.Settings.Default.HardwareAccelerationMode;
            }
            catch (Exception)
            {


            }

            // The Hardware tab is always removed. Its controls are still loaded here and written
            // back in Apply.
            _TabCtrlSettings.TabPages.Remove(_TabHardware);
        }

        /// <summary>
        /// Apply can stop early in two places without closing the dialog: a password mismatch or a
        /// position box that does not parse. In either case some Settings.Default values may
        /// already be changed in memory but are not saved.
        /// </summary>
        private void _BtnApply_Click(object sender, EventArgs e)
        {
            SELRANO.SmartDesk.Alarm.Properties.Settings.Default.NeedConfigLogin = _ChkSecureConfig.Checked;
            // An untouched password box still holds the stored hash string, so this test is false
            // and the hash is left alone. Only edited text, with Secure checked, goes on to the
            // confirmation check.
            if (_TxtConfigPassword.Text.Equals(SELRANO.SmartDesk.Alarm.Properties.Settings.Default.ConfigAccessHash) == false && SELRANO.SmartDesk.Alarm.Properties.Settings.Default.NeedConfigLogin == true)
            {
                // Both properties return the hash code of the box text as a string. For example,
                // typing the same word into both boxes gives equal strings, and that string
                // becomes ConfigAccessHash.
                if (ConfigPassword.Equals(ConfigPasswordConfirm))
                {
                    SELRANO.SmartDesk.Alarm.Properties.Settings.Default.ConfigAccessHash = ConfigPassword;
                }
                else
                {
                    // On mismatch the Access tab is brought to front and nothing else is stored or
                    // saved. The dialog stays open.
                    _TabCtrlSettings.SelectedTab = _TabPageAccess;
                    return;
                }
            }
            
			SELRANO.SmartDesk.Alarm.Properties.Settings.Default.Authentication = _CmbAuthenticationType.SelectedIndex;
			SELRANO.SmartDesk.Alarm.Properties.Settings.Default.ServerUrl = _TxtServerAddress.Text;
			SELRANO.SmartDesk.Alarm.Properties.Settings.Default.Username = _TxtUsername.Text;
            SELRANO.SmartDesk.Alarm.Properties.Settings.Default.ShowAlarmPreviewOnHover = _ChkShowAlarmPreviewOnHover.Checked;
            SELRANO.SmartDesk.Alarm.Properties.Settings.Default.MinimizeWhenAllAlarmClosed = _ChkMinimizeWhenAllClosed.Checked;
            SELRANO.SmartDesk.Alarm.Properties.Settings.Default.NewestAlarmOnTop = _ChkNewestAlarmOnTop.Checked;
            // Conv is cleared because the Password written below always goes through Encrypt.
            SELRANO.SmartDesk.Alarm.Properties.Settings.Default.Conv = false;
            // The login password is only kept when auto-login is on. Otherwise an encrypted empty
            // string replaces it.
            if (_ChkAutoLogin.Checked)
            {
                SELRANO.SmartDesk.Alarm.Properties.Settings.Default.Password = ConfigHelper.Encrypt(_TxtPassword.Text); 
            }
            else
            {
                SELRANO.SmartDesk.Alarm.Properties.Settings.Default.Password = ConfigHelper.Encrypt("");
            }
            SELRANO.SmartDesk.Alarm.Properties.Settings.Default.ExportPath = _TxtExportDirectory.Text;
            SELRANO.SmartDesk.Alarm.Properties.Settings.Default.Autologin = _ChkAutoLogin.Checked;
            SELRANO.SmartDesk.Alarm.Properties.Settings.Default.UseLastPosition = _RadioUseLastPosition.Checked;

            SELRANO.SmartDesk.Alarm.Properties.Settings.Default.StartMinimized = _ChkStartMinimized.Checked;
            SELRANO.SmartDesk.Alarm.Properties.Settings.Default.MouseStartPosition = _CmbMouseStartPosition.SelectedIndex;
            // The twelve position and size boxes are only parsed when "Default position" is
            // chosen. With "Last position" the stored values stay as they were.
            if (_RadioUseDefaultPosition.Checked == true)
            {
                try
                {
                SELRANO.SmartDesk.Alarm.Properties.Settings.Default.Location = new System.Drawing.Point(Int32.Parse(_TxtPosX.Text), Int32.Parse(_TxtPosY.Text));
                SELRANO.SmartDesk.Alarm.Properties.Settings.Default.Size = new System.Drawing.Size(Int32.Parse(_TxtWidth.Text), Int32.Parse(_TxtHeight.Text));
                SELRANO.SmartDesk.Alarm.Properties.Settings.Default.LocationListForm = new System.Drawing.Point(Int32.Parse(_TxtPosXAlarmList.Text), Int32.Parse(_TxtPosYAlarmList.Text));
                SELRANO.SmartDesk.Alarm.Properties.Settings.Default.SizeAlarmList = new System.Drawing.Size(Int32.Parse(_TxtWidthAlarmList.Text), Int32.Parse(_TxtHeightAlarmList.Text));
                SELRANO.SmartDesk.Alarm.Properties.Settings.Default.LocationAlarmPreviewForm = new System.Drawing.Point(Int32.Parse(_TxtPosXAlarmPrev.Text), Int32.Parse(_TxtPosYAlarmPrev.Text));
                SELRANO.SmartDesk.Alarm.Properties.Settings.Default.SizeAlarmPreview = new System.Drawing.Size(Int32.Parse(_TxtWidthAlarmPrev.Text), Int32.Parse(_TxtHeightAlarmPrev.Text));
                }
                catch (FormatException)
                {
                    // Any non-integer box ends Apply here: Save is not reached and DialogResult is
                    // not set. A Point or Size whose boxes all parsed may already be assigned.
                    return;
                }
            }

            SELRANO.SmartDesk.Alarm.Properties.Settings.Default.UseHardwareAcceleration = _ChkHWAccelerationOn.Checked;
            SELRANO.SmartDesk.Alarm.Properties.Settings.Default.HardwareAccelerationMode = _CmbHardwareAccelerationMode.SelectedItem.ToString();

            SELRANO.SmartDesk.Alarm.Properties.Settings.Default.AllowPlayback = _chkAllowPlayback.Checked;

			// Save runs before the hive is updated, so the user name used below is the one just
			// entered.
			SELRANO.SmartDesk.Alarm.Properties.Settings.Default.Save();
            

            // The hive keys on the same user name rule as the constructor: the stored name, or the
            // Windows account name when it is empty.
            if (EnvironmentManager.Instance.ApplicationLoggedOn)
            {
                String user = SELRANO.SmartDesk.Alarm.Properties.Settings.Default.Username;
                if (user.Equals(String.Empty))
                {
                    user = Environment.UserName;
                }
                ServerSideConfigurationHive.Instance(user).GetAllAlarms = _ChkGetAllAlarms.Checked;
                ServerSideConfigurationHive.Instance(user).GetAlarmsAssignedToMe = _ChkGetAssignedToMe.Checked;
                ServerSideConfigurationHive.Instance(user).GetAlarmsAssignedToAll = _ChkGetAssignedToAll.Checked;
                ServerSideConfigurationHive.Instance(user).TimeToAutoHide = (int)_NumericAutoHide.Value;
                ServerSideConfigurationHive.Instance(user).TimeToAutoLive = (int)_NumericAutoLive.Value;
                ServerSideConfigurationHive.Instance(user).Save();
            }

            // Setting DialogResult to OK closes the dialog for a ShowDialog caller. It is only
            // reached when both checks above have passed.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The dialog opens at the current text box path. The box changes only when the user
        /// confirms with OK.
        /// </summary>
        private void _BtnBrowseExportDirectory_Click(object sender, EventArgs e)
        {
            _FolderBrowserDialog_Export.SelectedPath = _TxtExportDirectory.Text;
            if (_FolderBrowserDialog_Export.ShowDialog(this) == DialogResult.OK)
            {
                _TxtExportDirectory.Text = _FolderBrowserDialog_Export.SelectedPath;
            }
        }

        /// <summary>
        /// Returns the plain login password currently in the box, not the encrypted form stored in
        /// Settings.Default.
        /// </summary>
        public String Password
        {
            get { return _TxtPassword.Text; }
        }

        private void _BtnCancel_Click(object sender, EventArgs e)
        {
   
        }

        /// <summary>
        /// Index 2 is "Windows (Current Default)". Choosing it empties and disables the credential
        /// boxes, and any other choice re-enables them without restoring the old text.
        /// </summary>
        private void _CmbAuthenticationType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_CmbAuthenticationType.SelectedIndex == 2)
            {
                _TxtUsername.Text = "";
                _TxtPassword.Text = "";
                _TxtUsername.Enabled = false;
                _TxtPassword.Enabled = false;
            }
            else
            {
                _TxtUsername.Enabled = true;
                _TxtPassword.Enabled = true;
            }
        }

        /// <summary>
        /// When "Get all alarms" is checked, the two narrower options are disabled but keep their
        /// checked state, which Apply still saves.
        /// </summary>
        private void _ChkGetAllAlarms_CheckedChanged(object sender, EventArgs e)
        {
            if (_ChkGetAllAlarms.Checked == true)
            {
                _ChkGetAssignedToAll.Enabled = false;
                _ChkGetAssignedToMe.Enabled = false;
            }
            else
            {
                _ChkGetAssignedToAll.Enabled = true;
                _ChkGetAssignedToMe.Enabled = true;
            }
        }

        /// <summary>
        /// Shared by both radio buttons. It reads the "Last position" button rather than the
        /// sender, so the result is the same whichever button raised the event.
        /// </summary>
        private void _RadioUseDefaultPosition_CheckedChanged(object sender, EventArgs e)
        {
            if (_RadioUseLastPosition.Checked)
            {
                _TxtPosX.Enabled = false;
                _TxtPosY.Enabled = false;
                _TxtWidth.Enabled = false;
                _TxtHeight.Enabled = false;
                _TxtPosXAlarmList.Enabled = false;
                _TxtPosYAlarmList.Enabled = false;
                _TxtWidthAlarmList.Enabled = false;
                _TxtHeightAlarmList.Enabled = false;
                _TxtPosYAlarmPrev.Enabled = false;
                _TxtPosXAlarmPrev.Enabled = false;
                _TxtWidthAlarmPrev.Enabled = false;
                _TxtHeightAlarmPrev.Enabled = false;
            }
            else
            {
                _TxtPosX.Enabled = true;
                _TxtPosY.Enabled = true;
                _TxtWidth.Enabled = true;
                _TxtHeight.Enabled = true;
                _TxtPosXAlarmList.Enabled = true;
                _TxtPosYAlarmList.Enabled = true;
                _TxtWidthAlarmList.Enabled = true;
                _TxtHeightAlarmList.Enabled = true;
                _TxtPosYAlarmPrev.Enabled = true;
                _TxtPosXAlarmPrev.Enabled = true;
                _TxtWidthAlarmPrev.Enabled = true;
                _TxtHeightAlarmPrev.Enabled = true;
            }

        }

        /// <summary>
        /// Copies the owner window's current bounds into the main position boxes. It needs the
        /// dialog to have been shown with an Owner.
        /// </summary>
        private void _BtnGetCurrent_Click(object sender, EventArgs e)
        {
            _TxtHeight.Text = Owner.Height.ToString();
            _TxtWidth.Text = Owner.Width.ToString();
            _TxtPosX.Text = Owner.Location.X.ToString();
            _TxtPosY.Text = Owner.Location.Y.ToString();
        }

        /// <summary>
        /// This handler and the next need Owner to be a SmartDeskForm. They read the bounds of the
        /// alarm list and alarm preview forms it exposes.
        /// </summary>
        private void _BtnCurrentAlarmList_Click(object sender, EventArgs e)
        {
            _TxtHeightAlarmList.Text = (Owner as SmartDeskForm).AlarmListForm.Height.ToString();
            _TxtWidthAlarmList.Text = (Owner as SmartDeskForm).AlarmListForm.Width.ToString();
            _TxtPosXAlarmList.Text = (Owner as SmartDeskForm).AlarmListForm.Location.X.ToString();
            _TxtPosYAlarmList.Text = (Owner as SmartDeskForm).AlarmListForm.Location.Y.ToString();
        }

        private void _BtnCurrentAlarmPreview_Click(object sender, EventArgs e)
        {
            _TxtHeightAlarmPrev.Text = (Owner as SmartDeskForm).AlarmPreviewForm.Height.ToString();
            _TxtWidthAlarmPrev.Text = (Owner as SmartDeskForm).AlarmPreviewForm.Width.ToString();
            _TxtPosXAlarmPrev.Text = (Owner as SmartDeskForm).AlarmPreviewForm.Location.X.ToString();
            _TxtPosYAlarmPrev.Text = (Owner as SmartDeskForm).AlarmPreviewForm.Location.Y.ToString();
        }

        /// <summary>
        /// Wired to both access password boxes, so editing either one re-evaluates the match. Hash
        /// codes are compared instead of the raw text.
        /// </summary>
        private void _TxtConfirmConfigPassword_TextChanged(object sender, EventArgs e)
        {
            if (ConfigPasswordConfirm.Equals(ConfigPassword))
            {
                _LblAccessPasswordMatch.ForeColor = System.Drawing.Color.DarkGreen;
                _LblAccessPasswordMatch.Text =  "OK!";
            }
            else
            {
                _LblAccessPasswordMatch.ForeColor = System.Drawing.Color.DarkRed;
                _LblAccessPasswordMatch.Text = "Not matching!";
            }
        }

        /// <summary>
        /// The stored ConfigAccessHash is this string. For example, a password p is saved as
        /// p.GetHashCode().ToString().
        /// </summary>
        private String ConfigPassword
        {
            get { return _TxtConfigPassword.Text.GetHashCode().ToString(); }
        }

        private String ConfigPasswordConfirm
        {
            get { return _TxtConfirmConfigPassword.Text.GetHashCode().ToString(); }
        }

        /// <summary>
        /// Writes a .lnk file in the current user's Startup folder that points to this executable,
        /// then calls autostartExists to update the toggle's text.
        /// </summary>
        private void createAutoStartShortcut()
        {

            //Destination path of shortcut
            String shortcutDestination = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Startup) + shorcutname;

            //To Create shortcut we need shell object
            IWshShell shell = new WshShell();

            //Pass the path of shortcut to create shortcut
            IWshShortcut shortcut = (IWshShortcut)shell.CreateShortcut(shortcutDestination);

            //Target exe file that shortcut point to.
            shortcut.TargetPath = System.Windows.Forms.Application.ExecutablePath;

            //Description for shortcut
            shortcut.Description = "Smart Alarm - Desk edition";

            //It will create .lnk (shortcut) at specified path.
            shortcut.Save();
            autostartExists();
        }

        /// <summary>
        /// Any failure to delete is ignored. The caller then runs autostartExists, which sets the
        /// toggle from whether the file is still there.
        /// </summary>
        private void removeAutoStartShortcut()
        {
            try
            {
                String shortcutDestination = Environment.GetFolderPath(Environment.SpecialFolder.Startup) + shorcutname;

                try
                {
                    System.IO.File.Delete(shortcutDestination);
                }
                catch (Exception)
                {}
            }
            catch (Exception)
            {}
        }

        /// <summary>
        /// Sets the toggle's Checked state and caption from whether the shortcut file exists, and
        /// returns that same value. Setting Checked to a different value raises
        /// _BtnAutostart_CheckedChanged again.
        /// </summary>
        private bool autostartExists()
        {
            String shortcutDestination = Environment.GetFolderPath(Environment.SpecialFolder.Startup) + shorcutname;
            bool exist = System.IO.File.Exists(shortcutDestination);
            _BtnAutostart.Checked = exist;
            if (exist)
            {
                _BtnAutostart.Text = "Remove from Autostart";
            }
            else
            {
                _BtnAutostart.Text = "Add to Autostart";
            }
            return exist;
        }

        /// <summary>
        /// The toggle's new state decides whether to create or delete the shortcut. The final check
        /// resets the toggle to what is on disk, so a failed delete sets it back to checked.
        /// </summary>
        private void _BtnAutostart_CheckedChanged(object sender, EventArgs e)
        {
            if (_BtnAutostart.Checked)
            {
                createAutoStartShortcut();
            }
            else
            {
                removeAutoStartShortcut();
            }
            autostartExists();
        }
    }
}
