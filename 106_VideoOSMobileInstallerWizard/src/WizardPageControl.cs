/*
 * Drives the installer wizard page where the management server address and two HTTP ports are
 * entered, prefilled from the registry and from an existing installation's config file.
 * OnBeforeContinue checks the ports on the UI thread, then starts CheckUriThread through an
 * asynchronous delegate call and returns false. CheckUriThread writes its outcome into the shared
 * completed and result fields. LanguageUncabEnded then marshals back to the captured
 * SynchronizationContext, where ShowResultMainThread shows the message and, on an empty result,
 * sets readyToContinue and advances the wizard. CollectParameters later packs the address, server
 * info, HTML-encoded installer configuration and ports for the following steps.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using VideoOS.Installer.Common;
using VideoOS.Installer.Common.Utilities;
using VideoOS.Installer.UI.Framework;
using VideoOS.Installer.UI.Properties;
using VideoOS.Mobile.Configuration;
using VideoOS.Mobile.Configuration.Group;
using VideoOS.Mobile.Helpers;
using VideoOS.Mobile.InstallerWizard.Utilities;
using VideoOS.Mobile.Utilities;

namespace VideoOS.Mobile.InstallerWizard
{
    public class WizardPageControl : WizardPageBase
    {
        /// <summary>
        /// Set by WizardPageProvider to itself; the new modifier hides the base member of the same
        /// name.
        /// </summary>
        public new IWizardPages WizardPagesParent { get; set; }

        /// <summary>
        /// Filled by CheckUriThread on a background thread from the server lookup; it is null until
        /// a lookup has run, which is why CollectParameters reads it with null-conditional access.
        /// </summary>
        private ManagementServerInfo _managementServerInfo = null;
        private bool _serverUrlLocked = false;

        /// <summary>
        /// Reused across calls: CollectParameters overwrites the same keys each time and returns
        /// this same instance.
        /// </summary>
        private Dictionary<string, string> _parameters = new Dictionary<string, string>();
        /// <summary>
        /// Collects settings carried over from an existing installation through the registry and
        /// .config loads, then is serialized in CollectParameters.
        /// </summary>
        private InstallerConfiguration _installerConfig = new InstallerConfiguration();
        /// <summary>
        /// Fallback ports used when neither the registry nor the config file supplies a valid
        /// value.
        /// </summary>
        private const string HttpPortDefaultValue = "8081";
        private const string HttpSecurePortDefaultValue = "8082";
        private const string InstallationModeCustom = "CustomMode";
        private static readonly string[] ValidSchemes = { Uri.UriSchemeHttp, Uri.UriSchemeHttps };

        public WizardPageControl()
        {
            InitializeComponent();

            labelError.Text = "";
            errorIcon.Visible = false;

            IRegistryProvider registryProvider = new RegistryHelper();
            registryInstance = registryProvider.GetRegistryInstance();

            CultureManager.Instance.CultureChanged += new CultureChangedEventHandler(Instance_CultureChanged);

            PageName = WizardPageNames.PageControl;

            WizardPage.PageActivated += WizardPage_PageActivated;
            // A failure while reading prior registry or config values is swallowed, so the page
            // still opens with whatever fields were already filled.
            try
            {
                ReadInitialValuesFromConfig();
            }
            catch (Exception)
            {
            }
            // Runs after the config read so the port boxes get their own layered precedence.
            InitializeDefaultPortValues();
        }

        /// <summary>
        /// Ports are layered: first the constants, then registry values that pass
        /// PortHelper.IsPortValid, then valid ports from the installed config file, each later
        /// source overwriting the earlier. The installation path cached here feeds
        /// ReadInitialPortValuesFromConfig and is set only when the registry value names an
        /// existing file.
        /// </summary>
        private void InitializeDefaultPortValues()
        {
            textBoxHTTPPort.Text = HttpPortDefaultValue;
            textBoxHttpSecurePort.Text = HttpSecurePortDefaultValue;
            if (registryInstance.HasValue("InstallationFolder", data => File.Exists(data)))
            {
                _installationPath = registryInstance.Read("InstallationFolder");
            }

            ReadInitialPortValuesFromRegistry();

            ReadInitialPortValuesFromConfig();
        }

        void WizardPage_PageActivated(object sender, PageEventArgs e)
        {
            // Clearing readyToContinue makes every return to this page run the server check again
            // instead of passing straight through OnBeforeContinue.
            readyToContinue = false;
            labelError.Text = string.Empty;
            errorIcon.Visible = false;
        }

        void Instance_CultureChanged(object sender, CultureChangedEventArgs e)
        {
            Strings.Culture = e.Culture;
        }

        public override void SetParameters(Dictionary<string, string> parameters)
        {
            // Only the exact value CustomMode shows the port panel; a missing key or any other
            // mode hides it and uses the typical-mode title.
            if (parameters.ContainsKey("INSTALLATION_MODE") && parameters["INSTALLATION_MODE"].Equals(InstallationModeCustom))
            {
                panelPorts.Visible = true;
                labelTitle.Text = Strings.WizardPageControl_LabelTitle_CustomMode;
            }
            else
            {
                panelPorts.Visible = false;
                labelTitle.Text = Strings.WizardPageControl_LabelTitle_TypicalMode;
            }

            string serverUri = null;

            // An address that HostHelper.ValidateAddress rejects is ignored, leaving the prefilled
            // text in place.
            if (parameters.ContainsKey("MANAGEMENTSERVERURI") && HostHelper.ValidateAddress(parameters["MANAGEMENTSERVERURI"], out Uri _))
            {
                serverUri = parameters["MANAGEMENTSERVERURI"];
            }

            if (serverUri != null)
            {
                textBoxURI.Text = serverUri;
            }

            //lock the server url
            _serverUrlLocked = parameters.TryGetValue("LOCKMANAGEMENTSERVER", out var lockValue) && lockValue == "true";
            // Only the lowercase string "true" locks the box; "True" or a missing key leaves it
            // editable.
            textBoxURI.Enabled = !_serverUrlLocked;
        }

        public override Dictionary<string, string> CollectParameters()
        {
            var uri = new Uri(textBoxURI.Text);
            _parameters["CALLER"] = ParametersKeys.CallerWizardId.ToString();
            _parameters["MANAGEMENTSERVERURI"] = uri.AbsoluteUri;
            _parameters["MANAGEMENTAPPNAME"] = _managementServerInfo?.HttpAddress.AbsoluteUri;
            _parameters["MANAGEMENTAPPNAMESECURE"] = _managementServerInfo?.HttpsAddress.AbsoluteUri;
            _parameters["IDPADDRESS"] = _managementServerInfo?.IDPAddress.AbsoluteUri;
            _parameters["INSTALLERCONFIGURATION"] = System.Web.HttpUtility.HtmlEncode(_installerConfig.ToString());
            _parameters["HTTPPORT"] = textBoxHTTPPort.Text.Trim();
            _parameters["HTTPSECUREPORT"] = textBoxHttpSecurePort.Text.Trim();
            return _parameters;
        }

        /// <summary>
        /// Works in two passes. The first call checks the ports, disables navigation, starts the
        /// background check and returns false. Once ShowResultMainThread has set readyToContinue
        /// after a successful check, the call returns true immediately.
        /// </summary>
        public override bool OnBeforeContinue()
        {
            if (readyToContinue)
                return true;

            // Port errors are reported synchronously without contacting the server.
            if (!ValidatePorts(out var validationError))
            {
                labelError.Text = validationError;
                errorIcon.Visible = true;
                return false;
            }
            
            labelError.Text = Strings.VALIDATING;
            errorIcon.Visible = false;
            // Next and Back stay disabled until ShowResultMainThread re-enables them, so a second
            // check cannot start while one is running.
            Wizard.NextButton.Enabled = false;
            Wizard.BackButton.Enabled = false;

            // Reset before the worker starts, because CheckUriThread runs each of its stages only
            // while completed is false.
            completed = false;
            result = "";

            // The default credentials are the service account with the password still encrypted;
            // it is decrypted later, and only on the user-account path.
            GlobalData.TryGetValue("SERVICEACCOUNT", out var username);
            GlobalData.TryGetValue("ENCRYPTEDPASSWORD", out var password);
            var isUserAccount = GlobalData.GetValueAsBoolean("USERACCOUNT");

            GlobalData.TryGetValue("MOSVMSUSEBASICUSER", out var vmsUseBasicUser);
            // Matches "True" or "true" alike. In that mode the VMS user and password replace the
            // service account, and the password is decrypted here so LoginCheck receives plain
            // text.
            var isBasic = string.Equals(vmsUseBasicUser, bool.TrueString, StringComparison.OrdinalIgnoreCase);
            if (isBasic)
            {
                GlobalData.TryGetValue("MOSVMSUSER", out username);
                GlobalData.TryGetValue("MOSVMSPASSWORD", out password);
                password = EncryptHelper.DecryptPassword(password, true);
            }
            // Captured on the UI thread and passed as the async state, so the completion callback
            // can send the result back to this thread.
            var deleg = System.Threading.SynchronizationContext.Current;
            _uriCheckDelegate = CheckUriThread;
            // Delegate BeginInvoke runs CheckUriThread on a thread-pool thread and calls
            // LanguageUncabEnded when it finishes.
            _uriCheckDelegate.BeginInvoke(textBoxURI.Text, username, password, isUserAccount, isBasic, LanguageUncabEnded, deleg);

            return false;
        }

        /// <summary>
        /// Checks in order and stops at the first failure: HTTP port validity, secure port
        /// validity, then that the two differ. The equality test compares raw text, so 8081 in both
        /// boxes fails with CANNOTBESAME.
        /// </summary>
        private bool ValidatePorts(out string errorMessage)
        {
            errorMessage = string.Empty;
            if (!PortHelper.IsPortValid(textBoxHTTPPort.Text))
            {
                errorMessage = Strings.INVALIDHTTPPORT;
                return false;
            }

            if (!PortHelper.IsPortValid(textBoxHttpSecurePort.Text))
            {
                errorMessage = Strings.INVALIDHTTPSECUREPORT;
                return false;
            }

            if (textBoxHTTPPort.Text == textBoxHttpSecurePort.Text)
            {
                errorMessage = Strings.CANNOTBESAME;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Translates LoginCheck outcomes into messages; LoginSuccess maps to an empty string,
        /// which ShowResultMainThread treats as success.
        /// </summary>
        private static readonly
            Dictionary<LoginCheck.LoginCheckResult, string> LoginCheckStrings = new Dictionary<LoginCheck.LoginCheckResult, string>
            {
                { LoginCheck.LoginCheckResult.InvalidServerUriFormat, Strings.INVALIDURI },
                { LoginCheck.LoginCheckResult.InvalidusernameFormat, Strings.INVALIDUSERNAME },
                { LoginCheck.LoginCheckResult.LoginFailedServerNotFound, Strings.SERVERNOTFOUND },
                { LoginCheck.LoginCheckResult.LoginFailedInvalidUser, Strings.COULDNOTLOGIN },
                { LoginCheck.LoginCheckResult.LoginSuccess, String.Empty },
                {
                    LoginCheck.LoginCheckResult.RequireAdminRights,
                    Strings.REQUIREADMINISTRATIVERIGHTS
                }
            };

        /// <summary>
        /// Runs on a background thread. Each stage runs only while completed is false, so the first
        /// stage that sets a message stops the rest. The stages are the URI format and scheme
        /// check, then the management server lookup with a scheme match against the identity
        /// provider, then a basic-user login or an account validation. An empty result after all
        /// stages means success.
        /// </summary>
        private void CheckUriThread(string uriString, string username, string password, bool isUserAccount, bool isBasic)
        {
            Uri managementServerAddress = null;
            Uri identityServerAddress = null;

            result = "";
            // TryCreate fails for relative text such as "myserver", which also yields INVALIDURI.
            if (!Uri.TryCreate(uriString, UriKind.Absolute, out managementServerAddress) || !ValidSchemes.Contains(managementServerAddress.Scheme))
            {
                result = Strings.INVALIDURI;
                completed = true;
            }

            if (!completed)
            {
                try
                {
                    if (new ServerHelper().TryGetManagementServerInfo(managementServerAddress, out _managementServerInfo))
                    {
                        // The identity provider must use the same scheme as the entered address;
                        // for example, entering https while the server reports an http identity
                        // provider yields ServerIsRunningUnsecure.
                        if(managementServerAddress.Scheme != _managementServerInfo.IDPAddress.Scheme)
                        {
                            if (_managementServerInfo.IDPAddress.Scheme == Uri.UriSchemeHttp)
                            {
                                result = Resources.ErrorMessage_ServerIsRunningUnsecure;
                            }
                            else
                            {
                                result = Resources.ErrorMessage_ServerIsRunningSecure;
                            }

                            completed = true;
                        }

                        // Copied even when the scheme check failed, but completed then skips the
                        // later stages that would use it.
                        identityServerAddress = new Uri(_managementServerInfo.IDPAddress.AbsoluteUri);
                    }
                    else
                    {
                        result = Strings.Temp_SERVERNOTFOUND;
                        completed = true;
                    }
                }
                catch (ServerHelper.ServerException e)
                {
                    result = e.Message;
                    completed = true;
                }
            }

            // Basic-user mode checks the login directly against the entered address and ends the
            // chain with the mapped message, which is empty on success.
            if (!completed & isBasic)
            {
                var loginCheckResult = LoginCheck.CheckLogin(uriString, username, password);
                result = LoginCheckStrings[loginCheckResult];
                completed = true;
            }

            if (!completed)
            {
                string validateResult;

                // A user account is validated with its decrypted password; otherwise the built-in
                // account is checked by impersonating it with a null password.
                if (isUserAccount)
                {
                    validateResult = Validate(managementServerAddress, identityServerAddress, username, EncryptHelper.DecryptPassword(password, true));
                }
                else
                {
                    validateResult = BuiltinUserLoginCheck(managementServerAddress, identityServerAddress, username, null);
                }

                if (validateResult != "")
                {
                    result = validateResult;
                    completed = true;
                }
            }

            // Set on every path so ShowResultMainThread always displays result, including the
            // empty success case.
            completed = true;
        }

        /// <summary>
        /// Impersonates the system account first, then logs the named account on as a service and
        /// validates under that identity with empty credentials. Any exception becomes a message
        /// that prefers the inner exception's text. The finally block stops system impersonation on
        /// every path, after the using block has disposed the account impersonation.
        /// </summary>
        private string BuiltinUserLoginCheck(Uri managementServerAddress, Uri identityServerAddress, string username, System.Security.SecureString password)
        {
            var tmpResult = string.Empty;
            try
            {
                SystemImpersonsation.ImpersonateSystem();
                using (var impersonation = new Impersonation(username, null, password, LogonType.Service))
                {
                    impersonation.Impersonate();
                    tmpResult = Validate(managementServerAddress, identityServerAddress, "", "");
                }
            }
            catch (Exception ex)
            {
                tmpResult = "Error checking built in user credentials! DETAILS: " +
                            (ex.InnerException != null
                                ? ex.InnerException.Message
                                : ex.Message);
            }
            finally
            {
                SystemImpersonsation.StopImpersonation();
            }

            return tmpResult;
        }

        /// <summary>
        /// Runs on the UI thread through SynchronizationContext.Send. Navigation is re-enabled on
        /// every outcome, and only an exactly empty result sets readyToContinue and moves to the
        /// next page.
        /// </summary>
        private void ShowResultMainThread(object state)
        {
            if (completed)
            {
                labelError.Text = result;

                if (!string.IsNullOrWhiteSpace(result))
                {
                    errorIcon.Visible = true;
                }
            }

            Wizard.NextButton.Enabled = true;
            Wizard.BackButton.Enabled = true;

            if (result == "")
            {
                readyToContinue = true;
                Wizard.MoveToNextPage();
            }
        }

        /// <summary>
        /// Its signature matches CheckUriThread so that method can be run with BeginInvoke and
        /// ended with EndInvoke.
        /// </summary>
        private delegate void BeginUriCheckDelegate(string hostname, string username, string password, bool isUserAccount, bool isBasic);

        /// <summary>
        /// Completion callback on the worker thread. EndInvoke rethrows any exception raised in
        /// CheckUriThread, and the UI update is then skipped. AsyncState carries the UI
        /// SynchronizationContext, and Send blocks until ShowResultMainThread has run there.
        /// </summary>
        private void LanguageUncabEnded(IAsyncResult ar)
        {
            try
            {
                if (_uriCheckDelegate != null)
                {
                    _uriCheckDelegate.EndInvoke(ar);
                }

                ((System.Threading.SynchronizationContext)ar.AsyncState).Send(ShowResultMainThread, null);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Registry values load first. If the registry names an existing installation file, its
        /// config replaces the address box, even with an empty string when the stored IP is blank
        /// or the port is 0.
        /// </summary>
        private void ReadInitialValuesFromConfig()
        {
            ReadInitialValuesFromRegistry();

            if (registryInstance.HasValue("InstallationFolder", data => File.Exists(data)))
            {
                var installationFolder = registryInstance.Read("InstallationFolder");

                var internalConfig = new InternalConfigBase(installationFolder);
                internalConfig.InitFromConfigurationFile();

                var protocol = internalConfig.ManagementServer.Address.Scheme;
                var ip = internalConfig.ManagementServer.Address.IP;
                var port = internalConfig.ManagementServer.Address.Port;
                var uri = "";
                if (!string.IsNullOrWhiteSpace(ip) &&
                    port != 0)
                {
                    uri = new UriBuilder(protocol, ip, port).Uri.AbsoluteUri;
                }
                textBoxURI.Text = uri;

                // The registry path passed File.Exists, so it names a file, and the config file
                // read is that path with ".config" appended.
                CustomActionsCommon.LoadInstallerConfigFromExeConfig(_installerConfig, $"{installationFolder}.config");
            }

            // Any id that is still null or equal to Guid.Empty after both loads gets a new GUID,
            // so every id has a value before CollectParameters serializes the configuration.
            _installerConfig.ServerId = _installerConfig.ServerId == null || _installerConfig.ServerId == Guid.Empty.ToString() ? Guid.NewGuid().ToString() : _installerConfig.ServerId;
            _installerConfig.ServerIdS = _installerConfig.ServerIdS == null || _installerConfig.ServerIdS == Guid.Empty.ToString() ? Guid.NewGuid().ToString() : _installerConfig.ServerIdS;
            _installerConfig.ServerIdT = _installerConfig.ServerIdT == null || _installerConfig.ServerIdT == Guid.Empty.ToString() ? Guid.NewGuid().ToString() : _installerConfig.ServerIdT;
        }

        private void ReadInitialValuesFromRegistry()
        {
            registryInstance.InitTextBox(textBoxURI, "SurveillanceName");
            registryInstance.InitTextBox(textBoxURI, "SurveillancePort");
            _installerConfig.LoggingFilePath = SetLoggingPathFromRegistryIfNotDefaultValue(_installerConfig.LoggingFilePath);
            var osmIpAddresses = registryInstance.InitValue(string.Empty, "OSMADDRESSES");
            // Addresses are stored pipe-separated with blank entries dropped, so "a||b|" yields
            // [a, b] and an empty value yields an empty list.
            _installerConfig.OsmAddresses = osmIpAddresses.Split('|').Where(el => !string.IsNullOrWhiteSpace(el)).ToList();
            _installerConfig.ServerId = registryInstance.InitValue(_installerConfig.ServerId, "SERVERID");
            _installerConfig.ServerIdS = registryInstance.InitValue(_installerConfig.ServerIdS, "SERVERIDS");
            _installerConfig.ServerIdT = registryInstance.InitValue(_installerConfig.ServerIdT, "SERVERIDT");
            _installerConfig.ExportsFolder = registryInstance.InitValue(_installerConfig.ExportsFolder, "ExportFolder");
            _installerConfig.CertificationPassword = registryInstance.InitValue(_installerConfig.CertificationPassword, "Certificate");
        }

        /// <summary>
        /// Returns null when the LogFolder value matches the default Logs folder pattern, so only a
        /// non-default folder is carried into the configuration.
        /// </summary>
        private string SetLoggingPathFromRegistryIfNotDefaultValue(string initValue)
        {
            var folderTest = registryInstance.InitValue(initValue, "LogFolder");
            if (!string.IsNullOrEmpty(folderTest) && Regex.IsMatch(folderTest, @".*\\Northwind Mobile Server\\Logs"))
            {
                return null;
            }

            return folderTest;
        }

        /// <summary>
        /// Needs _installationPath from InitializeDefaultPortValues. Each meta-channel port
        /// replaces its box only when valid, so an invalid stored port leaves the registry or
        /// default value in place.
        /// </summary>
        private void ReadInitialPortValuesFromConfig()
        {
            if (!string.IsNullOrWhiteSpace(_installationPath))
            {
                _internalConfig = new InternalConfigBase(_installationPath);
                _internalConfig.InitFromConfigurationFile();
                if (PortHelper.IsPortValid(_internalConfig.HttpMetaChannel.Address.Port))
                {
                    textBoxHTTPPort.Text = _internalConfig.HttpMetaChannel.Address.Port.ToString();
                }

                if (PortHelper.IsPortValid(_internalConfig.HttpSecureMetaChannel.Address.Port))
                {
                    textBoxHttpSecurePort.Text = _internalConfig.HttpSecureMetaChannel.Address.Port.ToString();
                }
            }
        }

        /// <summary>
        /// A missing or invalid registry port falls back to its default constant.
        /// </summary>
        private void ReadInitialPortValuesFromRegistry()
        {
            registryInstance.InitTextBox(textBoxHTTPPort, "PortHttp");
            if (!PortHelper.IsPortValid(textBoxHTTPPort.Text))
            {
                textBoxHTTPPort.Text = HttpPortDefaultValue;
            }

            registryInstance.InitTextBox(textBoxHttpSecurePort, "PortHttpSecured");
            if (!PortHelper.IsPortValid(textBoxHttpSecurePort.Text))
            {
                textBoxHttpSecurePort.Text = HttpSecurePortDefaultValue;
            }
        }

        /// <summary>
        /// Returns an empty string on a successful login, the ServerException message for server
        /// errors, and the server-not-found text for a refused login or any other exception.
        /// </summary>
        private string Validate(Uri managementServerAddress, Uri identityServerAddress, string username, string password)
        {
            try
            {
                var creds = ServerHelper.ResolveCredentials(username, password);
                return ServerHelper.TryLoginToCorporate(managementServerAddress, identityServerAddress, creds) ? "" : Strings.Temp_SERVERNOTFOUND;
            }
            catch (ServerHelper.ServerException e)
            {
                return e.Message;
            }
            catch
            {
                return Strings.Temp_SERVERNOTFOUND;
            }
        }

        private InternalConfigBase _internalConfig;
        private string _installationPath;
        /// <summary>
        /// completed and result are written by CheckUriThread on the worker thread and read by
        /// ShowResultMainThread after Send switches to the UI thread.
        /// </summary>
        private bool completed = false;
        private bool readyToContinue = false;
        private BeginUriCheckDelegate _uriCheckDelegate;
        private string result = "";
        private Helpers.IRegistryHelper registryInstance;

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The port boxes and their labels sit inside panelPorts so SetParameters can show or hide
        /// them together; layout and text come from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizardPageControl));
            this.labelTitle = new System.Windows.Forms.Label();
            this.textBoxURI = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.labelError = new System.Windows.Forms.Label();
            this.labelPorts = new System.Windows.Forms.Label();
            this.labelPort1 = new System.Windows.Forms.Label();
            this.labelPort2 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.textBoxHTTPPort = new System.Windows.Forms.TextBox();
            this.textBoxHttpSecurePort = new System.Windows.Forms.TextBox();
            this.panelPorts = new System.Windows.Forms.Panel();
            this.errorIcon = new System.Windows.Forms.PictureBox();
            this.WizardPage.SuspendLayout();
            this.panelPorts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // WizardPage
            // 
            this.WizardPage.AutoScaleDimensions = new System.Drawing.SizeF(0F, 0F);
            this.WizardPage.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.WizardPage.BackColor = System.Drawing.Color.Transparent;
            this.WizardPage.Controls.Add(this.errorIcon);
            this.WizardPage.Controls.Add(this.panelPorts);
            this.WizardPage.Controls.Add(this.label5);
            this.WizardPage.Controls.Add(this.label6);
            this.WizardPage.Controls.Add(this.label2);
            this.WizardPage.Controls.Add(this.textBoxURI);
            this.WizardPage.Controls.Add(this.labelTitle);
            this.WizardPage.Controls.Add(this.labelError);
            resources.ApplyResources(this.WizardPage, "WizardPage");
            this.WizardPage.FinishPage = false;
            this.WizardPage.FlowId = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.WizardPage.Name = "WizardPage";
            // 
            // labelTitle
            // 
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.Name = "labelTitle";
            // 
            // textBoxURI
            // 
            resources.ApplyResources(this.textBoxURI, "textBoxURI");
            this.textBoxURI.Name = "textBoxURI";
            this.textBoxURI.Tag = "";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.label2.Tag = "SERVERURI";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // labelError
            // 
            resources.ApplyResources(this.labelError, "labelError");
            this.labelError.ForeColor = System.Drawing.Color.Black;
            this.labelError.Name = "labelError";
            // 
            // labelPorts
            // 
            resources.ApplyResources(this.labelPorts, "labelPorts");
            this.labelPorts.Name = "labelPorts";
            // 
            // labelPort1
            // 
            resources.ApplyResources(this.labelPort1, "labelPort1");
            this.labelPort1.Name = "labelPort1";
            // 
            // labelPort2
            // 
            resources.ApplyResources(this.labelPort2, "labelPort2");
            this.labelPort2.Name = "labelPort2";
            // 
            // textBox1
            // 
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            this.textBox1.Tag = "";
            // 
            // textBox2
            // 
            resources.ApplyResources(this.textBox2, "textBox2");
            this.textBox2.Name = "textBox2";
            this.textBox2.Tag = "";
            // 
            // textBoxHTTPPort
            // 
            resources.ApplyResources(this.textBoxHTTPPort, "textBoxHTTPPort");
            this.textBoxHTTPPort.Name = "textBoxHTTPPort";
            // 
            // textBoxHttpSecurePort
            // 
            resources.ApplyResources(this.textBoxHttpSecurePort, "textBoxHttpSecurePort");
            this.textBoxHttpSecurePort.Name = "textBoxHttpSecurePort";
            // 
            // panelPorts
            // 
            this.panelPorts.Controls.Add(this.labelPorts);
            this.panelPorts.Controls.Add(this.textBoxHttpSecurePort);
            this.panelPorts.Controls.Add(this.labelPort1);
            this.panelPorts.Controls.Add(this.textBoxHTTPPort);
            this.panelPorts.Controls.Add(this.labelPort2);
            resources.ApplyResources(this.panelPorts, "panelPorts");
            this.panelPorts.Name = "panelPorts";
            // 
            // errorIcon
            // 
            this.errorIcon.Image = global::VideoOS.Mobile.InstallerWizard.Strings.error_16x16;
            resources.ApplyResources(this.errorIcon, "pictureBox1");
            this.errorIcon.Name = "errorIcon";
            this.errorIcon.TabStop = false;
            // 
            // WizardPageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "WizardPageControl";
            this.WizardPage.ResumeLayout(false);
            this.WizardPage.PerformLayout();
            this.panelPorts.ResumeLayout(false);
            this.panelPorts.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxURI;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label labelError;
        private System.Windows.Forms.Label labelPorts;
        private System.Windows.Forms.Label labelPort1;
        private System.Windows.Forms.Label labelPort2;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.TextBox textBoxHTTPPort;
        private System.Windows.Forms.TextBox textBoxHttpSecurePort;
        private System.Windows.Forms.Panel panelPorts;
        /// <summary>
        /// Made visible beside labelError only when a non-blank message is displayed.
        /// </summary>
        private System.Windows.Forms.PictureBox errorIcon;
    }
}
