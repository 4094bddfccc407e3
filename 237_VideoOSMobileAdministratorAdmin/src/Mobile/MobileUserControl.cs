/*
 * A WinForms panel that edits one mobile server's settings, which are held as string properties on
 * a VideoOS.Platform Item. FillContent first resets the controls to defaults and then copies the
 * name, description, feature flags and server identity from the item; UpdateItem writes them back,
 * turning each checkbox into a property value through Definitions.GetEnabledValue. The log
 * location and days-to-keep values come from a server connection opened through ServerConnector,
 * on the calling thread or on a background task. The callback moves to the UI thread and applies a
 * value only when its server id equals _serverId. Import and export pass the parent's collected
 * item through XML as a ConfigurationEntry, and strip identity and credential keys on the way in
 * and on the way out.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using VideoOS.Mobile.Administrator.Admin.Mobile.Common;
using VideoOS.Mobile.Administrator.Admin.Mobile.Validators;
using VideoOS.Mobile.Administrator.Common;
using VideoOS.Mobile.Administrator.Common.Interfaces;
using VideoOS.Mobile.Administrator.Properties;
using VideoOS.Mobile.AuditLog;
using VideoOS.Mobile.CommonUtilities;
using VideoOS.Mobile.Helpers;
using VideoOS.Mobile.Management;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.SDK.Portable.Management;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;
using VideoOS.Platform;
using static VideoOS.Platform.Configuration;

namespace VideoOS.Mobile.Administrator.Admin.Mobile
{
    public partial class MobileUserControl : BasePanelControl, IUserControl, IBaseUserControl, IDefaultValues
    {
        /// <summary>
        /// Loaded from the item in FillContent and written back unchanged in UpdateItem;
        /// InitDefaultValues and ClearContent reset both fields, and export drops them through
        /// _omitExportItems.
        /// </summary>
        internal string SystemInfoUserName;
        internal string SystemInfoPassword;

        /// <summary>
        /// Maps a control's exact runtime type to a custom validator. ValidateChildren looks up
        /// ActiveControl.GetType(), so a subclass of a registered type does not match and falls
        /// back to base validation.
        /// </summary>
        private readonly Dictionary<Type, Func<object, bool>> _validatorsPerEditor = new Dictionary<Type, Func<object, bool>>();
        /// <summary>
        /// Server this panel belongs to. It is set from the item's ServerId, from the combo
        /// selection in CreateNew mode, or by UpdateServerId, and it decides which server's log
        /// values are accepted.
        /// </summary>
        private Guid _serverId;
        private Guid _lastServerUpdatedId = Guid.Empty;
        private string _serverIdName;
        /// <summary>
        /// Removed from the properties before export and again after import. The file therefore
        /// carries no server identity or credentials, and an import cannot replace the target's
        /// identity; UpdateServerIdName then adds back this panel's own ServerId and ServerIdName.
        /// </summary>
        private readonly IEnumerable<string> _omitExportItems = new[] { "SystemInfoUserName", "SystemInfoPassword", "ServerId", "ServerIdName", "TwoStepsVerificationEMailProviderUserName", "TwoStepsVerificationEMailProviderPassword", };
        /// <summary>
        /// Dialog filter made of description|pattern pairs, giving two choices: XML files, then all
        /// files.
        /// </summary>
        private readonly string _fileFilter = Resources.MobileUserControl_FileFilter_XmlFiles + " (*.xml)|*.xml|" +
                            Resources.MobileUserControl_FileFilter_AllFiles + " (*.*)|*.*";
        /// <summary>
        /// Servers passed to the constructor. ComboBoxServersSelectedIndexChanged, UpdateServerId
        /// and GetDefultServerName all use the combo's SelectedIndex directly as an index into this
        /// list, so both must stay in the same order.
        /// </summary>
        private List<ServiceURIInfo> _mobiles;
        private readonly NumericValidator _numericValidator;
        private readonly PathValidator _pathValidator;
        private readonly BasicValidator _serverNameValidator;
        /// <summary>
        /// Edit or CreateNew. It decides whether the public InitDefaultValues queries the server
        /// and whether the server id is taken from the combo or kept from the loaded item.
        /// </summary>
        private readonly Mode _mode;

        /// <summary>
        /// Built once when the type is initialised, by formatting resource text with the product
        /// names under the invariant culture.
        /// </summary>
        internal static string CheckboxWebClientText = string.Format(CultureInfo.InvariantCulture, Resources.MobileUserControl_EnableMeltaLioWebClient, OemResources.Instance.WebClientNameAdminPlugin);
        internal static string CheckboxAllCamerasViewText = string.Format(CultureInfo.InvariantCulture, Resources.MobileUserControl_EnableAllCamerasView, OemResources.Instance.MobileProductName);
        /// <summary>
        /// True only while ValidateChildren runs, so textBoxName_Validating checks the name when
        /// validation is asked for, not on every ordinary change of focus.
        /// </summary>
        private bool _isValidatingControls;

        public event EventHandler ConfigurationChangedByUser;

        /// <summary>
        /// Resets the controls in every mode, but calls the server only outside Edit mode. In that
        /// case sync is true, so the connection runs on the calling thread.
        /// </summary>
        public void InitDefaultValues()
        {
            bool applyToDialog = (_mode != Mode.Edit);
            InitDefaultValues(applyToDialog, true);
        }

        public IServerParams ServerParams { get; set; }
        public IParentUserControl ParentUserControl { get; set; }

        /// <summary>
        /// InitServersCombo runs before _mode is assigned. Its SelectedIndex = 0 raises
        /// ComboBoxServersSelectedIndexChanged while ParentUserControl is still null, so the
        /// parent's defaults are not reset during construction. The audio checkboxes are hidden on
        /// the E code base, and bookmarks are shown only when the licence allows them.
        /// </summary>
        public MobileUserControl(Mode mode, List<ServiceURIInfo> mobiles)
        {
            InitializeComponent();
            InitValidators();
            InitServersCombo(mobiles);
            _mode = mode;
            _numericValidator = new NumericValidator(IsValidatedTextBox, CanHaveZero);
            _pathValidator = new PathValidator(GetPathFieldName);
            _serverNameValidator = new BasicValidator(textBox => true, null);
            checkBoxWebClient.Text = CheckboxWebClientText;
            checkBoxAllCamerasView.Text = CheckboxAllCamerasViewText;
            checkBoxIncomingAudio.Visible = !SurveillanceServer.Instance.IsECodebase;
            checkBoxPushToTalk.Visible = !SurveillanceServer.Instance.IsECodebase;
            cbBookmarks.Visible = LoginThread.LicenseWrapper.Instance.CheckBookmarks();
        }

        /// <summary>
        /// The name is sanitised when it is read, but stored as given when it is written.
        /// </summary>
        internal string DisplayName
        {
            get => CharactersSanitizer.Sanitized(textBoxName.Text);
            set => textBoxName.Text = value;
        }

        /// <summary>
        /// A null list is stored but leaves the combo as it was. An empty list clears the combo and
        /// leaves nothing selected. Otherwise selecting entry 0 raises the selection-changed
        /// handler at once.
        /// </summary>
        internal void InitServersCombo(List<ServiceURIInfo> mobiles)
        {
            _mobiles = mobiles;
            if (_mobiles == null) return;

            comboBoxServers.Enabled = true;
            comboBoxServers.Items.Clear();

            foreach (ServiceURIInfo mobile in mobiles)
            {
                comboBoxServers.Items.Add(mobile.Name);
            }
            if (comboBoxServers.Items.Count > 0) comboBoxServers.SelectedIndex = 0;
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so this may run only once, as the constructor
        /// does.
        /// </summary>
        internal void InitValidators()
        {
            _validatorsPerEditor.Add(typeof(NumericUpDown), ValidateNumericUpDown);
        }

        /// <summary>
        /// Shared by the text and checkbox change events. These also fire when FillContent or
        /// InitDefaultValues set Text or Checked in code, so the event is raised during loading
        /// too.
        /// </summary>
        internal void OnUserChange(object sender, EventArgs e)
        {
            ConfigurationChangedByUser?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Defaults go in first, which starts an asynchronous server query, so any property the
        /// item lacks keeps its default. A null item leaves the defaults in place. An exception is
        /// logged and leaves the controls only partly filled.
        /// </summary>
        public void FillContent(Item item)
        {
            try
            {
                InitDefaultValues(true, false);

                if (item == null)
                    return;

                textBoxName.Text = CharactersSanitizer.Sanitized(item.Name);
                textBoxDescription.Text = CharactersSanitizer.Sanitized(
                    UserControlHelper.GetItemValue(item, "Description", Resources.MobileUserControl_InitDefaultValues_PutMobileServerDescriptionHere));

                // WebClient alone gets a second delegate, which switches its box on.
                PropertyChecker checker = new PropertyChecker(item.Properties);
                checker.Check("AllCamerasView", value => checkBoxAllCamerasView.Checked = value);
                checker.Check("OutputsAndEvents", value => checkBoxOutputsAndEvents.Checked = value);
                // The "Audio" property drives the incoming audio box and "IncomingAudio" drives
                // push-to-talk; UpdateItem writes the same mapping back, so change the two
                // together.
                checker.Check("Audio", value => checkBoxIncomingAudio.Checked = value);
                checker.Check("IncomingAudio", value => checkBoxPushToTalk.Checked = value);
                checker.Check("Bookmarks", value => cbBookmarks.Checked = value);
                checker.Check("DenyAdminLogin", value => checkBoxDisableAdminLogin.Checked = value);
                checker.Check("WebClient", value => checkBoxWebClient.Checked = value, () => checkBoxWebClient.Checked = true);
                checker.Check("SystemInfoUserName", value => SystemInfoUserName = value);
                checker.Check("SystemInfoPassword", value => SystemInfoPassword = value);
                checker.Check("ServerId", value => _serverId = new Guid(value));
                checker.Check("ServerIdName", value => _serverIdName = value);

                // FillServerId shows the stored server name. A second background server query then
                // starts now that _serverId comes from the item, and the log fields accept only
                // values from that server.
                InitServerState();
                FillServerId();
                InitDefaultValuesFromServer(false);
                CheckSettingsVersion(item);
            }
            catch (Exception exc)
            {
                MobileDefinition.Log.Exception(exc);
            }
        }

        /// <summary>
        /// When the item has no stored settings version and the code base is not E, incoming audio
        /// is switched on. After a one-second sleep on a worker task, ConfigurationChangedByUser is
        /// raised so the host sees the item as changed; subscribers are therefore called off the UI
        /// thread.
        /// </summary>
        private void CheckSettingsVersion(Item item)
        {
            Management.Version version = VersionHelper.GetVersionFromItem(item);
            if (VersionComparer.CompareS(version, VersionHelper.MissingVersion) == 0 && !SurveillanceServer.Instance.IsECodebase)
            {
                checkBoxIncomingAudio.Checked = true;
                Task.Factory.StartNew(() =>
                {
                    System.Threading.Thread.Sleep(1000);
                    OnUserChange(this, null);
                });
            }
        }

        private void InitServerState()
        {
            if (_serverId != _lastServerUpdatedId)
            {
                _lastServerUpdatedId = _serverId;
            }
        }

        /// <summary>
        /// Replaces the combo's entries with the single stored server name. If adding fails, for
        /// example when _serverIdName is null, the exception is swallowed and the combo stays
        /// empty.
        /// </summary>
        public void FillServerId()
        {
            try
            {
                comboBoxServers.Items.Clear();
                comboBoxServers.Items.Add(_serverIdName);
                comboBoxServers.SelectedIndex = 0;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// MobileName repeats the display name, and push-to-talk sets both IncomingAudio and
        /// IncomingAudioPlayback. The item is stamped with the current version at the end, so
        /// CheckSettingsVersion's missing-version branch should not match it again.
        /// </summary>
        public void UpdateItem(Item item)
        {
            item.Name = DisplayName;
            UserControlHelper.SetItemValue(item, "Description", CharactersSanitizer.Sanitized(textBoxDescription.Text), Resources.MobileUserControl_InitDefaultValues_PutMobileServerDescriptionHere);
            UpdateServerIdName(item);
            item.Properties["MobileName"] = DisplayName;
            item.Properties["AllCamerasView"] = Definitions.GetEnabledValue(checkBoxAllCamerasView.Checked);
            item.Properties["OutputsAndEvents"] = Definitions.GetEnabledValue(checkBoxOutputsAndEvents.Checked);
            item.Properties["Audio"] = Definitions.GetEnabledValue(checkBoxIncomingAudio.Checked);
            item.Properties["IncomingAudio"] = Definitions.GetEnabledValue(checkBoxPushToTalk.Checked);
            item.Properties["IncomingAudioPlayback"] = Definitions.GetEnabledValue(checkBoxPushToTalk.Checked);
            item.Properties["Bookmarks"] = Definitions.GetEnabledValue(cbBookmarks.Checked);
            item.Properties["DenyAdminLogin"] = Definitions.GetEnabledValue(checkBoxDisableAdminLogin.Checked);
            item.Properties["WebClient"] = Definitions.GetEnabledValue(checkBoxWebClient.Checked);

            item.Properties["SystemInfoUserName"] = SystemInfoUserName;
            item.Properties["SystemInfoPassword"] = SystemInfoPassword;

            _serverNameValidator.FieldEnter(ActiveControl);

            VersionHelper.SetCurrentVersionToItem(item);
        }

        /// <summary>
        /// Looks up the selected combo index in _mobiles. SelectedIndex -1 makes the list indexer
        /// throw ArgumentOutOfRangeException, which is caught, so the item keeps its earlier
        /// ServerId and ServerIdName.
        /// </summary>
        private void UpdateServerId(Item item)
        {
            try
            {
                if (_mobiles == null) return;

                ServiceURIInfo mobile = _mobiles[comboBoxServers.SelectedIndex];

                item.Properties["ServerId"] = mobile.Instance.ToString();
                item.Properties["ServerIdName"] = mobile.Name;
                _serverId = mobile.Instance;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// In CreateNew mode the identity comes from the current combo selection; in other modes it
        /// is the id and name FillContent loaded. Both UpdateItem and import go through this
        /// method.
        /// </summary>
        private void UpdateServerIdName(Item item)
        {
            try
            {
                if (_mode == Mode.CreateNew)
                {
                    UpdateServerId(item);
                    return;
                }

                item.Properties["ServerId"] = _serverId.ToString();
                item.Properties["ServerIdName"] = _serverIdName;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Unlike InitDefaultValues, every checkbox is cleared, WebClient included, and no server
        /// query starts; _serverIdName is left as it was.
        /// </summary>
        public void ClearContent()
        {
            textBoxName.Text = "";
            textBoxDescription.Text = "";
            comboBoxServers.Items.Clear();

            checkBoxAllCamerasView.Checked = false;
            checkBoxOutputsAndEvents.Checked = false;
            checkBoxIncomingAudio.Checked = false;
            checkBoxPushToTalk.Checked = false;
            cbBookmarks.Checked = false;
            checkBoxDisableAdminLogin.Checked = false;
            checkBoxWebClient.Checked = false;

            SystemInfoUserName = Guid.Empty.ToString();
            SystemInfoPassword = Guid.Empty.ToString();

            _serverId = Guid.Empty;

            textBoxLoggingFilePath.Text = "";
            textBoxLoggingDaysToKeep.Text = "";
        }

        /// <summary>
        /// ServerParams must be set before this runs, because its ServerId is read. The log fields
        /// are blanked only when that id equals _serverId. The default name is the selected
        /// server's name, or empty when there is none.
        /// </summary>
        private void InitDefaultValues(bool updateParamsFromServer, bool sync)
        {
            textBoxName.Text = GetDefultServerName();
            textBoxDescription.Text = Resources.MobileUserControl_InitDefaultValues_PutMobileServerDescriptionHere;

            checkBoxAllCamerasView.Checked = true;
            checkBoxOutputsAndEvents.Checked = true;
            checkBoxIncomingAudio.Checked = !SurveillanceServer.Instance.IsECodebase;
            checkBoxPushToTalk.Checked = !SurveillanceServer.Instance.IsECodebase;
            cbBookmarks.Checked = LoginThread.LicenseWrapper.Instance.CheckBookmarks();
            checkBoxDisableAdminLogin.Checked = false;
            checkBoxWebClient.Checked = true;

            UpdateLogFileLocationValue(string.Empty, ServerParams.ServerId);
            UpdateLogDaysToKeepValue(string.Empty, ServerParams.ServerId);

            SystemInfoUserName = Guid.Empty.ToString();
            SystemInfoPassword = Guid.Empty.ToString();

            if (updateParamsFromServer)
            {
                InitDefaultValuesFromServer(sync);
            }
        }

        /// <summary>
        /// With sync true, Connect runs on the caller's thread; otherwise it runs on a new Task.
        /// InitLogInfo is passed as the callback that receives the connection.
        /// </summary>
        private void InitDefaultValuesFromServer(bool sync)
        {
            if (sync)
            {
                ServerConnector.Connect(ServerParams, InitLogInfo);
                return;
            }

            Task task = new Task(() => { ServerConnector.Connect(ServerParams, InitLogInfo); });
            task.Start();
        }

        /// <summary>
        /// This may run on a worker thread, so both update methods marshal to the UI thread. Empty
        /// or whitespace results never overwrite a field, and each value carries the connection's
        /// server id so the update methods can drop values from another server.
        /// </summary>
        private void InitLogInfo(Connection serverConnection, VideoOS.Mobile.SDK.Portable.Server.Registration.ServerData data)
        {
            string logLocation = GetServerLogLocation(serverConnection);
            if (!string.IsNullOrWhiteSpace(logLocation))
            {
                UpdateLogFileLocationValue(logLocation, serverConnection.ServerCapabilities.ServerId);
            }

            string logDaysToKeep = GetServerDaysToKeep(serverConnection);
            if (!string.IsNullOrWhiteSpace(logDaysToKeep))
            {
                UpdateLogDaysToKeepValue(logDaysToKeep, serverConnection.ServerCapabilities.ServerId);
            }
        }

        /// <summary>
        /// Returns empty when nothing is selected or the selected index lies outside _mobiles, for
        /// example after FillServerId has replaced the combo items.
        /// </summary>
        private string GetDefultServerName()
        {
            string name = string.Empty;
            if (_mobiles != null && comboBoxServers.SelectedIndex >= 0 && _mobiles.Count > comboBoxServers.SelectedIndex)
            {
                name = _mobiles[comboBoxServers.SelectedIndex].Name;
            }
            return name;
        }

        /// <summary>
        /// Waits up to five seconds and uses only the first value, sanitised as a folder; returns
        /// null when there is no response or no value.
        /// </summary>
        private string GetServerLogLocation(Connection serverConnection)
        {
            GetConfigurationResponse response = serverConnection.Utilities.GetConfiguration("Log/Location", ConfigurationHelper.LogLocationId, TimeSpan.FromSeconds(5));
            if (response != null)
            {
                StringValueInfo valueInfos = new StringValueInfo(response.ConfigurationItem.ValueInfos);
                if (valueInfos.Values.Count > 0)
                {
                    return CharactersSanitizer.SanitizeFolder(valueInfos.Values[0]);
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first value only when its sanitised form parses as an int: "30" gives "30",
        /// while "abc" gives empty, which InitLogInfo ignores.
        /// </summary>
        private string GetServerDaysToKeep(Connection serverConnection)
        {
            string value = string.Empty;

            GetConfigurationResponse response = serverConnection.Utilities.GetConfiguration("Log/DaysToKeep", ConfigurationHelper.LogDaysToKeepId, TimeSpan.FromSeconds(5));
            if (response != null)
            {
                StringValueInfo valueInfos = new StringValueInfo(response.ConfigurationItem.ValueInfos);

                if (valueInfos.Values.Count > 0 &&
                    int.TryParse(CharactersSanitizer.Sanitized(valueInfos.Values[0]), out _))
                {
                    value = CharactersSanitizer.Sanitized(valueInfos.Values[0]);
                }
            }
            return value;
        }

        /// <summary>
        /// When called off the UI thread, it posts itself with BeginInvoke and returns. The text is
        /// replaced only for the current server and only when it differs by more than letter case,
        /// so "C:\Logs" does not replace "c:\logs".
        /// </summary>
        private void UpdateLogFileLocationValue(string value, Guid serverId)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string, Guid>(UpdateLogFileLocationValue), value, serverId);
                return;
            }

            if (_serverId.Equals(serverId) && !textBoxLoggingFilePath.Text.Equals(value, StringComparison.OrdinalIgnoreCase))
            {
                textBoxLoggingFilePath.Text = value;
            }
        }

        /// <summary>
        /// Same marshalling and server-id check as UpdateLogFileLocationValue, applied to the
        /// days-to-keep field.
        /// </summary>
        private void UpdateLogDaysToKeepValue(string value, Guid serverId)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string, Guid>(UpdateLogDaysToKeepValue), value, serverId);
                return;
            }

            if (_serverId.Equals(serverId) && !textBoxLoggingDaysToKeep.Text.Equals(value, StringComparison.OrdinalIgnoreCase))
            {
                textBoxLoggingDaysToKeep.Text = value;
            }
        }

        /// <summary>
        /// The interface lifecycle hooks have nothing to do for this panel.
        /// </summary>
        public void OnActivated()
        {
        }

        public void OnDeactivated()
        {
        }

        public void Deinit()
        {
        }

        /// <summary>
        /// Goes through the override below, so the custom validator map and the name check both
        /// apply.
        /// </summary>
        public bool ValidateData()
        {
            return ValidateChildren();
        }

        public Guid ServerId()
        {
            return _serverId;
        }

        /// <summary>
        /// Passed to NumericValidator: no text box counts as already validated.
        /// </summary>
        private bool IsValidatedTextBox(TextBox tBox)
        {
            return false;
        }

        /// <summary>
        /// Passed to NumericValidator: zero is allowed for every text box.
        /// </summary>
        private bool CanHaveZero(TextBox tBox)
        {
            return true;
        }

        /// <summary>
        /// When the focused control's type has an entry in the map, only that validator runs and
        /// the base validation of all children is skipped. Otherwise base validation raises
        /// Validating on the children, including textBoxName, which checks the name because the
        /// flag is set.
        /// </summary>
        public override bool ValidateChildren()
        {
            _isValidatingControls = true;
            bool result;
            if (ActiveControl != null)
            {
                Type controlType = ActiveControl.GetType();
                result = _validatorsPerEditor.ContainsKey(controlType) ?
                    _validatorsPerEditor[controlType](ActiveControl) :
                    base.ValidateChildren();
            }
            else
                result = base.ValidateChildren();

            _isValidatingControls = false;

            return result;
        }

        /// <summary>
        /// An empty NumericUpDown is given "0" before focus moves away, and the method reports
        /// success in every case.
        /// </summary>
        private bool ValidateNumericUpDown(object control)
        {
            NumericUpDown nUpDown = control as NumericUpDown;
            if (nUpDown != null && string.IsNullOrEmpty(nUpDown.Text))
            {
                nUpDown.Text = "0";
            }

            labelDescription.Focus();
            return true;
        }

        /// <summary>
        /// Gives the log path label as the field name for error messages, and empty for any other
        /// box.
        /// </summary>
        private string GetPathFieldName(TextBox tBox)
        {
            if (tBox == textBoxLoggingFilePath)
                return labelLoggingFilePath.Text;

            return string.Empty;
        }

        /// <summary>
        /// The file is read with SecurityXmlReaderSettings.Settings. Its entries are copied into a
        /// fresh item, the omitted keys are removed, this panel's server identity is added back,
        /// and the parent applies the result. Any failure shows a general message; details appear
        /// only with extended debug info.
        /// </summary>
        private void ButtonImportClick(object sender, EventArgs e)
        {
            try
            {
                using (OpenFileDialog dialog = new OpenFileDialog())
                {
                    dialog.Filter = _fileFilter;
                    if (DialogResult.OK == dialog.ShowDialog())
                    {
                        ConfigurationEntry configurationEntry = new ConfigurationEntry();
                        using (XmlReader reader = XmlReader.Create(dialog.FileName, SecurityXmlReaderSettings.Settings))
                        {
                            XmlSerializer deserializer = new XmlSerializer(configurationEntry.GetType());
                            configurationEntry = (ConfigurationEntry)deserializer.Deserialize(reader);
                        }

                        Item item = new Item();

                        CopyDictionaries(configurationEntry.ToDictionary(), item.Properties);
                        item.Name = configurationEntry.Name;

                        RemoveKeysFromDictionary(item.Properties, _omitExportItems);
                        UpdateServerIdName(item);
                        ParentUserControl.ApplyData(item);

                        MessageBox.Show(
                            string.Format(CultureInfo.InvariantCulture, Resources.MobileUserControl_ButtonImportClick_ConfigurationSuccessfullyImported,
                            dialog.FileName));
                    }
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(Resources.MobileUserControl_ButtonImportClick_ImportOfSettingsFailed);
                if (DebugInfo.Instance.ExtendedDebugInfo)
                    MessageBox.Show(exception.Message, exception.GetType().ToString());
            }
        }

        /// <summary>
        /// The parent collects the settings into a fresh item. Characters that Windows forbids in
        /// file names become underscores, so "Site A/B: main" is offered as "Site A_B_ main.xml".
        /// Keys are removed only after the user confirms, and each export is written to the audit
        /// log.
        /// </summary>
        private void ButtonExportClick(object sender, EventArgs e)
        {
            try
            {
                Item item = new Item();
                ParentUserControl.CollectData(item);
                using (SaveFileDialog saveDialog = new SaveFileDialog())
                {
                    saveDialog.Filter = _fileFilter;
                    string fileName = Regex.Replace(item.Name, @"[\\/:*?""<>|]", "_");
                    saveDialog.FileName = fileName + ".xml";
                    if (DialogResult.OK == saveDialog.ShowDialog())
                    {
                        RemoveKeysFromDictionary(item.Properties, _omitExportItems);

                        ConfigurationEntry configurationEntry = new ConfigurationEntry();
                        configurationEntry.FromDictionary(item.Properties);
                        configurationEntry.Name = item.Name;
                        using (XmlWriter writer = XmlWriter.Create(saveDialog.FileName))
                        {
                            XmlSerializer x = new XmlSerializer(configurationEntry.GetType());
                            x.Serialize(writer, configurationEntry);
                        }
                        AuditLogManager.GetDefaultLog().ConfigExported(DisplayName, saveDialog.FileName);
                        MessageBox.Show(
                            string.Format(Resources.MobileUserControl_ButtonExportClick_SettingsSucessfullyExported, saveDialog.FileName) +
                            Environment.NewLine + Resources.MobileUserControlExportSensitiveDataNote);
                    }
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(Resources.MobileUserControl_ButtonExportClick_ExportOfSettingsFailed);
                if (DebugInfo.Instance.ExtendedDebugInfo)
                    MessageBox.Show(exception.Message, exception.GetType().ToString());
            }
        }

        /// <summary>
        /// Existing destination keys are overwritten, so a source value always wins.
        /// </summary>
        private void CopyDictionaries<TKey, TValue>(Dictionary<TKey, TValue> source, Dictionary<TKey, TValue> destination)
        {
            foreach (KeyValuePair<TKey, TValue> kvps in source)
            {
                destination[kvps.Key] = kvps.Value;
            }
        }

        /// <summary>
        /// Copies only the listed keys that exist in the source; missing keys are skipped.
        /// </summary>
        private void CopyDictionaryKvps<TKey, TValue>(Dictionary<TKey, TValue> source, Dictionary<TKey, TValue> destination, IEnumerable<TKey> copyKeys)
        {
            foreach (TKey copyKey in copyKeys)
            {
                if (source.ContainsKey(copyKey))
                {
                    destination[copyKey] = source[copyKey];
                }
            }
        }

        /// <summary>
        /// Dictionary.Remove does nothing for an absent key, so the list may name keys the
        /// dictionary lacks.
        /// </summary>
        private void RemoveKeysFromDictionary<TKey, TValue>(Dictionary<TKey, TValue> dictionary, IEnumerable<TKey> removeKeys)
        {
            foreach (TKey removeKey in removeKeys)
            {
                dictionary.Remove(removeKey);
            }
        }

        /// <summary>
        /// Only CreateNew mode reacts here. The selected server becomes _serverId, and the parent,
        /// which must implement IDefaultValues for the cast to succeed, is asked to reset its
        /// defaults for that server.
        /// </summary>
        private void ComboBoxServersSelectedIndexChanged(object sender, EventArgs e)
        {
            if (_mode == Mode.CreateNew && comboBoxServers.SelectedIndex >= 0 && comboBoxServers.SelectedIndex < _mobiles.Count)
            {
                ServiceURIInfo item = _mobiles[comboBoxServers.SelectedIndex];
                _serverId = item.Instance;
                if (ParentUserControl != null)
                {
                    ((IDefaultValues)ParentUserControl).InitDefaultValues();
                }
            }
        }

        /// <summary>
        /// Ctrl+A selects the whole description, and marking the key as handled stops further
        /// processing of it.
        /// </summary>
        private void textBoxDescription_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.A)
            {
                (sender as TextBox)?.SelectAll();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Runs the name validator only during ValidateChildren; cancelling keeps the focus in the
        /// name box.
        /// </summary>
        private void textBoxName_Validating(object sender, CancelEventArgs e)
        {
            if (_isValidatingControls && !_serverNameValidator.FieldValidating(sender, labelName.Text))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Tells the name validator that the name field was entered.
        /// </summary>
        private void textBoxName_Enter(object sender, EventArgs e)
        {
            _serverNameValidator.FieldEnter(sender);
        }
    }
}
