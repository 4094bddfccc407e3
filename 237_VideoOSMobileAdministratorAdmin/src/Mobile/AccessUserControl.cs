/*
 * Edits a mobile server's internet-access, general and SmartConnect settings, and sends
 * SmartConnect invitation emails. FillContent loads an item's properties into the shared
 * _serverConfig and the controls, the validation and change handlers keep _serverConfig in step
 * with what the user types, and UpdateItem writes both back to the item. Server state updates,
 * connection changes and OnActivated arrive on other threads and are marshalled to the UI thread
 * before they touch controls. Sending an invitation and fetching the smart link connect to the
 * server on a background task. The results come back through BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using VideoOS.Mobile.Administrator.Admin.Mobile.Common;
using VideoOS.Mobile.Administrator.Admin.Mobile.Validators;
using VideoOS.Mobile.Administrator.Common.Interfaces;
using VideoOS.Mobile.CommonUtilities;
using VideoOS.Mobile.Helpers;
using VideoOS.Mobile.LoginThread;
using VideoOS.Mobile.Management;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Registration;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.Utilities;
using VideoOS.Platform;

namespace VideoOS.Mobile.Administrator.Admin.Mobile
{
    /// <summary>
    /// Many control setters here raise CheckedChanged or TextChanged handlers, so setting a control
    /// from code also runs that control's handler.
    /// </summary>
    public class AccessUserControl : BasePanelControl, IUserControl
    {
        #region Properties

        /// <summary>
        /// Lazily built once per process and shared by every instance; see EmailLanguages.
        /// </summary>
        private static Dictionary<string, string> _languages;
        /// <summary>
        /// Maps each localized language display name, which is what the combo box shows, to the
        /// culture code that goes in the invitation.
        /// </summary>
        private static Dictionary<string, string> EmailLanguages
        {
            get
            {
                if (_languages == null)
                {
                    InitializeLanguages();
                }
                return _languages;
            }
        }

        /// <summary>
        /// The display names come from resources. If two of them resolve to the same text, the
        /// collection initializer throws an ArgumentException on the duplicate key.
        /// </summary>
        private static void InitializeLanguages()
        {
            _languages = new Dictionary<string, string>
            {
                { Administrator.Properties.Resources.Common_Language_English, "en-US" },
                { Administrator.Properties.Resources.Common_Language_Arabic, "ar-SA" },
                { Administrator.Properties.Resources.Common_Language_Bulgarian, "bg-BG" },
                { Administrator.Properties.Resources.Common_Language_Chinese_Simplified, "zh-CN" },
                { Administrator.Properties.Resources.Common_Language_Chinese_Traditional, "zh-TW" },
                { Administrator.Properties.Resources.Common_Language_Croatian, "hr-HR" },
                { Administrator.Properties.Resources.Common_Language_Czech, "cs-CZ" },
                { Administrator.Properties.Resources.Common_Language_Danish, "da-DK" },
                { Administrator.Properties.Resources.Common_Language_Dutch, "nl-NL" },
                { Administrator.Properties.Resources.Common_Language_Finnish, "fi-FI" },
                { Administrator.Properties.Resources.Common_Language_French, "fr-FR" },
                { Administrator.Properties.Resources.Common_Language_German, "de-DE" },
                { Administrator.Properties.Resources.Common_Language_Hebrew, "he-IL" },
                { Administrator.Properties.Resources.Common_Language_Hindi, "hi-IN" },
                { Administrator.Properties.Resources.Common_Language_Hungarian, "hu-HU" },
                { Administrator.Properties.Resources.Common_Language_Icelandic, "is-IS" },
                { Administrator.Properties.Resources.Common_Language_Italian, "it-IT" },
                { Administrator.Properties.Resources.Common_Language_Japanese, "ja-JP" },
                { Administrator.Properties.Resources.Common_Language_Korean, "ko-KR" },
                { Administrator.Properties.Resources.Common_Language_Norwegian, "nb-NO" },
                { Administrator.Properties.Resources.Common_Language_Polish, "pl-PL" },
                { Administrator.Properties.Resources.Common_Language_Portuguese_Brazil, "pt-BR" },
                { Administrator.Properties.Resources.Common_Language_Russian, "ru-RU" },
                { Administrator.Properties.Resources.Common_Language_Serbian, "sr-Latn-RS" },
                { Administrator.Properties.Resources.Common_Language_Slovak, "sk-SK" },
                { Administrator.Properties.Resources.Common_Language_Spanish, "es-ES" },
                { Administrator.Properties.Resources.Common_Language_Swedish, "sv-SE" },
                { Administrator.Properties.Resources.Common_Language_Thai, "th-TH" },
                { Administrator.Properties.Resources.Common_Language_Turkish, "tr-TR" },
            };
        }

        private readonly string _invitationFailedToSendMessage = Administrator.Properties.Resources.AccessUserControl_InvitationFailedToSend;
        private readonly string _invitationSuccessfullySentMessage = Administrator.Properties.Resources.AccessUserControl_InvitationSuccessfullySent;

        private readonly string _enterValidEmailMessage = Administrator.Properties.Resources.AccessUserControl_EnterValidEmail;
        private readonly string _invitationSending = Administrator.Properties.Resources.AccessUserControl_InvitationSending;

        /// <summary>
        /// Names of the text boxes that the host-name and port validators act on, matched through
        /// IsValidating.
        /// </summary>
        private readonly List<string> _validateFields = new List<string>();

        /// <summary>
        /// Working copy of the internet-access configuration. The handlers update it as the user
        /// edits, and UpdateItem saves it. It is replaced, not cleared, on reset.
        /// </summary>
        private InternetAccessConfig _serverConfig = new InternetAccessConfig();

        /// <summary>
        /// Passed to SendInvitation as the wait limit for the server's reply.
        /// </summary>
        private readonly TimeSpan _sendInvitationTimeout = TimeSpan.FromSeconds(60);

        private const string GbSmartConnectNotificationOffset = "        ";
        #endregion

        #region Constructors

        /// <summary>
        /// InitializeComponent must run first because every later step reads or sets controls. The
        /// OEM and license flags are read only once, here, and the readonly fields keep them for
        /// the lifetime of the control.
        /// </summary>
        public AccessUserControl()
        {
            InitializeComponent();
            
            _absOemEnabled = OemResources.Instance.AbsIsEnabled;
            _absLicenseEnabled = LicenseWrapper.Instance.SmartConnectEnabled();

            SetAddressBookOemEnabled(_absOemEnabled);
            SetAdressBookLicenseEnabled(_absOemEnabled, _absLicenseEnabled);

            InitValidators();
            InitEmailLanguages();
            InitInvitationLinks();
        }

        /// <summary>
        /// When the OEM build has no address-book support, the dynamic-IP and SmartConnect boxes
        /// and the notification group are hidden.
        /// </summary>
        private void SetAddressBookOemEnabled(bool absOemEnabled)
        {
            cbDynamicIP.Visible = absOemEnabled;
            cbSmartConnect.Visible = absOemEnabled;
            gbSmartConnectNotification.Visible = absOemEnabled;
        }
        
        /// <summary>
        /// The expired hints show only when OEM support is on and the license is missing. For
        /// OEM=true and license=false, absNotEnabled is true, so the hints show and SmartConnect is
        /// disabled. For OEM=false, absNotEnabled is false, so _absEnabled is true and the hints
        /// are hidden.
        /// </summary>
        private void SetAdressBookLicenseEnabled(bool absOemEnabled, bool absLicenseEnabled)
        {
            bool absNotEnabled = absOemEnabled && !absLicenseEnabled;
            _absEnabled = !absNotEnabled;
            panelExpired.Visible = absNotEnabled;
            pictureBoxExpiredDynamicIp.Visible = absNotEnabled;
            pictureBoxExpiredEnabled.Visible = absNotEnabled;
            pictureBoxExpiredNotification.Visible = absNotEnabled;
            cbSmartConnect.Enabled = _absEnabled;
        }
        
        /// <summary>
        /// The read-only token and link boxes take the panel's background colour so they read as
        /// labels. The watermark shows the semicolon separator that ValidateEmails splits on.
        /// </summary>
        private void InitInvitationLinks()
        {
            tbSmartToken.BackColor = BackColor;
            tbSmartLink.BackColor = BackColor;

            tbInvitationMail.WatermarkText = "user@domain.com; admin@domain.com";
        }
        
        /// <summary>
        /// Selects the language whose culture code exactly equals the UI culture name, ignoring
        /// case. For "de-DE" that is German. "de-AT" matches nothing, so the selection stays at
        /// index 0, the first item added.
        /// </summary>
        private void InitEmailLanguages()
        {
            var currentCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            int currentCultureIndex = 0;

            cbEmailLanguages.Items.Clear();

            foreach (var language in EmailLanguages)
            {
                var index = cbEmailLanguages.Items.Add(language.Key);
                if (currentCulture.Name.Equals(language.Value, StringComparison.CurrentCultureIgnoreCase))
                {
                    currentCultureIndex = index;
                }
            }
            cbEmailLanguages.SelectedIndex = currentCultureIndex;
        }

        #endregion

        #region Public members

        public event EventHandler ConfigurationChangedByUser;

        /// <summary>
        /// InitDefaultValues resets _serverConfig before InitFromConfig fills it. The checkboxes
        /// are set before InitUI because InitUI reads cbSmartConnect.Checked. Any exception is only
        /// logged, so the panel may be left partly filled.
        /// </summary>
        public void FillContent(Item item)
        {
            try
            {
                InitDefaultValues();

                _serverConfig.InitFromConfig(item.Properties);

                var checker = new PropertyChecker(item.Properties);

                // *** Mobile Server Settings ***

                checker.Check("WatchDogTimeOut", delegate(string value)
                {
                    numUpDownWatchDogTimeout.Text = value;
                }, null);

                // The first delegate copies the stored flag. The second one checks the box.
                checker.Check(Definitions.UpnpDiscoverabilityEnabled,
                    delegate(bool value) { return cbUpnpDiscoverability.Checked = value; },
                    delegate { cbUpnpDiscoverability.Checked = true; });

                // A stored true is honoured only when both the OEM and license flags are true.
                // Changing the box here raises cbSmartConnect_CheckedChanged, which runs InitUI.
                checker.Check(Definitions.SmartConnectEnabledName,
                    delegate (bool value) { return cbSmartConnect.Checked = value && _absOemEnabled && _absLicenseEnabled ; },
                    delegate { cbSmartConnect.Checked = true; });

                checker.Check(Definitions.StaticPortMappingEnabled,
                    delegate(bool value) { return cbStaticPortMappingEnabled.Checked = value; },
                    delegate { cbStaticPortMappingEnabled.Checked = true; });
                
                InitUI();
                UpdateSmartLink();
            }
            catch (Exception ex)
            {
                MobileDefinition.Log.Exception(ex);
            }
        }

        /// <summary>
        /// The first two writes sit in separate try blocks, so a failure saving _serverConfig does
        /// not stop the port-mapping flag from being written. Booleans are stored as the strings
        /// "True"/"False". The watchdog value is cast to int, dropping any fraction.
        /// </summary>
        public void UpdateItem(Item item)
        {
            try
            {
                _serverConfig.SaveToItem(item.Properties);
            }
            catch (Exception e)
            {
                Portable.Log.Log.Error(MethodBase.GetCurrentMethod().Name, e.Message);
            }
            try
            {
                DictionaryHelper.SetProperty(item.Properties, Definitions.StaticPortMappingEnabled, cbStaticPortMappingEnabled.Checked);
            }
            catch (Exception e)
            {
                Portable.Log.Log.Error(MethodBase.GetCurrentMethod().Name, e.Message);
            }

            // Mobile Server settings
            item.Properties["WatchDogTimeOut"] = ((int)numUpDownWatchDogTimeout.Value).ToString();
            item.Properties[Definitions.UpnpDiscoverabilityEnabled] = cbUpnpDiscoverability.Checked ? "True" : "False";
            item.Properties[Definitions.SmartConnectEnabledName] = cbSmartConnect.Checked ? "True" : "False";
        }

        /// <summary>
        /// Blanks the controls and starts from a fresh, default InternetAccessConfig. InitUI then
        /// reapplies it, including the default protocol choice.
        /// </summary>
        public void ClearContent()
        {
            // *** Mobile Server Settings ***

            numUpDownWatchDogTimeout.Text = "";
            cbUpnpDiscoverability.Checked = false;
            cbStaticPortMappingEnabled.Checked = false;
            lvAutomaticAddresses.Items.Clear();

            _serverConfig = new InternetAccessConfig();
            InitUI();
        }

        /// <summary>
        /// The default watchdog timeout is 30 seconds. It is written with the invariant culture so
        /// the NumericUpDown parses it the same way under any UI culture.
        /// </summary>
        public void InitDefaultValues()
        {
            // *** Mobile Server Settings ***
            numUpDownWatchDogTimeout.Text = 30.ToString(System.Globalization.CultureInfo.InvariantCulture);
            _serverConfig = new InternetAccessConfig();
            InitUI();
        }

        public IServerParams ServerParams { get; set; }
        public IParentUserControl ParentUserControl { get; set; }

        /// <summary>
        /// Runs on a thread-pool task so the two-second wait does not block the UI. The connection
        /// callback calls UpdateEndpointsList, which marshals itself back to the UI thread.
        /// </summary>
        public void OnActivated()
        {
            Task.Factory.StartNew(() =>
            {
                // Delay a little to wait for the login to complete if in the process.
                Thread.Sleep(TimeSpan.FromSeconds(2));
                ServerConnector.Connect(ServerParams, delegate (SDK.Portable.Server.Base.Connection.Connection connection, ServerData serverData)
                {
                    UpdateEndpointsList(connection.ServerEndpoints, connection.ServerCapabilities.ServerId);
                });
            });
        }

        public void OnDeactivated()
        {
        }

        public void Deinit()
        {
        }

        /// <summary>
        /// Uses the overridden ValidateChildren, so the NumericUpDown handling and the watchdog
        /// text refresh also run.
        /// </summary>
        public bool ValidateData()
        {
            return ValidateChildren();
        }

        #endregion

        #region Protected members

        /// <summary>
        /// The base handler runs first, then the controls are refreshed from the new server state.
        /// </summary>
        protected override void ServerStateMangerOnServerStateUpdate(object sender, ServerStateEventArgs eventArgs)
        {
            base.ServerStateMangerOnServerStateUpdate(sender, eventArgs);

            InitAsyncUI(eventArgs);
        }

        /// <summary>
        /// Re-enters itself on the UI thread with a blocking Invoke. Updates meant for another
        /// server id are ignored. The external IP is shown only when both internet access and
        /// dynamic IP are checked and a status was supplied.
        /// </summary>
        private void InitAsyncUI(ServerStateEventArgs eventArgs)
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker) delegate
                {
                    InitAsyncUI(eventArgs);
                });
                return;
            }
            
            if (eventArgs.ServerId.Equals(ServerParams.ServerId))
            {
                if (cbAccessConfig.Checked && cbDynamicIP.Checked)
                {
                    if (eventArgs.Status != null)
                    {
                        tbIpAddress.Text = eventArgs.Status.ExternalIp;
                    }
                }
                UpdateEndpointsList(eventArgs.Endpoints, eventArgs.ServerId);
            }
        }

        /// <summary>
        /// Invitations can only be sent while the server connection is Connected.
        /// </summary>
        protected override void OnServerConnectionStatusChange(object sender, StateEventArgs<ServerConnectionStatus> stateEventArgs)
        {
            base.OnServerConnectionStatusChange(sender, stateEventArgs);
            btnSend.Enabled = stateEventArgs.State == ServerConnectionStatus.Connected;
        }
        #endregion 

        #region Private members

        /// <summary>
        /// Only tbIpAddress and tb_Port are registered for field validation. Of the editor types,
        /// only NumericUpDown gets its own pre-validation step.
        /// </summary>
        private void InitValidators()
        {
            _validateFields.Add(tbIpAddress.Name);
            _validateFields.Add(tb_Port.Name);

            _hostNameValidator = new HostNameValidator(IsValidating);
            _portValidator = new PortValidator(IsValidating);

            _validatorsPerEditor = new Dictionary<Type, Func<Control, bool>>
            {
                {typeof (NumericUpDown), ValidateNumericUpDown},
            };
        }

        /// <summary>
        /// Moves focus off the active editor to the port label and always reports success, so it
        /// never blocks validation by itself.
        /// </summary>
        private bool ValidateNumericUpDown(object control)
        {
            lb_Port.Focus();
            return true;
        }
        
        private HostNameValidator _hostNameValidator;
        private PortValidator _portValidator;

        /// <summary>
        /// Matches by control Name, so a text box that is renamed in the designer silently drops
        /// out of validation.
        /// </summary>
        private bool IsValidating(TextBox textBox)
        {
            return _validateFields.Contains(textBox.Name);
        }

        private Dictionary<Type, Func<Control, bool>> _validatorsPerEditor;

        /// <summary>
        /// Wired to several CheckedChanged and TextChanged events. The handler raises the public
        /// event with this control as sender, whatever the original sender was.
        /// </summary>
        protected virtual void OnConfigurationChangedByUser(object sender, EventArgs e)
        {
            ConfigurationChangedByUser?.Invoke(this, EventArgs.Empty);
        }
        
        /// <summary>
        /// Rebuilds the panel from _serverConfig. ServerParams must already be set because its
        /// ServerId fills the token box. The smart link is cleared here and refilled later by
        /// UpdateSmartLink.
        /// </summary>
        private void InitUI()
        {
            gbSmartConnectNotification.Enabled = cbSmartConnect.Checked && _absOemEnabled && _absLicenseEnabled;
            tbSmartToken.Text = ServerParams.ServerId.ToString();
            tbSmartLink.Text = "";
            lcStatus.Text = string.Empty;
            tbInvitationMail.Text = string.Empty;

            // Setting this may raise cbAccessConfig_CheckedChanged, which writes the same value
            // back to _serverConfig. UpdateUiAccessConfig then sets which fields are enabled.
            cbAccessConfig.Checked = _serverConfig.Enabled;
            UpdateUiAccessConfig();
            cbDynamicIP.Checked = _serverConfig.DynamicIp;
            checkBoxDisableDefaultAddress.Checked = _serverConfig.DisableDefaultAddress;
            tb_Port.Text = _serverConfig.Port.ToString(System.Globalization.CultureInfo.InvariantCulture);

            // With neither protocol flag set, as in a fresh config, HTTPS is chosen by default.
            if (_serverConfig.IsHttpPort || _serverConfig.IsHttpsPort)
            {
                rb_HTTP.Checked = _serverConfig.IsHttpPort;
                rb_HTTPS.Checked = _serverConfig.IsHttpsPort;
            }
            else
            {
                rb_HTTP.Checked = false;
                rb_HTTPS.Checked = true;
            }

            // A static address comes from the config. With dynamic IP, the last external IP known
            // to the state manager is used. Otherwise the box is blank.
            if (!_serverConfig.DynamicIp && _serverConfig.Address != null)
            {
                tbIpAddress.Text = _serverConfig.Address;
            }
            else if (_serverConfig.DynamicIp && ServerStateManager != null && ServerStateManager.ServerStatus != null)
            {
                tbIpAddress.Text = ServerStateManager.ServerStatus.ExternalIp;
            }
            else
            {
                tbIpAddress.Text = string.Empty;
            }
        }

        /// <summary>
        /// Marshals to the UI thread, then replaces the list only for the server being edited. A
        /// null endpoint list just empties it.
        /// </summary>
        private void UpdateEndpointsList(IEnumerable<ServerEndpoint> endpoints, Guid serverId)
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker) delegate
                {
                    UpdateEndpointsList(endpoints, serverId);
                });
                return;
            }

            if (serverId.Equals(ServerParams.ServerId))
            {
                lvAutomaticAddresses.Items.Clear();
                if (endpoints != null)
                {
                    foreach (var endpoint in endpoints)
                    {
                        var item = new ListViewItem(endpoint.ConnectionString);
                        item.SubItems.Add(new ListViewItem.ListViewSubItem(item, endpoint.ConnectionString));
                        lvAutomaticAddresses.Items.Add(item);
                    }
                    foreach (var endpoint in endpoints.Where(endpoint => endpoint.Type == ServerEndpointType.PredefinedUrl).ToList())
                    {
                        var uri = new Uri(endpoint.ConnectionString);
                        _serverConfig.Address = uri.Host;
                        // Uri.Port falls back to the scheme default when the URL has no port, for
                        // example 443 for https.
                        _serverConfig.Port = (ushort)uri.Port;
                        if (uri.Scheme == Uri.UriSchemeHttp)
                        {
                            _serverConfig.IsHttpPort = true;
                        }
                        else if (uri.Scheme == Uri.UriSchemeHttps)
                        {
                            _serverConfig.IsHttpsPort = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The non-short-circuit &amp; makes both the editor's own validator and the base
        /// validation always run. The result is true only if both pass.
        /// </summary>
        public override bool ValidateChildren()
        {
            bool valid;
            if (ActiveControl != null)
            {
                Type type = ActiveControl.GetType();
                // Only NumericUpDown has its own validator, which runs before all children are
                // validated.
                valid = _validatorsPerEditor.ContainsKey(type) ? _validatorsPerEditor[type](ActiveControl) & base.ValidateChildren() : base.ValidateChildren();
            }
            else
            {
                valid = base.ValidateChildren();
            }
            // Rewrites the text from Value so the box shows the number the control actually holds
            // after validation.
            numUpDownWatchDogTimeout.Text = numUpDownWatchDogTimeout.Value.ToString();
            return valid;
        }

        #region tbIpAddress events

        /// <summary>
        /// Only checked when a static address is in use. The label text, stripped of trailing
        /// spaces and colons, names the field in validator messages, for example "Address: "
        /// becomes "Address". A failure cancels the event so focus stays in the box.
        /// </summary>
        private void tbIpAddress_Validating(object sender, CancelEventArgs e)
        {
            if (cbAccessConfig.Checked && !cbDynamicIP.Checked)
            {
                if (_hostNameValidator.FieldValidating(sender, lcIPAddress.Text.TrimEnd(" :".ToCharArray())))
                {
                    _serverConfig.Address = tbIpAddress.Text;
                }
                else
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// UInt16.Parse runs only after the validator accepts the text. The protocol flags are set
        /// so that exactly one is true, following the HTTPS radio button.
        /// </summary>
        private void tbPort_Validating(object sender, CancelEventArgs e)
        {
            if (cbAccessConfig.Checked)
            {
                if (_portValidator.FieldValidating(sender, lb_Port.Text))
                {
                    _serverConfig.Port = UInt16.Parse(tb_Port.Text);
                    if (rb_HTTPS.Checked)
                    {
                        _serverConfig.IsHttpsPort = true;
                        _serverConfig.IsHttpPort = false;
                    }
                    else
                    {
                        _serverConfig.IsHttpPort = true;
                        _serverConfig.IsHttpsPort = false;
                    }
                }
                else
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// The address validator is only engaged when internet access is enabled.
        /// </summary>
        private void tbIpAddress_Enter(object sender, EventArgs e)
        {
            if (cbAccessConfig.Checked)
            {
                _hostNameValidator.FieldEnter(sender);
            }
        }

        private void tbPort_Enter(object sender, EventArgs e)
        {
            _portValidator.FieldEnter(sender);
        }
        /// <summary>
        /// Also called when InitUI sets the box from code, so it raises ConfigurationChangedByUser
        /// then too.
        /// </summary>
        private void cbAccessConfig_CheckedChanged(object sender, EventArgs e)
        {
            _serverConfig.Enabled = cbAccessConfig.Checked;
            UpdateUiAccessConfig();

            OnConfigurationChangedByUser(sender, e);
        }

        /// <summary>
        /// The address box is editable only with a static address. Dynamic IP can only be toggled
        /// while SmartConnect is checked.
        /// </summary>
        private void UpdateUiAccessConfig()
        {
            tb_Port.Enabled = _serverConfig.Enabled;
            rb_HTTP.Enabled = _serverConfig.Enabled;
            rb_HTTPS.Enabled = _serverConfig.Enabled;
            checkBoxDisableDefaultAddress.Enabled = _serverConfig.Enabled;
            tbIpAddress.Enabled = _serverConfig.Enabled && !_serverConfig.DynamicIp;
            cbDynamicIP.Enabled = _serverConfig.Enabled && cbSmartConnect.Checked;
        }

        private void cbAccessConfig_Click(object sender, EventArgs e)
        {
            UpdateUiAccessConfig();
        }

        internal void OnUserChange(object sender, EventArgs e)
        {
            ConfigurationChangedByUser?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Switching to dynamic IP blanks the box. Switching back restores the last static address
        /// kept in _serverConfig, or blank if there is none.
        /// </summary>
        private void cbDynamicIP_CheckedChanged(object sender, EventArgs e)
        {
            _serverConfig.DynamicIp = cbDynamicIP.Checked;
            tbIpAddress.Enabled = !cbDynamicIP.Checked;
            tbIpAddress.Text = cbDynamicIP.Checked ? string.Empty : _serverConfig.Address == null ? string.Empty : _serverConfig.Address.ToString();
            OnConfigurationChangedByUser(this, null);
        }

        private void checkBoxDisabledefaultAddress_CheckedChanged(object sender, EventArgs e)
        {
            _serverConfig.DisableDefaultAddress = checkBoxDisableDefaultAddress.Checked;
            OnConfigurationChangedByUser(sender, e);
        }

        /// <summary>
        /// Text put in while dynamic IP is checked comes from server status, so only edits to a
        /// static address count as user changes.
        /// </summary>
        private void tbIpAddress_TextChanged(object sender, EventArgs e)
        {
            if (!cbDynamicIP.Checked)
            {
                OnUserChange(this, null);
            }
        }

        #endregion
        
        /// <summary>
        /// InitUI re-evaluates the notification group and the dynamic-IP enabling against the new
        /// SmartConnect state.
        /// </summary>
        private void cbSmartConnect_CheckedChanged(object sender, EventArgs e)
        {
            InitUI();
            OnConfigurationChangedByUser(sender, e);
        }

        #region smartconnect notification events

        private void btnSmartTokenCopy_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(tbSmartToken.Text);
        }

        private void btnSmartLinkCopy_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(tbSmartLink.Text);
        }
        
        /// <summary>
        /// The button and email box are locked before the background connect. They are unlocked by
        /// UpdateButtonSend, either from Callback after the send or here when the connect status
        /// stays below LoggedIn.
        /// </summary>
        private void btnSend_Click(object sender, EventArgs e)
        {

            if (ValidateEmails(tbInvitationMail.Text))
            {
                btnSend.Enabled = false;
                tbInvitationMail.Enabled = false;
                lcStatus.Text = _invitationSending;
                Task.Factory.StartNew(() =>
                {
                    var status = ServerConnector.Connect(ServerParams, Callback);
                    if (status < ServerConnector.UpdateState.LoggedIn)
                    {
                        UpdateButtonSend(_invitationFailedToSendMessage);
                    }
                });
            }
            else
            {
                MessageBoxHandler.Handle(_enterValidEmailMessage);
            }
        }

        private bool ValidateEmails(string text)
        {
            bool valid = true;
            if (!string.IsNullOrEmpty(text))
            {
                if (text.Split(";".ToCharArray()).Any(email => !EmailValidator.IsValidEmail(email.Trim())))
                {
                    valid = false;
                }
            }
            else
            {
                valid = false;
            }
            return valid;
        }

        /// <summary>
        /// Maps the selected display name back to its culture code, falling back to "en-US" when
        /// nothing is selected. The email box text is sent as typed, with its separators.
        /// </summary>
        private void Callback(SDK.Portable.Server.Base.Connection.Connection connection, ServerData serverData)
        {
            string language = cbEmailLanguages.SelectedIndex >= 0 ? EmailLanguages[cbEmailLanguages.Items[cbEmailLanguages.SelectedIndex].ToString()] : "en-US";
            var invitationParams = new InvitationParams
            {
                Emails = tbInvitationMail.Text,
                SpecificCulture = language
            };

            var message = _invitationSuccessfullySentMessage;
            var res = connection.Invitation.SendInvitation(invitationParams, _sendInvitationTimeout);
            if (res.ErrorCode != ErrorCodes.NoError)
            {
                // The error-code suffix is null unless extended admin info is on, so the message
                // is then just the failure text.
                message = _invitationFailedToSendMessage + GetErrorCodeString(res.ErrorCode);
            }
            UpdateButtonSend(message);
        }
        
        /// <summary>
        /// Example of the suffix: " (Error Code X)", where X is the enum name. Otherwise it returns
        /// null.
        /// </summary>
        private string GetErrorCodeString(ErrorCodes errorCode)
        {
            string ret = null;
            if (DebugInfo.Instance.ExtendedAdmin)
            {
                ret = " (Error Code " + errorCode + ")";
            }
            return ret;
        }
        
        /// <summary>
        /// Uses a non-blocking BeginInvoke to reach the UI thread. The controls are re-enabled only
        /// while the connection is still Connected.
        /// </summary>
        private void UpdateButtonSend(string message = "")
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(UpdateButtonSend), message);
                return;
            }
            btnSend.Enabled = ServerConnectionStatus == ServerConnectionStatus.Connected;
            tbInvitationMail.Enabled = ServerConnectionStatus == ServerConnectionStatus.Connected;
            lcStatus.Text = message;
        }
        

        /// <summary>
        /// Any key press clears the last send status so a stale result is not shown next to edited
        /// addresses.
        /// </summary>
        private void TbInvitationMailKeyDown(object sender, KeyEventArgs e)
        {
            lcStatus.Text = string.Empty;
        }
        
        /// <summary>
        /// Starts from the OEM default link and replaces it with the sanitized app link if the
        /// server reports one within three seconds. Returns null when ServerParams has switched to
        /// another server meanwhile, so that server's result is dropped.
        /// </summary>
        private string GetSmartLink()
        {
            var smartLink = OemResources.Instance.AbsRedirectServiceAppLink;

            var serverId = ServerParams.ServerId;

            ServerConnector.Connect(ServerParams, (connection, serverData) =>
            {
                var result = connection.Invitation.GetInvitationLinks(TimeSpan.FromSeconds(3));
                if (result != null && result.InvitationParams.CheckForMask(InvitationParamsHelper.ParamMask.AppLink))
                {
                    smartLink = CharactersSanitizer.SanitizeUri(result.InvitationParams.AppLink, UriKind.Absolute);
                }
            });

            if (serverId != ServerParams.ServerId)
                return null;

            return smartLink;
        }

        /// <summary>
        /// A null link, such as a stale one from GetSmartLink, is ignored before any marshalling.
        /// </summary>
        private void UpdateSmartLink(string smartLink)
        {
            if (smartLink == null)
            {
                return;
            }

            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(UpdateSmartLink), smartLink);
                return;
            }

            tbSmartLink.Text = smartLink;
        }

        /// <summary>
        /// Runs only when SmartConnect is checked. GetSmartLink connects to the server, so it runs
        /// on a thread-pool task.
        /// </summary>
        private void UpdateSmartLink()
        {
            if (cbSmartConnect.Checked)
            {
                Task.Factory.StartNew(() =>
                {
                    UpdateSmartLink(GetSmartLink());
                });
            }
        }

        #endregion
        #region auto generated

        /// <summary>
        /// Disposes the designer component container before the base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

  
        #endregion
        #endregion

        private IContainer components = null;
        internal CheckBox cbUpnpDiscoverability;
        internal Label labelWatchDogSeconds;
        internal Label labelWatchDogTimeout;
        private NumericUpDown numUpDownWatchDogTimeout;
        private GroupBox gbGeneral;
        internal CheckBox cbStaticPortMappingEnabled;
        internal CheckBox cbSmartConnect;
        private GroupBox gbSmartConnectNotification;
        private Label lcSmartLink;
        private Button btnSend;
        private WatermarkTextBox tbInvitationMail;
        private Label lcInvitationMail;
        private Button btnSmartTokenCopy;
        private Label lcSmartToken;
        private TextBox tbSmartToken;
        private TextBox tbSmartLink;
        private Button btnSmartLinkCopy;
        private Label lcStatus;
        private Label lcEmailLanguage;
        private ComboBox cbEmailLanguages;
        private Panel panelExpired;
        private Label labelExpiredLine1;
        private PictureBox pictureBoxExpiredLabel;
        private PictureBox pictureBoxExpiredEnabled;
        private Label labelExpiredLine2;
        private PictureBox pictureBoxExpiredNotification;
        internal CheckBox cbAccessConfig;
        internal RadioButton rb_HTTPS;
        internal RadioButton rb_HTTP;
        private TableLayoutPanel tableLayoutPanel1;
        internal Label lcIPAddress;
        private TextBox tbIpAddress;
        internal TextBox tb_Port;
        private ListView lvAutomaticAddresses;
        private ColumnHeader colName;
        internal CheckBox checkBoxDisableDefaultAddress;
        private Label label1;
        internal Label lb_Port;
        internal CheckBox cbDynamicIP;
        private PictureBox pictureBoxExpiredDynamicIp;
        private GroupBox gbInternetAccess;
        /// <summary>
        /// Read once in the constructor: OEM address-book support and the SmartConnect license.
        /// </summary>
        private readonly bool _absOemEnabled;
        private readonly bool _absLicenseEnabled;
        /// <summary>
        /// True unless OEM support is on without a license. It drives whether cbSmartConnect is
        /// enabled.
        /// </summary>
        private bool _absEnabled;
        /// <summary>
        /// Designer layout and event wiring. AutoValidate is disabled, so validation runs only
        /// through ValidateChildren or ValidateData. The watchdog box steps by 5 within a 5–300
        /// range.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccessUserControl));
            this.cbUpnpDiscoverability = new System.Windows.Forms.CheckBox();
            this.labelWatchDogSeconds = new System.Windows.Forms.Label();
            this.labelWatchDogTimeout = new System.Windows.Forms.Label();
            this.numUpDownWatchDogTimeout = new System.Windows.Forms.NumericUpDown();
            this.gbGeneral = new System.Windows.Forms.GroupBox();
            this.pictureBoxExpiredEnabled = new System.Windows.Forms.PictureBox();
            this.cbSmartConnect = new System.Windows.Forms.CheckBox();
            this.cbStaticPortMappingEnabled = new System.Windows.Forms.CheckBox();
            this.gbSmartConnectNotification = new System.Windows.Forms.GroupBox();
            this.lcEmailLanguage = new System.Windows.Forms.Label();
            this.cbEmailLanguages = new System.Windows.Forms.ComboBox();
            this.lcStatus = new System.Windows.Forms.Label();
            this.tbSmartLink = new System.Windows.Forms.TextBox();
            this.btnSmartLinkCopy = new System.Windows.Forms.Button();
            this.tbSmartToken = new System.Windows.Forms.TextBox();
            this.lcSmartLink = new System.Windows.Forms.Label();
            this.btnSend = new System.Windows.Forms.Button();
            this.tbInvitationMail = new VideoOS.Mobile.Administrator.Admin.Mobile.Common.WatermarkTextBox();
            this.lcInvitationMail = new System.Windows.Forms.Label();
            this.btnSmartTokenCopy = new System.Windows.Forms.Button();
            this.lcSmartToken = new System.Windows.Forms.Label();
            this.panelExpired = new System.Windows.Forms.Panel();
            this.labelExpiredLine2 = new System.Windows.Forms.Label();
            this.pictureBoxExpiredLabel = new System.Windows.Forms.PictureBox();
            this.labelExpiredLine1 = new System.Windows.Forms.Label();
            this.pictureBoxExpiredNotification = new System.Windows.Forms.PictureBox();
            this.cbAccessConfig = new System.Windows.Forms.CheckBox();
            this.rb_HTTPS = new System.Windows.Forms.RadioButton();
            this.rb_HTTP = new System.Windows.Forms.RadioButton();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.pictureBoxExpiredDynamicIp = new System.Windows.Forms.PictureBox();
            this.cbDynamicIP = new System.Windows.Forms.CheckBox();
            this.lb_Port = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBoxDisableDefaultAddress = new System.Windows.Forms.CheckBox();
            this.lvAutomaticAddresses = new System.Windows.Forms.ListView();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.tb_Port = new System.Windows.Forms.TextBox();
            this.tbIpAddress = new System.Windows.Forms.TextBox();
            this.lcIPAddress = new System.Windows.Forms.Label();
            this.gbInternetAccess = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownWatchDogTimeout)).BeginInit();
            this.gbGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxExpiredEnabled)).BeginInit();
            this.gbSmartConnectNotification.SuspendLayout();
            this.panelExpired.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxExpiredLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxExpiredNotification)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxExpiredDynamicIp)).BeginInit();
            this.gbInternetAccess.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbUpnpDiscoverability
            // 
            resources.ApplyResources(this.cbUpnpDiscoverability, "cbUpnpDiscoverability");
            this.cbUpnpDiscoverability.Name = "cbUpnpDiscoverability";
            this.cbUpnpDiscoverability.UseVisualStyleBackColor = true;
            this.cbUpnpDiscoverability.CheckedChanged += new System.EventHandler(this.OnConfigurationChangedByUser);
            // 
            // labelWatchDogSeconds
            // 
            resources.ApplyResources(this.labelWatchDogSeconds, "labelWatchDogSeconds");
            this.labelWatchDogSeconds.Name = "labelWatchDogSeconds";
            // 
            // labelWatchDogTimeout
            // 
            resources.ApplyResources(this.labelWatchDogTimeout, "labelWatchDogTimeout");
            this.labelWatchDogTimeout.Name = "labelWatchDogTimeout";
            // 
            // numUpDownWatchDogTimeout
            // 
            this.numUpDownWatchDogTimeout.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
            resources.ApplyResources(this.numUpDownWatchDogTimeout, "numUpDownWatchDogTimeout");
            this.numUpDownWatchDogTimeout.Maximum = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.numUpDownWatchDogTimeout.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.numUpDownWatchDogTimeout.Name = "numUpDownWatchDogTimeout";
            this.numUpDownWatchDogTimeout.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.numUpDownWatchDogTimeout.ValueChanged += new System.EventHandler(this.OnUserChange);
            // 
            // gbGeneral
            // 
            resources.ApplyResources(this.gbGeneral, "gbGeneral");
            this.gbGeneral.Controls.Add(this.pictureBoxExpiredEnabled);
            this.gbGeneral.Controls.Add(this.cbSmartConnect);
            this.gbGeneral.Controls.Add(this.cbStaticPortMappingEnabled);
            this.gbGeneral.Controls.Add(this.cbUpnpDiscoverability);
            this.gbGeneral.Controls.Add(this.numUpDownWatchDogTimeout);
            this.gbGeneral.Controls.Add(this.labelWatchDogTimeout);
            this.gbGeneral.Controls.Add(this.labelWatchDogSeconds);
            this.gbGeneral.Name = "gbGeneral";
            this.gbGeneral.TabStop = false;
            // 
            // pictureBoxExpiredEnabled
            // 
            this.pictureBoxExpiredEnabled.Image = global::VideoOS.Mobile.Administrator.Properties.Resources.Exclamation;
            resources.ApplyResources(this.pictureBoxExpiredEnabled, "pictureBoxExpiredEnabled");
            this.pictureBoxExpiredEnabled.Name = "pictureBoxExpiredEnabled";
            this.pictureBoxExpiredEnabled.TabStop = false;
            // 
            // cbSmartConnect
            // 
            resources.ApplyResources(this.cbSmartConnect, "cbSmartConnect");
            this.cbSmartConnect.Name = "cbSmartConnect";
            this.cbSmartConnect.UseVisualStyleBackColor = true;
            this.cbSmartConnect.CheckedChanged += new System.EventHandler(this.cbSmartConnect_CheckedChanged);
            // 
            // cbStaticPortMappingEnabled
            // 
            resources.ApplyResources(this.cbStaticPortMappingEnabled, "cbStaticPortMappingEnabled");
            this.cbStaticPortMappingEnabled.Name = "cbStaticPortMappingEnabled";
            this.cbStaticPortMappingEnabled.UseVisualStyleBackColor = true;
            this.cbStaticPortMappingEnabled.CheckedChanged += new System.EventHandler(this.OnConfigurationChangedByUser);
            // 
            // gbSmartConnectNotification
            // 
            resources.ApplyResources(this.gbSmartConnectNotification, "gbSmartConnectNotification");
            this.gbSmartConnectNotification.Controls.Add(this.lcEmailLanguage);
            this.gbSmartConnectNotification.Controls.Add(this.cbEmailLanguages);
            this.gbSmartConnectNotification.Controls.Add(this.lcStatus);
            this.gbSmartConnectNotification.Controls.Add(this.tbSmartLink);
            this.gbSmartConnectNotification.Controls.Add(this.btnSmartLinkCopy);
            this.gbSmartConnectNotification.Controls.Add(this.tbSmartToken);
            this.gbSmartConnectNotification.Controls.Add(this.lcSmartLink);
            this.gbSmartConnectNotification.Controls.Add(this.btnSend);
            this.gbSmartConnectNotification.Controls.Add(this.tbInvitationMail);
            this.gbSmartConnectNotification.Controls.Add(this.lcInvitationMail);
            this.gbSmartConnectNotification.Controls.Add(this.btnSmartTokenCopy);
            this.gbSmartConnectNotification.Controls.Add(this.lcSmartToken);
            this.gbSmartConnectNotification.Name = "gbSmartConnectNotification";
            this.gbSmartConnectNotification.TabStop = false;
            // 
            // lcEmailLanguage
            // 
            resources.ApplyResources(this.lcEmailLanguage, "lcEmailLanguage");
            this.lcEmailLanguage.Name = "lcEmailLanguage";
            // 
            // cbEmailLanguages
            // 
            this.cbEmailLanguages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbEmailLanguages.FormattingEnabled = true;
            resources.ApplyResources(this.cbEmailLanguages, "cbEmailLanguages");
            this.cbEmailLanguages.Name = "cbEmailLanguages";
            // 
            // lcStatus
            // 
            resources.ApplyResources(this.lcStatus, "lcStatus");
            this.lcStatus.Name = "lcStatus";
            // 
            // tbSmartLink
            // 
            this.tbSmartLink.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.tbSmartLink, "tbSmartLink");
            this.tbSmartLink.Name = "tbSmartLink";
            this.tbSmartLink.ReadOnly = true;
            this.tbSmartLink.TabStop = false;
            // 
            // btnSmartLinkCopy
            // 
            resources.ApplyResources(this.btnSmartLinkCopy, "btnSmartLinkCopy");
            this.btnSmartLinkCopy.Name = "btnSmartLinkCopy";
            this.btnSmartLinkCopy.UseVisualStyleBackColor = true;
            this.btnSmartLinkCopy.Click += new System.EventHandler(this.btnSmartLinkCopy_Click);
            // 
            // tbSmartToken
            // 
            this.tbSmartToken.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.tbSmartToken, "tbSmartToken");
            this.tbSmartToken.Name = "tbSmartToken";
            this.tbSmartToken.ReadOnly = true;
            this.tbSmartToken.TabStop = false;
            // 
            // lcSmartLink
            // 
            resources.ApplyResources(this.lcSmartLink, "lcSmartLink");
            this.lcSmartLink.Name = "lcSmartLink";
            // 
            // btnSend
            // 
            resources.ApplyResources(this.btnSend, "btnSend");
            this.btnSend.Name = "btnSend";
            this.btnSend.UseVisualStyleBackColor = true;
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // tbInvitationMail
            // 
            resources.ApplyResources(this.tbInvitationMail, "tbInvitationMail");
            this.tbInvitationMail.Name = "tbInvitationMail";
            this.tbInvitationMail.WatermarkText = null;
            this.tbInvitationMail.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TbInvitationMailKeyDown);
            // 
            // lcInvitationMail
            // 
            resources.ApplyResources(this.lcInvitationMail, "lcInvitationMail");
            this.lcInvitationMail.Name = "lcInvitationMail";
            // 
            // btnSmartTokenCopy
            // 
            resources.ApplyResources(this.btnSmartTokenCopy, "btnSmartTokenCopy");
            this.btnSmartTokenCopy.Name = "btnSmartTokenCopy";
            this.btnSmartTokenCopy.UseVisualStyleBackColor = true;
            this.btnSmartTokenCopy.Click += new System.EventHandler(this.btnSmartTokenCopy_Click);
            // 
            // lcSmartToken
            // 
            resources.ApplyResources(this.lcSmartToken, "lcSmartToken");
            this.lcSmartToken.Name = "lcSmartToken";
            // 
            // panelExpired
            // 
            resources.ApplyResources(this.panelExpired, "panelExpired");
            this.panelExpired.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(225)))));
            this.panelExpired.Controls.Add(this.labelExpiredLine2);
            this.panelExpired.Controls.Add(this.pictureBoxExpiredLabel);
            this.panelExpired.Controls.Add(this.labelExpiredLine1);
            this.panelExpired.Name = "panelExpired";
            // 
            // labelExpiredLine2
            // 
            resources.ApplyResources(this.labelExpiredLine2, "labelExpiredLine2");
            this.labelExpiredLine2.Name = "labelExpiredLine2";
            // 
            // pictureBoxExpiredLabel
            // 
            this.pictureBoxExpiredLabel.Image = global::VideoOS.Mobile.Administrator.Properties.Resources.Exclamation;
            resources.ApplyResources(this.pictureBoxExpiredLabel, "pictureBoxExpiredLabel");
            this.pictureBoxExpiredLabel.Name = "pictureBoxExpiredLabel";
            this.pictureBoxExpiredLabel.TabStop = false;
            // 
            // labelExpiredLine1
            // 
            resources.ApplyResources(this.labelExpiredLine1, "labelExpiredLine1");
            this.labelExpiredLine1.Name = "labelExpiredLine1";
            // 
            // pictureBoxExpiredNotification
            // 
            this.pictureBoxExpiredNotification.Image = global::VideoOS.Mobile.Administrator.Properties.Resources.Exclamation;
            resources.ApplyResources(this.pictureBoxExpiredNotification, "pictureBoxExpiredNotification");
            this.pictureBoxExpiredNotification.Name = "pictureBoxExpiredNotification";
            this.pictureBoxExpiredNotification.TabStop = false;
            // 
            // cbAccessConfig
            // 
            resources.ApplyResources(this.cbAccessConfig, "cbAccessConfig");
            this.cbAccessConfig.Name = "cbAccessConfig";
            this.cbAccessConfig.UseVisualStyleBackColor = true;
            this.cbAccessConfig.CheckedChanged += new System.EventHandler(this.cbAccessConfig_CheckedChanged);
            // 
            // rb_HTTPS
            // 
            resources.ApplyResources(this.rb_HTTPS, "rb_HTTPS");
            this.rb_HTTPS.Checked = true;
            this.rb_HTTPS.Name = "rb_HTTPS";
            this.rb_HTTPS.TabStop = true;
            this.rb_HTTPS.UseVisualStyleBackColor = true;
            this.rb_HTTPS.CheckedChanged += new System.EventHandler(this.OnConfigurationChangedByUser);
            // 
            // rb_HTTP
            // 
            resources.ApplyResources(this.rb_HTTP, "rb_HTTP");
            this.rb_HTTP.Name = "rb_HTTP";
            this.rb_HTTP.TabStop = true;
            this.rb_HTTP.UseVisualStyleBackColor = true;
            this.rb_HTTP.CheckedChanged += new System.EventHandler(this.OnConfigurationChangedByUser);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.lcIPAddress, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.tbIpAddress, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.tb_Port, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.lvAutomaticAddresses, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxDisableDefaultAddress, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.label1, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.lb_Port, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.cbDynamicIP, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.pictureBoxExpiredDynamicIp, 0, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // pictureBoxExpiredDynamicIp
            // 
            this.pictureBoxExpiredDynamicIp.Image = global::VideoOS.Mobile.Administrator.Properties.Resources.Exclamation;
            resources.ApplyResources(this.pictureBoxExpiredDynamicIp, "pictureBoxExpiredDynamicIp");
            this.pictureBoxExpiredDynamicIp.Name = "pictureBoxExpiredDynamicIp";
            this.pictureBoxExpiredDynamicIp.TabStop = false;
            // 
            // cbDynamicIP
            // 
            resources.ApplyResources(this.cbDynamicIP, "cbDynamicIP");
            this.tableLayoutPanel1.SetColumnSpan(this.cbDynamicIP, 2);
            this.cbDynamicIP.Name = "cbDynamicIP";
            this.cbDynamicIP.UseVisualStyleBackColor = true;
            this.cbDynamicIP.CheckedChanged += new System.EventHandler(this.cbDynamicIP_CheckedChanged);
            // 
            // lb_Port
            // 
            resources.ApplyResources(this.lb_Port, "lb_Port");
            this.lb_Port.Name = "lb_Port";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // checkBoxDisableDefaultAddress
            // 
            resources.ApplyResources(this.checkBoxDisableDefaultAddress, "checkBoxDisableDefaultAddress");
            this.tableLayoutPanel1.SetColumnSpan(this.checkBoxDisableDefaultAddress, 2);
            this.checkBoxDisableDefaultAddress.Name = "checkBoxDisableDefaultAddress";
            this.checkBoxDisableDefaultAddress.UseVisualStyleBackColor = true;
            this.checkBoxDisableDefaultAddress.CheckedChanged += new System.EventHandler(this.checkBoxDisabledefaultAddress_CheckedChanged);
            // 
            // lvAutomaticAddresses
            // 
            this.lvAutomaticAddresses.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colName});
            this.tableLayoutPanel1.SetColumnSpan(this.lvAutomaticAddresses, 2);
            resources.ApplyResources(this.lvAutomaticAddresses, "lvAutomaticAddresses");
            this.lvAutomaticAddresses.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvAutomaticAddresses.HideSelection = false;
            this.lvAutomaticAddresses.Name = "lvAutomaticAddresses";
            this.lvAutomaticAddresses.TabStop = false;
            this.lvAutomaticAddresses.UseCompatibleStateImageBehavior = false;
            this.lvAutomaticAddresses.View = System.Windows.Forms.View.Details;
            // 
            // colName
            // 
            resources.ApplyResources(this.colName, "colName");
            // 
            // tb_Port
            // 
            resources.ApplyResources(this.tb_Port, "tb_Port");
            this.tb_Port.Name = "tb_Port";
            this.tb_Port.TextChanged += new System.EventHandler(this.OnConfigurationChangedByUser);
            this.tb_Port.Enter += new System.EventHandler(this.tbPort_Enter);
            this.tb_Port.Validating += new System.ComponentModel.CancelEventHandler(this.tbPort_Validating);
            // 
            // tbIpAddress
            // 
            resources.ApplyResources(this.tbIpAddress, "tbIpAddress");
            this.tbIpAddress.Name = "tbIpAddress";
            this.tbIpAddress.TextChanged += new System.EventHandler(this.tbIpAddress_TextChanged);
            this.tbIpAddress.Enter += new System.EventHandler(this.tbIpAddress_Enter);
            this.tbIpAddress.Validating += new System.ComponentModel.CancelEventHandler(this.tbIpAddress_Validating);
            // 
            // lcIPAddress
            // 
            resources.ApplyResources(this.lcIPAddress, "lcIPAddress");
            this.lcIPAddress.Name = "lcIPAddress";
            // 
            // gbInternetAccess
            // 
            resources.ApplyResources(this.gbInternetAccess, "gbInternetAccess");
            this.gbInternetAccess.Controls.Add(this.tableLayoutPanel1);
            this.gbInternetAccess.Controls.Add(this.rb_HTTP);
            this.gbInternetAccess.Controls.Add(this.rb_HTTPS);
            this.gbInternetAccess.Controls.Add(this.cbAccessConfig);
            this.gbInternetAccess.Name = "gbInternetAccess";
            this.gbInternetAccess.TabStop = false;
            // 
            // AccessUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(this.pictureBoxExpiredNotification);
            this.Controls.Add(this.panelExpired);
            this.Controls.Add(this.gbSmartConnectNotification);
            this.Controls.Add(this.gbInternetAccess);
            this.Controls.Add(this.gbGeneral);
            this.Name = "AccessUserControl";
            this.Controls.SetChildIndex(this.gbGeneral, 0);
            this.Controls.SetChildIndex(this.gbInternetAccess, 0);
            this.Controls.SetChildIndex(this.gbSmartConnectNotification, 0);
            this.Controls.SetChildIndex(this.panelExpired, 0);
            this.Controls.SetChildIndex(this.pictureBoxExpiredNotification, 0);
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownWatchDogTimeout)).EndInit();
            this.gbGeneral.ResumeLayout(false);
            this.gbGeneral.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxExpiredEnabled)).EndInit();
            this.gbSmartConnectNotification.ResumeLayout(false);
            this.gbSmartConnectNotification.PerformLayout();
            this.panelExpired.ResumeLayout(false);
            this.panelExpired.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxExpiredLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxExpiredNotification)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxExpiredDynamicIp)).EndInit();
            this.gbInternetAccess.ResumeLayout(false);
            this.gbInternetAccess.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
