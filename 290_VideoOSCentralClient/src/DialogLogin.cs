/*
 * Collects a server URI and, when the options panel is expanded, a username, password and domain,
 * then writes them into the caller's LoginSettings object. Before the dialog closes with OK, it
 * raises ValidateLogin so handlers can test the connection. The constructor loads settings and
 * builds the designer layout. Load copies the settings into the controls and collapses the
 * credentials panel in default-credentials mode, and the first Activated shows any
 * InitialException. The OK handler normalizes the URI, stores credentials according to
 * UseDefaultCredentials (which the options button toggles), runs validation with one retry and
 * saves the auto-complete cache.
 */
using System;
using System.Globalization;
using System.Drawing;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;

using VideoOS.Central.Client;
using VideoOS.Central.ClientControl;
using VideoOS.Central.ClientControl.Connection;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.ClientControl.ExceptionDialog;
// The client control's string resources (the exception dialog's Resources class is another).
using Resources = VideoOS.Central.ClientControl.Resources;


namespace VideoOS.Central.Client
{
    // Login dialog box for the connection to the Enterprise Management System
    //
    // This dialog it is intented to be as simple as possible for the
    // end user. By default the dialog only contains a few controls
    // (a connect URI input field, a connect button and a disconnect button).
    // If the end user wish to use a username and password to connect to
    // the management server (which is required if "Visitor rights" are not
    // assigned to the management server) the dialog can be expanded.
    //

    internal class DialogLogin : System.Windows.Forms.Form
    {
        private System.Windows.Forms.PictureBox PictureLogo;
        private System.Windows.Forms.ComboBox cmbConnectURI;
        private System.Windows.Forms.Label lblUsageInfo;
        private System.Windows.Forms.Label lblConnectTo;
        private System.Windows.Forms.Panel pnlLoginInfo;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label lblDomain;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.Label lblUsername;
        private System.Windows.Forms.ComboBox cmbUsername;
        private System.Windows.Forms.ComboBox cmbDomain;
        private System.Windows.Forms.CheckBox chkAuto;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Every edit in this dialog lands on this one object, which the LoginSettings property and
        /// each DialogLoginEventArgs expose by reference.
        /// </summary>
        private LoginSettings _LoginSettings;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdOptions;
        /// <summary>
        /// Created in Load only when an application name is given and auto complete is enabled, and
        /// saved only after a successful OK.
        /// </summary>
        private AutoComplete _AutoComplete;

        // specifies whether the auto complete feature is enabled or not
        private bool _EnableAutoComplete;

        // specifies whether the auto login feature is enabled or not
        private bool _EnableAutoLogin = true;

        /// <summary>
        /// When true, Load sets UseDefaultCredentials to false, so the dialog opens with the
        /// credentials panel expanded.
        /// </summary>
        private bool _AlwaysShowOptionsOnStartup;
        /// <summary>
        /// Null or empty selects the AutoComplete constructor without a cache file name.
        /// </summary>
        private string _AutoCompleteCacheFilename;
        private string _applicationName;

        /// <summary>
        /// Handlers run synchronously from cmdOK_Click and report failure by throwing: a
        /// SecurityException ends the attempt at once, and any other exception is retried once.
        /// </summary>
        internal delegate void ValidateLoginEventHandler(object sender, DialogLoginEventArgs e);
        private ValidateLoginEventHandler _ValidateLogin = null;
        internal event ValidateLoginEventHandler ValidateLogin
        {
            add
            {
                lock (this)
                {
                    _ValidateLogin += value;
                }
            }
            remove
            {
                lock (this)
                {
                    _ValidateLogin -= value;
                }
            }
        }

        /// <summary>
        /// Taken from SharedGUIdata. It is read only for the expand caption in Load, while
        /// cmdOptions_Click reads the same caption from Resources.Strings.
        /// </summary>
        private System.Resources.ResourceManager resources;
        /// <summary>
        /// Set before the dialog is shown; it is displayed once, on the first activation.
        /// </summary>
        internal System.Exception InitialException;
        private System.Windows.Forms.HelpProvider helpProvider1;
        /// <summary>
        /// Makes the Activated handler's work happen only on the first activation.
        /// </summary>
        private bool DialogActivated;

