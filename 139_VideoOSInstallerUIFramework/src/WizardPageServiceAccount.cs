/*
 * Wizard page where the user picks the account a service runs under: a built-in account from a
 * list, or a named account with a password. The constructors store the configuration fields, build
 * the list in SetupUI, enable controls in SetControlsState and then load text. SetParameters
 * applies earlier answers and the optional rule that turns off the built-in choice, and
 * PageActivated locks the choice when the server type is not "Standard". OnBeforeContinue checks
 * the input and writes the result into GlobalData, where the custom and built-in branches set or
 * remove different keys.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.ServiceProcess;
using System.Windows.Forms;
using VideoOS.Installer.Common;
using VideoOS.Installer.Common.Utilities;
using ServiceAccountHelper = VideoOS.Installer.Common.ServiceAccountHelper;

namespace VideoOS.Installer.UI.Framework
{
    /// <summary>
    /// Wizard Page: Choose service account
    /// </summary>
    public class WizardPageServiceAccount : WizardPageBase
    {
        #region Components
        /// <summary>
        /// Container disposed in Dispose; InitializeComponent never assigns it, so it stays null
        /// unless a derived class sets it.
        /// </summary>
        private IContainer components;
        protected TextBox textBoxAccountName;
        protected Label labelHeadline;
        protected Label labelSubHeading;
        protected RadioButton radioButtonPredefinedAccounts;
        protected ComboBox comboBoxPredefAccounts;
        protected RadioButton radioButtonAccounts;
        protected TextBox textBoxPassword;
        private Label labelPassword;
        private Label labelConfirmPass;
        protected TextBox textBoxConfirmPass;
        protected Button buttonBrowse;
        #endregion

        #region Privates

        /// <summary>
        /// When true, SetupUI checks the built-in option and disables the custom account option.
        /// </summary>
        private bool _disableAllAccount = false;
        /// <summary>
        /// Semicolon-separated ServiceAccount enum names to hide from the list, such as
        /// "LocalService;LocalSystem"; entries are matched exactly and case-sensitively, with no
        /// trimming.
        /// </summary>
        private string _disablePreferedAccounts = null;
        /// <summary>
        /// ServiceAccount enum name selected in the list at setup; while set, SetParameters does
        /// not restore a previous choice.
        /// </summary>
        private string _defaultPredefAccount = null;
        /// <summary>
        /// Value of the _onParameterName parameter that turns off the built-in accounts, compared
        /// case-insensitively.
        /// </summary>
        private string _onParameterValue = null;
        private string _onParameterName = null;
        /// <summary>
        /// When true, SetParameters decides whether the built-in option is turned off, depending on
        /// the trigger parameter.
        /// </summary>
        private bool _disableAllPredefAccounts = false;
        /// <summary>
        /// Last value seen for _onParameterName; it keeps its old value when a later parameter set
        /// lacks that key.
        /// </summary>
        private string _curOnParameterValue = null;
        #endregion

        #region Constructor
        /// <summary>
        /// Default constructor
        /// </summary>
        public WizardPageServiceAccount()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public WizardPageServiceAccount(bool considerConfigFile)
            : this()
        {
            // Controls must exist before SetupUI and SetControlsState touch them; the fields still
            // hold their defaults here, so no accounts are hidden or preselected.
            InitializeComponent();
            SetupUI();
            SetControlsState();
            LoadResources();
            if(!considerConfigFile)
            {
                _disableAllAccount = false;
                _disablePreferedAccounts = null;
                _defaultPredefAccount = null;
                _onParameterName = null;
                _onParameterValue = null;
                _disableAllPredefAccounts = false;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public WizardPageServiceAccount(bool disableAllAccounts, string disablePreferedAccounts, string defaultPredefAccount, string onParameterName, string onParameterValue, bool disableAllPredefAccounts)
            : this()
        {
            // The configuration fields are assigned before SetupUI because SetupUI reads them to
            // build and preselect the list.
            InitializeComponent();
            _disableAllAccount = disableAllAccounts;
            _disablePreferedAccounts = disablePreferedAccounts;
            _defaultPredefAccount = defaultPredefAccount;
            _onParameterName = onParameterName;
            _onParameterValue = onParameterValue;
            _disableAllPredefAccounts = disableAllPredefAccounts;

            SetupUI();
            SetControlsState();
            LoadResources();
        }
        #endregion

        /// <summary>
        /// Puts back the resource subheading, the same text LoadResources sets.
        /// </summary>
        protected void ResetSubLine()
        {
            labelSubHeading.Text = Properties.Resources.ServiceAccount_SubHeadLine;
        }

        #region UI
        /// <summary>
        /// Fills the built-in list, so callers that run it again must clear the items first, as
        /// ReloadResources does. Items are added in the fixed order NetworkService, LocalService,
        /// LocalSystem, leaving out hidden ones, and SelectPredefAccount relies on that order.
        /// </summary>
        protected void SetupUI()
        {
            if (_disableAllAccount)
            {
                radioButtonPredefinedAccounts.Checked = true;
                radioButtonAccounts.Enabled = false;
            }
            List<string> disableAccounts = new List<string>();
            // The list is filled only while the built-in option is enabled; in this class nothing
            // disables it before SetupUI runs, so the list is filled in every case.
            if (radioButtonPredefinedAccounts.Enabled)
            {
                if (_disablePreferedAccounts != null)
                {
                    // Split with no separator would also give a single entry, so both branches
                    // produce the same list.
                    if (_disablePreferedAccounts.IndexOf(';') != -1)
                    {
                        disableAccounts = new List<string>(_disablePreferedAccounts.Split(';'));
                    }
                    else
                    {
                        disableAccounts.Add(_disablePreferedAccounts);
                    }
                    if (!disableAccounts.Contains(ServiceAccount.NetworkService.ToString()))
                        comboBoxPredefAccounts.Items.Add(new ServiceAccountHelper.ServiceAccountItem(Properties.Resources.ServiceAccount_NetworkServiceName, ServiceAccount.NetworkService));

                    if (!disableAccounts.Contains(ServiceAccount.LocalService.ToString()))
                        comboBoxPredefAccounts.Items.Add(new ServiceAccountHelper.ServiceAccountItem(Properties.Resources.ServiceAccount_LocalServiceName, ServiceAccount.LocalService));

                    if (!disableAccounts.Contains(ServiceAccount.LocalSystem.ToString()))
                        comboBoxPredefAccounts.Items.Add(new ServiceAccountHelper.ServiceAccountItem(Properties.Resources.ServiceAccount_LocalSystemName, ServiceAccount.LocalSystem));
                }
                else
                {
                    comboBoxPredefAccounts.Items.Add(new ServiceAccountHelper.ServiceAccountItem(Properties.Resources.ServiceAccount_NetworkServiceName, ServiceAccount.NetworkService));
                    comboBoxPredefAccounts.Items.Add(new ServiceAccountHelper.ServiceAccountItem(Properties.Resources.ServiceAccount_LocalServiceName, ServiceAccount.LocalService));
                    comboBoxPredefAccounts.Items.Add(new ServiceAccountHelper.ServiceAccountItem(Properties.Resources.ServiceAccount_LocalSystemName, ServiceAccount.LocalSystem));
                }
                if (_defaultPredefAccount != null)
                {
                    // The entry is looked up by account, following the order in which the items
                    // are added above, so disabled accounts do not shift the others.
                    if (_defaultPredefAccount == ServiceAccount.NetworkService.ToString())
                    {
                        SelectPredefAccount(ServiceAccount.NetworkService.ToString());
                    }
                    else if (_defaultPredefAccount == ServiceAccount.LocalService.ToString())
                    {
                        SelectPredefAccount(ServiceAccount.LocalService.ToString());
                    }
                    else if (_defaultPredefAccount == ServiceAccount.LocalSystem.ToString())
                    {
                        SelectPredefAccount(ServiceAccount.LocalSystem.ToString());
                    }
                    else SelectPredefAccount(null);
                }
                else SelectPredefAccount(null);
            }
        }

        /// <summary>
        /// Gets the list index by walking the three accounts in the order SetupUI adds them and
        /// counting only the ones not hidden. Example: with "LocalService" hidden, the list is
        /// NetworkService (0), LocalSystem (1); asking for "LocalSystem" skips LocalService and
        /// returns index 1. A null or unknown name, or a hidden one, falls back to the first item
        /// when the list is not empty.
        /// </summary>
        private void SelectPredefAccount(string account)
        {
            List<string> disabled = new List<string>();
            if (_disablePreferedAccounts != null)
                disabled.AddRange(_disablePreferedAccounts.Split(';'));
            int index = 0;
            foreach (ServiceAccount candidate in new ServiceAccount[] { ServiceAccount.NetworkService, ServiceAccount.LocalService, ServiceAccount.LocalSystem })
            {
                if (disabled.Contains(candidate.ToString()))
                    continue;
                // The bounds check guards against a list that holds fewer items than the count,
                // such as an empty list.
                if (candidate.ToString() == account && index < comboBoxPredefAccounts.Items.Count)
                {
                    comboBoxPredefAccounts.SelectedIndex = index;
                    return;
                }
                index++;
            }
            if (comboBoxPredefAccounts.Items.Count > 0)
                comboBoxPredefAccounts.SelectedIndex = 0;
        }

        /// <summary>
        /// Called after SetupUI in both constructors, and last in ReloadResources, so these strings
        /// replace any text set earlier.
        /// </summary>
        protected virtual void LoadResources()
        {
            labelSubHeading.Text = Properties.Resources.ServiceAccount_SubHeadLine;
            radioButtonAccounts.Text = Properties.Resources.ServiceAccount_ThisAccount;
            radioButtonPredefinedAccounts.Text = Properties.Resources.ServiceAccount_PrefAccount;
            buttonBrowse.Text = Properties.Resources.ServiceAccount_BrowsButton;
            labelConfirmPass.Text = Properties.Resources.ServiceAccount_ConfirmPass;
            labelPassword.Text = Properties.Resources.ServiceAccount_Password;
            labelHeadline.Text = Properties.Resources.ServiceAccount_Headline;
        }

        /// <summary>
        /// This page collects no parameters.
        /// </summary>
        /// <returns>Always null</returns>
        public override Dictionary<string, string> CollectParameters()
        {
            return null;
        }

        /// <summary>
        /// Clearing before SetupUI keeps a rebuild from adding the accounts twice and reloads their
        /// localised names; the default selection is then applied again.
        /// </summary>
        public override void ReloadResources(CultureInfo culture)
        {
            comboBoxPredefAccounts.Items.Clear();
            SetupUI();
            base.ReloadResources(culture);
            LoadResources();
        }

        /// <summary>
        /// Hooked only to the custom account button; it also fires when that button is unchecked
        /// because the other one was picked, so one handler covers both.
        /// </summary>
        protected void radioButtonAccounts_CheckedChanged(object sender, EventArgs e)
        {
            SetControlsState();
        }

        /// <summary>
        /// The name, password and browse controls are usable only for a custom account, and the
        /// list only for a built-in one.
        /// </summary>
        protected virtual void SetControlsState()
        {
            textBoxAccountName.Enabled = radioButtonAccounts.Checked;
            buttonBrowse.Enabled = radioButtonAccounts.Checked;
            textBoxConfirmPass.Enabled = radioButtonAccounts.Checked;
            textBoxPassword.Enabled = radioButtonAccounts.Checked;
            labelConfirmPass.Enabled = radioButtonAccounts.Checked;
            labelPassword.Enabled = radioButtonAccounts.Checked;
            comboBoxPredefAccounts.Enabled = !radioButtonAccounts.Checked;
        }

        /// <summary>
        /// For any server type other than "Standard", the custom account option is forced and both
        /// choices are locked so the user cannot switch.
        /// </summary>
        private void SetupUI(bool isStandard)
        {
            radioButtonAccounts.Enabled = isStandard;
            radioButtonPredefinedAccounts.Enabled = isStandard;
            if (!isStandard)
                radioButtonAccounts.Checked = true;
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            ServiceAccountHelper.AccountInfo[] accountInfo = ServiceAccountHelper.ObjectPickerWrapper.ShowUserObjectPicker(this.Handle);
            if (accountInfo != null)
            {
                try
                {
                    using (new ShowWaitCursor())
                    {
                        string domain = null;
                        string user = null;

                        string[] accountArray = accountInfo[0].ADPath.Split(new char[1] { '/' });
                        if (accountArray != null && accountArray.Length > 1)
                        {
                            user = accountArray[accountArray.Length - 1];
                            domain = accountArray[accountArray.Length - 2];
                            textBoxAccountName.Text = domain + "\\" + user;
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageHelper.ShowInstallerMessageBox("", ex.Message);
                }
            }
        }
        #endregion 

        #region Events
        /// <summary>
        /// The server type comes from GlobalData each time the page is activated; when the key is
        /// missing, the controls keep their current state.
        /// </summary>
        protected void WizardPage_PageActivated(object sender, PageEventArgs e)
        {
            string serverTypeString;
            if (GlobalData.TryGetValue("SERVERTYPE", out serverTypeString))
                SetupUI(serverTypeString == "Standard");
        }
        #endregion

        #region Validation
        /// <summary>
        /// Returns false to keep the wizard on this page. If neither option is checked, nothing is
        /// written and the page still returns true.
        /// </summary>
        public override bool OnBeforeContinue()
        {
            using (new ShowWaitCursor())
            {
                if (radioButtonAccounts.Checked)
                {
                    if (!ValidateEntersValues())
                    {
                        return false;
                    }

                    string ServiceAccount = textBoxAccountName.Text;

                    // A name without a backslash is sent to CheckDomainOrLocalUser to add a
                    // qualifier; getting the same text back is taken as failure, so the user is
                    // warned and kept on the page.
                    if (!ServiceAccount.Contains(@"\"))
                    {
                        ServiceAccount = UserAccountHandling.CheckDomainOrLocalUser(textBoxAccountName.Text, Environment.MachineName, Environment.UserDomainName);
                        if (ServiceAccount == textBoxAccountName.Text)
                        {
                            MessageHelper.ShowInstallerMessageBox(Properties.Resources.MessageBox_UnableToVerifyAccountType_Caption, Properties.Resources.MessageBox_UnableToVerifyAccountType, InstallerMessageBoxIcon.Warning);
                            textBoxAccountName.Focus();
                            textBoxAccountName.SelectAll();
                            return false;
                        }
                    }
                    // The same resolved name goes into both SERVICEACCOUNT keys, and the password
                    // is stored both encrypted and as entered.
                    GlobalData.SetValue("SERVICEACCOUNT", ServiceAccount, "ServiceAccountPage.OnBeforeContinue()");
                    GlobalData.SetValue("SERVICEACCOUNT_NONLOC", ServiceAccount, "ServiceAccountPage.OnBeforeContinue()");
                    GlobalData.SetValue("USERACCOUNT", "true", "ServiceAccountPage.OnBeforeContinue()");
                    string encryptedString = EncryptHelper.EncryptPassword(textBoxPassword.Text, true);
                    GlobalData.SetValue("ENCRYPTEDPASSWORD", encryptedString, "ServiceAccountPage.OnBeforeContinue()");
                    GlobalData.SetValue("INTERNALPASSWORD", textBoxPassword.Text, "ServiceAccountPage.OnBeforeContinue()");
                }
                else if (radioButtonPredefinedAccounts.Checked)
                {
                    // With no list item selected, only USERACCOUNT is set, and any SERVICEACCOUNT
                    // from an earlier pass stays as it was.
                    ServiceAccountHelper.ServiceAccountItem item = comboBoxPredefAccounts.SelectedItem as ServiceAccountHelper.ServiceAccountItem;
                    if (item != null)
                    {
                        GlobalData.SetValue("SERVICEACCOUNT", item.AccountName, "ServiceAccountPage.OnBeforeContinue()");
                        GlobalData.SetValue("SERVICEACCOUNT_NONLOC", item.NonLocalisedAccountName, "ServiceAccountPage.OnBeforeContinue()");
                    }
                    GlobalData.SetValue("USERACCOUNT", "false", "ServiceAccountPage.OnBeforeContinue()");
                    // Removing the password keys stops a password from an earlier custom account
                    // choice from being carried forward.
                    GlobalData.RemoveValue("ENCRYPTEDPASSWORD");
                    GlobalData.RemoveValue("INTERNALPASSWORD");
                }
            }
            return true;

        }

        /// <summary>
        /// Checks run in the order name, password, confirmation; the first failure shows a message,
        /// moves focus to that field and returns false. Passwords must match exactly.
        /// </summary>
        public bool ValidateEntersValues()
        {
            if (string.IsNullOrEmpty(textBoxAccountName.Text))
            {
                MessageHelper.ShowInstallerMessageBox(Properties.Resources.ServiceAccount_MessageValueInvalid, Properties.Resources.ServiceAccount_MessageAcountNameMissing, InstallerMessageBoxIcon.Information, InstallerMessageBoxButtons.OK);
                textBoxAccountName.Focus();
                return false;
            }

            if (string.IsNullOrEmpty(textBoxPassword.Text))
            {
                MessageHelper.ShowInstallerMessageBox(Properties.Resources.ServiceAccount_MessageValueInvalid, Properties.Resources.ServiceAccount_MessagePasswordInvalid, InstallerMessageBoxIcon.Information, InstallerMessageBoxButtons.OK);
                textBoxPassword.Focus();
                return false;
            }

            if (textBoxPassword.Text != textBoxConfirmPass.Text)
            {
                MessageHelper.ShowInstallerMessageBox(Properties.Resources.ServiceAccount_MessageValueInvalid, Properties.Resources.ServiceAccount_MessagePasswordMismatch, InstallerMessageBoxIcon.Information, InstallerMessageBoxButtons.OK);
                textBoxConfirmPass.Focus();
                return false;
            }

            return true;
        }
        #endregion

        /// <summary>
        /// The first block handles the trigger that can turn off the built-in accounts. The second
        /// restores a saved earlier choice, but only when no default account is configured and both
        /// USERACCOUNT and SERVICEACCOUNT are present.
        /// </summary>
        public override void SetParameters(Dictionary<string, string> parameters)
        {
            if (!string.IsNullOrEmpty(_onParameterName) && parameters.ContainsKey(_onParameterName))
            {
                _curOnParameterValue = parameters[_onParameterName];
            }

            if (_disableAllPredefAccounts)
            {
                bool shouldDisableAll = true;
                // With no trigger name or value configured, the built-in option is always turned
                // off. Otherwise it is turned off only on a match: with trigger value "yes" and a
                // parameter value "YES", the custom account is forced. A missing value never
                // matches a configured one, so the built-in option stays enabled.
                if (!string.IsNullOrEmpty(_onParameterName) && !string.IsNullOrEmpty(_onParameterValue))
                {
                    string parameterValue = _onParameterValue;
                    if (string.Compare(_curOnParameterValue, parameterValue, StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        shouldDisableAll = true;
                    }
                    else
                    {
                        shouldDisableAll = false;
                    }
                }

                if (shouldDisableAll)
                {
                    radioButtonAccounts.Checked = true;
                    radioButtonPredefinedAccounts.Enabled = false;
                    comboBoxPredefAccounts.Enabled = false;
                }
                else
                {
                    radioButtonPredefinedAccounts.Checked = true;
                    radioButtonPredefinedAccounts.Enabled = true;
                    comboBoxPredefAccounts.Enabled = true;
                }
            }

            if (_defaultPredefAccount == null && parameters.ContainsKey("USERACCOUNT") && parameters.ContainsKey("SERVICEACCOUNT"))
            {
                // "true" in any case restores a custom account name, without a password; any other
                // value selects a built-in account by its enum name, and unknown names fall back
                // to the first item.
                if (string.Compare(parameters["USERACCOUNT"], "true", StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    radioButtonAccounts.Checked = true;
                    textBoxAccountName.Text = parameters["SERVICEACCOUNT"];
                }
                else
                {
                    radioButtonPredefinedAccounts.Checked = true;

                    string account = parameters["SERVICEACCOUNT"];
                    if (account == ServiceAccount.NetworkService.ToString())
                        SelectPredefAccount(account);
                    else if (account == ServiceAccount.LocalService.ToString())
                        SelectPredefAccount(account);
                    else if (account == ServiceAccount.LocalSystem.ToString())
                        SelectPredefAccount(account);
                    else SelectPredefAccount(null);
                }
            }
        }

        /// <summary>
        /// Shows the Next button, sets the Cancel button text and moves the Back button
        /// if it lies on top of the Next button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void WizardPage_Enter(object sender, EventArgs e)
        {
            Wizard.NextButton.Show();
            Wizard.CancelButton.Text = VideoOS.Installer.UI.Framework.Properties.Resources.btnCancel;

            if (Wizard.BackButton.Location == Wizard.NextButton.Location)
            {
                Wizard.BackButton.Location = new Point(Wizard.BackButton.Location.X - Wizard.BackButton.Width - 2, Wizard.BackButton.Location.Y);
            }
        }

        /// <summary>
        /// Dispose the component
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Designer layout: each control gets its defaults, then ApplyResources, which can replace
        /// them with localised values. The built-in option starts checked, and the handlers for
        /// page activation, entry, the custom account option and Browse are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(WizardPageServiceAccount));
            this.textBoxAccountName = new TextBox();
            this.labelHeadline = new Label();
            this.labelSubHeading = new Label();
            this.radioButtonPredefinedAccounts = new RadioButton();
            this.comboBoxPredefAccounts = new ComboBox();
            this.radioButtonAccounts = new RadioButton();
            this.textBoxPassword = new TextBox();
            this.labelPassword = new Label();
            this.labelConfirmPass = new Label();
            this.textBoxConfirmPass = new TextBox();
            this.buttonBrowse = new Button();
            this.WizardPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // WizardPage
            // 
            this.WizardPage.AutoScaleDimensions = new SizeF(0F, 0F);
            this.WizardPage.AutoScaleMode = AutoScaleMode.None;
            this.WizardPage.BackColor = Color.Transparent;
            this.WizardPage.Controls.Add(this.buttonBrowse);
            this.WizardPage.Controls.Add(this.labelConfirmPass);
            this.WizardPage.Controls.Add(this.textBoxConfirmPass);
            this.WizardPage.Controls.Add(this.labelPassword);
            this.WizardPage.Controls.Add(this.textBoxPassword);
            this.WizardPage.Controls.Add(this.radioButtonAccounts);
            this.WizardPage.Controls.Add(this.comboBoxPredefAccounts);
            this.WizardPage.Controls.Add(this.radioButtonPredefinedAccounts);
            this.WizardPage.Controls.Add(this.textBoxAccountName);
            this.WizardPage.Controls.Add(this.labelHeadline);
            this.WizardPage.Controls.Add(this.labelSubHeading);
            this.WizardPage.Dock = DockStyle.Fill;
            this.WizardPage.FinishPage = false;
            this.WizardPage.FlowId = new Guid("00000000-0000-0000-0000-000000000000");
            this.WizardPage.Location = new Point(0, 0);
            this.WizardPage.Name = "WizardPage";
            this.WizardPage.Size = new Size(634, 492);
            this.WizardPage.TabIndex = 0;
            this.WizardPage.PageActivated += new PageEventHandler(this.WizardPage_PageActivated);
            this.WizardPage.Enter += new EventHandler(this.WizardPage_Enter);
            resources.ApplyResources(this.WizardPage, "WizardPage");
            // 
            // textBoxAccountName
            // 
            this.textBoxAccountName.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.textBoxAccountName.Location = new Point(66, 264);
            this.textBoxAccountName.Name = "textBoxAccountName";
            this.textBoxAccountName.Size = new Size(202, 22);
            this.textBoxAccountName.TabIndex = 5;
            resources.ApplyResources(this.textBoxAccountName, "textBoxAccountName");
            // 
            // labelHeadline
            // 
            this.labelHeadline.Font = new Font("Arial", 16F);
            this.labelHeadline.ImeMode = ImeMode.NoControl;
            this.labelHeadline.Location = new Point(44, 40);
            this.labelHeadline.Name = "labelHeadline";
            this.labelHeadline.Size = new Size(539, 50);
            this.labelHeadline.TabIndex = 0;
            this.labelHeadline.Text = "Select service account";
            resources.ApplyResources(this.labelHeadline, "labelHeadline");
            // 
            // labelSubHeading
            // 
            this.labelSubHeading.Font = new Font("Arial", 9F);
            this.labelSubHeading.ImeMode = ImeMode.NoControl;
            this.labelSubHeading.Location = new Point(47, 93);
            this.labelSubHeading.Name = "labelSubHeading";
            this.labelSubHeading.Size = new Size(524, 46);
            this.labelSubHeading.TabIndex = 1;
            this.labelSubHeading.Text = "The Management Server service will be started using this account. If the computer is part of a domain it must either be \"Network Service\" or a domain user account.";
            resources.ApplyResources(this.labelSubHeading, "labelSubHeading");
            // 
            // radioButtonPredefinedAccounts
            // 
            this.radioButtonPredefinedAccounts.AutoSize = true;
            this.radioButtonPredefinedAccounts.Checked = true;
            this.radioButtonPredefinedAccounts.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonPredefinedAccounts.Location = new Point(50, 150);
            this.radioButtonPredefinedAccounts.Name = "radioButtonPredefinedAccounts";
            this.radioButtonPredefinedAccounts.Size = new Size(150, 18);
            this.radioButtonPredefinedAccounts.TabIndex = 2;
            this.radioButtonPredefinedAccounts.TabStop = true;
            this.radioButtonPredefinedAccounts.Text = "This &prefered account:";
            this.radioButtonPredefinedAccounts.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.radioButtonPredefinedAccounts, "radioButtonPredefinedAccounts");
            // 
            // comboBoxPredefAccounts
            // 
            this.comboBoxPredefAccounts.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxPredefAccounts.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.comboBoxPredefAccounts.FormattingEnabled = true;
            this.comboBoxPredefAccounts.Location = new Point(66, 174);
            this.comboBoxPredefAccounts.Name = "comboBoxPredefAccounts";
            this.comboBoxPredefAccounts.Size = new Size(202, 24);
            this.comboBoxPredefAccounts.TabIndex = 3;
            resources.ApplyResources(this.comboBoxPredefAccounts, "comboBoxPredefAccounts");
            // 
            // radioButtonAccounts
            // 
            this.radioButtonAccounts.AutoSize = true;
            this.radioButtonAccounts.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonAccounts.Location = new Point(49, 240);
            this.radioButtonAccounts.Name = "radioButtonAccounts";
            this.radioButtonAccounts.Size = new Size(99, 18);
            this.radioButtonAccounts.TabIndex = 4;
            this.radioButtonAccounts.Text = "This &account:";
            this.radioButtonAccounts.UseVisualStyleBackColor = true;
            this.radioButtonAccounts.CheckedChanged += new EventHandler(this.radioButtonAccounts_CheckedChanged);
            resources.ApplyResources(this.radioButtonAccounts, "radioButtonAccounts");
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Font = new Font("Microsoft Sans Serif", 9.75F);
            this.textBoxPassword.Location = new Point(66, 329);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.Size = new Size(202, 22);
            this.textBoxPassword.TabIndex = 8;
            resources.ApplyResources(this.textBoxPassword, "textBoxPassword");
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.labelPassword.Location = new Point(66, 313);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new Size(62, 14);
            this.labelPassword.TabIndex = 7;
            this.labelPassword.Text = "&Password:";
            resources.ApplyResources(this.labelPassword, "labelPassword");
            // 
            // labelConfirmPass
            // 
            this.labelConfirmPass.AutoSize = true;
            this.labelConfirmPass.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.labelConfirmPass.Location = new Point(66, 354);
            this.labelConfirmPass.Name = "labelConfirmPass";
            this.labelConfirmPass.Size = new Size(107, 14);
            this.labelConfirmPass.TabIndex = 9;
            this.labelConfirmPass.Text = "C&onfirm Password:";
            resources.ApplyResources(this.labelConfirmPass, "labelConfirmPass");
            // 
            // textBoxConfirmPass
            // 
            this.textBoxConfirmPass.Font = new Font("Microsoft Sans Serif", 9.75F);
            this.textBoxConfirmPass.Location = new Point(66, 370);
            this.textBoxConfirmPass.Name = "textBoxConfirmPass";
            this.textBoxConfirmPass.PasswordChar = '*';
            this.textBoxConfirmPass.Size = new Size(202, 22);
            this.textBoxConfirmPass.TabIndex = 10;
            resources.ApplyResources(this.textBoxConfirmPass, "textBoxConfirmPass");
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonBrowse.FlatStyle = FlatStyle.System;
            this.buttonBrowse.Font = new Font("Tahoma", 9F);
            this.buttonBrowse.ImeMode = ImeMode.NoControl;
            this.buttonBrowse.Location = new Point(274, 264);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new Size(100, 22);
            this.buttonBrowse.TabIndex = 6;
            this.buttonBrowse.Text = "&Browse...";
            this.buttonBrowse.Click += new EventHandler(this.buttonBrowse_Click);
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            // 
            // WizardPageServiceAccount
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "WizardPageServiceAccount";
            this.PageName = "ServiceAccountPage";
            this.WizardPage.ResumeLayout(false);
            this.WizardPage.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