        internal LoginSettings LoginSettings
        {
            get
            {
                return _LoginSettings;
            }
        }


        // constructors
        internal DialogLogin(LoginSettings loginSettings, string applicationName, bool EnableAutoComplete, bool EnableAutoLogin, bool AlwaysShowOptionsOnStartup, string AutoCompleteCacheFilename, SharedGUIdata sharedGUIdata)
        {
            DialogLoginInit(loginSettings, applicationName, EnableAutoComplete, EnableAutoLogin, AlwaysShowOptionsOnStartup, AutoCompleteCacheFilename, sharedGUIdata);
        }

        /// <summary>
        /// Calls neither InitializeComponent nor DialogLoginInit, so every field keeps its default
        /// value.
        /// </summary>
        internal DialogLogin()                                  // For design mode support only
        {
        }

        private void DialogLoginInit(LoginSettings loginSettings, string applicationName, bool EnableAutoComplete, bool EnableAutoLogin, bool AlwaysShowOptionsOnStartup, string AutoCompleteCacheFilename, SharedGUIdata sharedGUIdata)
        {
            _LoginSettings = loginSettings;
            _EnableAutoComplete = EnableAutoComplete;
            _EnableAutoLogin = EnableAutoLogin;
            _AlwaysShowOptionsOnStartup = AlwaysShowOptionsOnStartup;
            _AutoCompleteCacheFilename = AutoCompleteCacheFilename;
            _applicationName = applicationName;
            resources = sharedGUIdata.stringResourceManager;

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // helpProvider1 exists only after InitializeComponent, so this line must stay after
            // that call.
            helpProvider1.HelpNamespace = sharedGUIdata.helpFileName;

            // load logo from the resources
            try
            {
                // The manifest resource name is the assembly name plus ".Resources.LoginLogo.jpg".
                // If no such resource exists, the Bitmap constructor throws and the catch keeps
                // the designer image.
                string derivedName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
                string strBitmapFilename = derivedName + ".Resources.LoginLogo.jpg";
                PictureLogo.Image = new System.Drawing.Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(strBitmapFilename));
            }
            catch (Exception)
            {
                // failed (probably logo image doesn't exist), do nothing
            }

            // The icon comes from the shared EnvContainer singleton rather than from this form's
            // resources.
            Icon = EnvContainer.Instance.appIcon;
        }

        /// <summary>
        /// Clean up any resources being used
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support; modify the contents
        /// of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogLogin));
			this.PictureLogo = new System.Windows.Forms.PictureBox();
			this.cmbConnectURI = new System.Windows.Forms.ComboBox();
			this.lblUsageInfo = new System.Windows.Forms.Label();
			this.lblConnectTo = new System.Windows.Forms.Label();
			this.pnlLoginInfo = new System.Windows.Forms.Panel();
			this.cmbDomain = new System.Windows.Forms.ComboBox();
			this.cmbUsername = new System.Windows.Forms.ComboBox();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.lblDomain = new System.Windows.Forms.Label();
			this.lblPassword = new System.Windows.Forms.Label();
			this.lblUsername = new System.Windows.Forms.Label();
			this.chkAuto = new System.Windows.Forms.CheckBox();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.cmdOptions = new System.Windows.Forms.Button();
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			((System.ComponentModel.ISupportInitialize)(this.PictureLogo)).BeginInit();
			this.pnlLoginInfo.SuspendLayout();
			this.SuspendLayout();
			// 
			// PictureLogo
			// 
			resources.ApplyResources(this.PictureLogo, "PictureLogo");
			this.PictureLogo.Name = "PictureLogo";
			this.helpProvider1.SetShowHelp(this.PictureLogo, ((bool)(resources.GetObject("PictureLogo.ShowHelp"))));
			this.PictureLogo.TabStop = false;
			// 
			// cmbConnectURI
			// 
			resources.ApplyResources(this.cmbConnectURI, "cmbConnectURI");
			this.cmbConnectURI.Name = "cmbConnectURI";
			this.helpProvider1.SetShowHelp(this.cmbConnectURI, ((bool)(resources.GetObject("cmbConnectURI.ShowHelp"))));
			// 
			// lblUsageInfo
			// 
			resources.ApplyResources(this.lblUsageInfo, "lblUsageInfo");
			this.lblUsageInfo.Name = "lblUsageInfo";
			this.helpProvider1.SetShowHelp(this.lblUsageInfo, ((bool)(resources.GetObject("lblUsageInfo.ShowHelp"))));
			// 
			// lblConnectTo
			// 
			resources.ApplyResources(this.lblConnectTo, "lblConnectTo");
			this.lblConnectTo.Name = "lblConnectTo";
			this.helpProvider1.SetShowHelp(this.lblConnectTo, ((bool)(resources.GetObject("lblConnectTo.ShowHelp"))));
			// 
			// pnlLoginInfo
			// 
			this.pnlLoginInfo.Controls.Add(this.cmbDomain);
			this.pnlLoginInfo.Controls.Add(this.cmbUsername);
			this.pnlLoginInfo.Controls.Add(this.txtPassword);
			this.pnlLoginInfo.Controls.Add(this.lblDomain);
			this.pnlLoginInfo.Controls.Add(this.lblPassword);
			this.pnlLoginInfo.Controls.Add(this.lblUsername);
			resources.ApplyResources(this.pnlLoginInfo, "pnlLoginInfo");
			this.pnlLoginInfo.Name = "pnlLoginInfo";
			this.helpProvider1.SetShowHelp(this.pnlLoginInfo, ((bool)(resources.GetObject("pnlLoginInfo.ShowHelp"))));
			// 
			// cmbDomain
			// 
			resources.ApplyResources(this.cmbDomain, "cmbDomain");
			this.cmbDomain.Name = "cmbDomain";
			this.helpProvider1.SetShowHelp(this.cmbDomain, ((bool)(resources.GetObject("cmbDomain.ShowHelp"))));
			// 
			// cmbUsername
			// 
			resources.ApplyResources(this.cmbUsername, "cmbUsername");
			this.cmbUsername.Name = "cmbUsername";
			this.helpProvider1.SetShowHelp(this.cmbUsername, ((bool)(resources.GetObject("cmbUsername.ShowHelp"))));
			// 
			// txtPassword
			// 
			resources.ApplyResources(this.txtPassword, "txtPassword");
			this.txtPassword.Name = "txtPassword";
			this.helpProvider1.SetShowHelp(this.txtPassword, ((bool)(resources.GetObject("txtPassword.ShowHelp"))));
			// 
			// lblDomain
			// 
			resources.ApplyResources(this.lblDomain, "lblDomain");
			this.lblDomain.Name = "lblDomain";
			this.helpProvider1.SetShowHelp(this.lblDomain, ((bool)(resources.GetObject("lblDomain.ShowHelp"))));
			// 
			// lblPassword
			// 
			resources.ApplyResources(this.lblPassword, "lblPassword");
			this.lblPassword.Name = "lblPassword";
			this.helpProvider1.SetShowHelp(this.lblPassword, ((bool)(resources.GetObject("lblPassword.ShowHelp"))));
			// 
			// lblUsername
			// 
			resources.ApplyResources(this.lblUsername, "lblUsername");
			this.lblUsername.Name = "lblUsername";
			this.helpProvider1.SetShowHelp(this.lblUsername, ((bool)(resources.GetObject("lblUsername.ShowHelp"))));
			// 
			// chkAuto
			// 
			resources.ApplyResources(this.chkAuto, "chkAuto");
			this.chkAuto.Name = "chkAuto";
			this.helpProvider1.SetShowHelp(this.chkAuto, ((bool)(resources.GetObject("chkAuto.ShowHelp"))));
			// 
			// cmdOK
			// 
			resources.ApplyResources(this.cmdOK, "cmdOK");
			this.cmdOK.Name = "cmdOK";
			this.helpProvider1.SetShowHelp(this.cmdOK, ((bool)(resources.GetObject("cmdOK.ShowHelp"))));
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// cmdCancel
			// 
			resources.ApplyResources(this.cmdCancel, "cmdCancel");
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Name = "cmdCancel";
			this.helpProvider1.SetShowHelp(this.cmdCancel, ((bool)(resources.GetObject("cmdCancel.ShowHelp"))));
			// 
			// cmdOptions
			// 
			resources.ApplyResources(this.cmdOptions, "cmdOptions");
			this.cmdOptions.Name = "cmdOptions";
			this.helpProvider1.SetShowHelp(this.cmdOptions, ((bool)(resources.GetObject("cmdOptions.ShowHelp"))));
			this.cmdOptions.Click += new System.EventHandler(this.cmdOptions_Click);
			// 
			// DialogLogin
			// 
			this.AcceptButton = this.cmdOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.CancelButton = this.cmdCancel;
			this.Controls.Add(this.cmdOptions);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.chkAuto);
			this.Controls.Add(this.pnlLoginInfo);
			this.Controls.Add(this.lblConnectTo);
			this.Controls.Add(this.lblUsageInfo);
			this.Controls.Add(this.cmbConnectURI);
			this.Controls.Add(this.PictureLogo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.helpProvider1.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DialogLogin";
			this.helpProvider1.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.Load += new System.EventHandler(this.DialogLogin_Load);
			this.Activated += new System.EventHandler(this.DialogLogin_Activated);
			((System.ComponentModel.ISupportInitialize)(this.PictureLogo)).EndInit();
			this.pnlLoginInfo.ResumeLayout(false);
			this.pnlLoginInfo.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion


        /// <summary>
        /// A SecurityException is shown with its ResolvedMessage alone. For any other exception,
        /// one TargetInvocationException layer is unwrapped and the message is formatted with the
        /// current ServerUri, which must be non-null here.
        /// </summary>
        private void ShowLoginError(Exception ex)
        {
            if (ex is VideoOS.Central.Shared.SecurityException)
            {
                string message = ((VideoOS.Central.Shared.SecurityException)ex).ResolvedMessage;
                this.Cursor = Cursors.Default;
                Utils.ShowMessageAsError(Resources.Strings.LoginErrorCaption, message, this);
                return;
            }
            if (ex is System.Reflection.TargetInvocationException)
            {
                ex = ex.InnerException;
            }
            this.Cursor = Cursors.Default;
            Utils.ShowMessageAsError(Resources.Strings.LoginErrorCaption, String.Format(Resources.Strings.LoginError, _LoginSettings.ServerUri.ToString(), ex.Message), this);
        }

        private void cmdOK_Click(object sender, System.EventArgs e)
        {
            // check URI
            System.Uri testURI = null;
            try
            {
                // add https:// and http:// if not written
                string inputURI = cmbConnectURI.Text.Trim();
                if (inputURI.IndexOf("http://") == -1 && inputURI.IndexOf("https://") == -1)
                {
                    inputURI = ("http://" + inputURI);
                }

                testURI = new System.Uri(inputURI);
                // Writes the normalized URI back, so the field shows exactly what is stored in the
                // settings.
                cmbConnectURI.Text = testURI.ToString();
            }
            catch (Exception)
            {
                // The combo box text is still the raw input here, because the write-back above
                // happens only after the Uri parses.
                Utils.ShowMessageAsError(Resources.Strings.URIErrorCaption, String.Format(CultureInfo.InvariantCulture, Resources.Strings.URIError, cmbConnectURI.Text.Trim()), this);
                return;
            }

            // False means the credentials panel is visible, so its fields are used.
            if (_LoginSettings.UseDefaultCredentials == false)
            {
                // User has specified something in login panel, use it.
                _LoginSettings.SetNonDefaultCredentials(testURI, cmbUsername.Text.Trim(), txtPassword.Text, cmbDomain.Text.Trim());
                // Auto connect is always turned off with explicit credentials, whatever the check
                // box shows.
                _LoginSettings.AutoConnect = false;
            }
            else
            {
                _LoginSettings.SetDefaultCredentials(testURI);
                // The check box takes effect only in default-credentials mode; cmdOptions_Click
                // also enables it only in this mode.
                _LoginSettings.AutoConnect = (chkAuto.CheckState == System.Windows.Forms.CheckState.Checked);

                // The hidden credential fields are blanked because this mode does not use them.
                cmbUsername.Text = "";
                cmbDomain.Text = "";
                txtPassword.Text = "";
            }

            // validate settings by accessing the server
            if (_ValidateLogin != null)
            {
                this.Cursor = Cursors.WaitCursor;
                // Trace: 2>0 leaves the counter at 1, and a first failure sleeps; 1>0 leaves it at
                // 0, and a second failure shows the error. Success sets the counter to 0, so the
                // next test (0>0) ends the loop.
                int counter = 2;
                while (counter-- > 0)
                {
                    try
                    {
                        _ValidateLogin(this, new DialogLoginEventArgs(_LoginSettings));
                        counter = 0;    // success
                    }
                    catch (VideoOS.Central.Shared.SecurityException se)
                    {
                        // Security failures are reported immediately and are not retried.
                        this.Cursor = Cursors.Default;
                        Utils.ShowMessageAsError(Resources.Strings.LoginErrorCaption, se.ResolvedMessage, this);
                        return;
                    }
                    catch (System.Exception ex)
                    {
                        if (counter == 0)
                        {
                            // failed twice, show error
                            this.Cursor = Cursors.Default;
                            string message = "";
                            // For a serialization failure, extra resource text is appended to the
                            // exception message.
                            if (ex is System.Runtime.Serialization.SerializationException)
                            {
                                message = ex.Message + Resources.Strings.LoginErrorSerialization;
                            }
                            else
                            {
                                if (ex is System.Reflection.TargetInvocationException)
                                {
                                    ex = ex.InnerException;
                                }
                                message = ex.Message;
                            }
                            // ServerUri was set from testURI above, so it is non-null at this
                            // point.
                            Utils.ShowMessageAsError(Resources.Strings.URIErrorCaption, String.Format(CultureInfo.InvariantCulture, Resources.Strings.LoginError, this._LoginSettings.ServerUri.ToString(), message), this);
                            return;
                        }
                        else
                        {
                            // A short pause before the single retry.
                            System.Threading.Thread.Sleep(100);
                        }
                    }
                }
                this.Cursor = Cursors.Default;
            }

            // success - save auto complete cache
            if (_EnableAutoComplete && _AutoComplete != null)
            {
                // Reached only after validation succeeds or when no handler is attached, so a
                // failed login never adds entries to the cache.
                _AutoComplete.Save();
            }

            // and success
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            // Cancel never reaches this point; cmdCancel closes the dialog with
            // DialogResult.Cancel through its own setting.
            this.Close();
        }


        /// <summary>
        /// Flips the credential mode and resizes the form by the panel height. For example, a
        /// 300-pixel form with a 100-pixel panel becomes 400 when expanded and 300 again when
        /// collapsed. This relies on Load having subtracted the panel height when the dialog starts
        /// collapsed.
        /// </summary>
        private void cmdOptions_Click(object sender, System.EventArgs e)
        {
            _LoginSettings.UseDefaultCredentials = !_LoginSettings.UseDefaultCredentials;
            pnlLoginInfo.Visible = !_LoginSettings.UseDefaultCredentials;
            cmdOptions.Text = _LoginSettings.UseDefaultCredentials ? Resources.Strings.OptionsExpand : Resources.Strings.OptionsCollapse;
            this.Height = this.Height + (_LoginSettings.UseDefaultCredentials ? -pnlLoginInfo.Height : pnlLoginInfo.Height);
            // Auto login is offered only in default-credentials mode, and only when the feature is
            // enabled.
            if (_LoginSettings.UseDefaultCredentials && _EnableAutoLogin)
            {
                chkAuto.Enabled = true;
            }
            else
            {
                chkAuto.Enabled = false;
            }
        }

        private void DialogLogin_Load(object sender, System.EventArgs e)
        {
            // set connect URI and user name
            cmbConnectURI.Text = (_LoginSettings.ServerUri == null) ? "" : _LoginSettings.ServerUri.ToString();
            cmbUsername.Text = _LoginSettings.UserName;
            cmbDomain.Text = _LoginSettings.DomainName;

            // set auto connect check box and possibly enable it.
            if (_EnableAutoLogin)
            {
                // With auto login disabled, the check box is forced to unchecked, so a stored
                // AutoConnect value is not shown.
                chkAuto.CheckState = _LoginSettings.AutoConnect ? CheckState.Checked : CheckState.Unchecked;
            }
            else
            {
                chkAuto.CheckState = CheckState.Unchecked;
            }

            if (_AlwaysShowOptionsOnStartup)
            {
                // This changes the shared settings object itself, not only the view.
                _LoginSettings.UseDefaultCredentials = false;
            }

            // connect with default windows credentials?
            if (_LoginSettings.UseDefaultCredentials != false)
            {
                // load dialog in default mode
                pnlLoginInfo.Visible = false;
                // The designer layout includes the expanded panel, so collapsing it at startup
                // shrinks the form by the panel's height.
                this.Height -= (int)pnlLoginInfo.Height;
                // Reads the caption by key from the shared resource manager.
                cmdOptions.Text = resources.GetString("OptionsExpand");

                // got final no-need for options -> enable auto login if the feature is enabled
                chkAuto.Enabled = _EnableAutoLogin;
            }

            // initialize auto complete?
            if (_applicationName != null && _EnableAutoComplete)
            {
                // These three boxes get their suggestions from one AutoComplete instance.
                ComboBox[] autoCompleteBoxes = 
                    new ComboBox[]
						{
							cmbConnectURI, 
							cmbUsername, 
							cmbDomain
						};

                // An empty file name is treated the same as null.
                if (_AutoCompleteCacheFilename != null && _AutoCompleteCacheFilename != "")
                {
                    _AutoComplete = new AutoComplete(_applicationName, autoCompleteBoxes, _AutoCompleteCacheFilename);
                }
                else
                {
                    _AutoComplete = new AutoComplete(_applicationName, autoCompleteBoxes);
                }

            }
        }
        private void DialogLogin_Activated(object sender, EventArgs e)
        {
            // Bringing the form to the front and showing the error happen once, even though later
            // message boxes re-activate the form.
            if (!DialogActivated)
            {
                // .Net 2.0 causes form to be restored and activated when a error message is shown.
                // Ensure that the dialog is on top of the z-suborder and exception dialog is shown after activation.
                this.BringToFront();
                DialogActivated = true;
                if (InitialException != null)
                {
                    // Shows the error that was passed in before display, then re-activates the
                    // dialog, which the message box had taken over.
                    ShowLoginError(InitialException);
                    this.Activate();
                }
            }
        }
    }

    /// <summary>
    /// Carries the dialog's own LoginSettings reference, so validators see, and can change, the
    /// same object the dialog edits.
    /// </summary>
    internal class DialogLoginEventArgs : System.EventArgs
    {
        private LoginSettings _LoginSettings;

        internal DialogLoginEventArgs(LoginSettings loginSettings)
        {
            _LoginSettings = loginSettings;
        }

        internal LoginSettings LoginSettings
        {
            get
            {
                return _LoginSettings;
            }
        }
    }
}
