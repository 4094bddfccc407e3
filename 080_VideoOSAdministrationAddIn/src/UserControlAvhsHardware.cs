/*
 * A WinForms user control for editing one Axis One Click camera hosted on a tunnel server: name,
 * description, serial number, owner authentication key, camera credentials, and whether to
 * register at the dispatch server. SetHostedHardwareInfo fills the boxes from an existing camera
 * and locks fields, with change notifications suppressed while it does so; after that, each text
 * box edit raises DataChangedEvent. The owning form calls ValidateAndCreateHostedHardwareInfo or
 * ValidateAndUpdateHostedHardwareInfo, and both follow the same order. They validate the fields,
 * may confirm skipping registration, check the dispatch credentials, copy the field values into a
 * camera object, optionally register through SecureTunnelServer behind a status dialog, and then
 * create or update. Each handled failure becomes an error message and a result that tells the
 * caller the work was not done.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Hosting;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Holds no camera data of its own beyond HostedHardware and NameOfHostingServer; every other
    /// value is read from the text boxes on demand through the trimmed properties below.
    /// </summary>
    public class UserControlAvhsHardware : UserControl
    {
        /// <summary>
        /// Suppress the update event
        /// </summary>
        private bool _surpressUpdateEvent = false;

        /// <summary>
        /// Allow to edit registration info
        /// </summary>
        private bool _allowEditRegistrationInfo = false;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnlHostingServer;
        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label lblName;
        private VideoOS.Common.Controls.TextBoxAdvanced txtSerialNumber;
        private System.Windows.Forms.Label lblSerialNumber;
        private VideoOS.Common.Controls.TextBoxAdvanced txtOwnerAuthenticationKey;
        private System.Windows.Forms.Label lblOwnerAuthenticationKey;
        private System.Windows.Forms.CheckBox chbRegisterAtDispatchServer;
        private VideoOS.Common.Controls.TextBoxAdvanced txtCameraUser;
        private System.Windows.Forms.Label lblCameraUser;
        private VideoOS.Common.Controls.TextBoxAdvanced txtCameraPassword;
        private System.Windows.Forms.Label lblCameraPassword;

        /// <summary>
        /// Name of hosted hardware
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string NameOfHostedHardware
        {
            // The getter trims and the setter stores the value as given, so a value set with
            // surrounding spaces reads back without them. The same holds for every text property
            // here, and the trimmed values are what ValidateInput checks and what the camera
            // object receives.
            get { return txtName.Text.Trim(); }
            set { txtName.Text = value; }
        }

        /// <summary>
        /// Description of hosted hardware
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string Description
        {
            get { return txtDescription.Text.Trim(); }
            set { txtDescription.Text = value; }
        }

        /// <summary>
        /// Serial number of hosted hardware
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string SerialNumber
        {
            get { return txtSerialNumber.Text.Trim(); }
            set { txtSerialNumber.Text = value; }
        }

        /// <summary>
        /// Owner authentication key of hosted hardware
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string OwnerAuthenticationKey 
        {
            get { return txtOwnerAuthenticationKey.Text.Trim(); }
            set { txtOwnerAuthenticationKey.Text = value; }
        }

        /// <summary>
        /// Camera user of hosted hardware
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string CameraUser
        {
            get { return txtCameraUser.Text.Trim(); }
            set { txtCameraUser.Text = value; }
        }

        /// <summary>
        /// Camera password of hosted hardware
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string CameraPassword
        {
            // The password is trimmed like the other fields, so leading or trailing spaces typed
            // in the box are never passed to RegisterHardware or stored on the camera.
            get { return txtCameraPassword.Text.Trim(); }
            set { txtCameraPassword.Text = value; }
        }

        /// <summary>
        /// Mirrors the checkbox, which InitializeComponent starts checked. SetHostedHardwareInfo
        /// hides the checkbox unless registration info may be edited, and the update path skips
        /// registration while it is hidden.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool RegisterAtDispatchServer
        {
            get { return chbRegisterAtDispatchServer.Checked; }
            set { chbRegisterAtDispatchServer.Checked = value; }
        }

        /// <summary>
        /// Hosted hardware 
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public AxisOneClickCamera HostedHardware { get; set; }

        /// <summary>
        /// Name of hosting server
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string NameOfHostingServer { get; set; }


        /// <summary>
        /// Raised through OnDataChangedEvent when any of the six wired text boxes changes, except
        /// while SetHostedHardwareInfo is loading values; toggling the checkbox does not raise it.
        /// </summary>
        public event EventHandler DataChangedEvent;

        /// <summary>
        /// Constructor
        /// </summary>
        public UserControlAvhsHardware()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set hosted hardware info to UI 
        /// </summary>
        /// <param name="hostedHardware">Hosted hardware.</param>
        /// <param name="allowEditRegistrationInfo">Allow to edit registration data.</param>
        /// <exception cref="ArgumentNullException"/>
        public void SetHostedHardwareInfo(AxisOneClickCamera hostedHardware, bool allowEditRegistrationInfo)
        {
            // The null check runs before any field is touched, so a failed call leaves the UI
            // unchanged.
            if (hostedHardware == null)
            {
                throw new ArgumentNullException("hostedHardware");
            }

            // Suppresses DataChangedEvent while the boxes are filled by code, so loading a camera
            // is not reported as a user edit; the flag is cleared again before the locking steps
            // below.
            _surpressUpdateEvent = true;
            _allowEditRegistrationInfo = allowEditRegistrationInfo;
            txtName.Text = hostedHardware.Name;
            txtDescription.Text = hostedHardware.Description;
            txtOwnerAuthenticationKey.Text = hostedHardware.OwnerAuthenticationKey;
            txtSerialNumber.Text = hostedHardware.ManufacturerId;
            // The serial number is never left editable after loading: with registration editing
            // allowed the box is disabled, otherwise its input is blocked through BlockInput.
            if(_allowEditRegistrationInfo)
            {
                txtSerialNumber.Enabled = false;
            }
            else
            {
                txtSerialNumber.BlockInput();
            }
            txtCameraUser.Text = hostedHardware.UserName;
            txtCameraPassword.Text = hostedHardware.Password;
            HostedHardware = hostedHardware;
            _surpressUpdateEvent = false;
            // Without registration rights the key and camera credentials are blocked as well, so
            // name and description are the only fields this method leaves open. The checkbox is
            // shown only when registration info may be edited.
            if (!_allowEditRegistrationInfo)
            {
                txtOwnerAuthenticationKey.BlockInput();
                txtCameraUser.BlockInput();
                txtCameraPassword.BlockInput();
            }
            chbRegisterAtDispatchServer.Visible = _allowEditRegistrationInfo;
        }

        /// <summary>
        /// Validate input
        /// </summary>
        private bool ValidateInput()
        {
            // Checks run in a fixed order and stop at the first failure, which shows an error,
            // moves focus to that box and returns false. Description is the only field that may
            // stay empty.
            if (string.IsNullOrWhiteSpace(NameOfHostedHardware))
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AxisOneClickResources.MsgBoxEmptyHardwareName, this);
                txtName.Focus();
                return false;
            }

            if (string.IsNullOrWhiteSpace(SerialNumber))
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AxisOneClickResources.MsgBoxEmptySerialNumber, this);
                txtSerialNumber.Focus();
                return false;
            }

            // The serial number must be exactly 12 hexadecimal characters in either case, after
            // trimming. For example, 0123456789ab passes, while 0123456789 (10 characters) and
            // 0123456789AG (non-hex G) fail.
            if (!Regex.IsMatch(SerialNumber, "^[0-9A-F]{12}$", RegexOptions.IgnoreCase))
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AxisOneClickResources.MsgBoxInvalidSerialNumberFormat, this);
                txtSerialNumber.Focus();
                return false;
            }

            if (string.IsNullOrWhiteSpace(OwnerAuthenticationKey))
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AxisOneClickResources.MsgBoxEmptyOAK, this);
                txtOwnerAuthenticationKey.Focus();
                return false;
            }

            if (string.IsNullOrWhiteSpace(CameraUser))
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AxisOneClickResources.MsgBoxEmptyCameraUserName, this);
                txtCameraUser.Focus();
                return false;
            }

            if (string.IsNullOrWhiteSpace(CameraPassword))
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AxisOneClickResources.MsgBoxEmptyCameraPassword, this);
                txtCameraPassword.Focus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validate hosted hardware info.
        /// </summary>
        /// <param name="dispatchUserName">Name of the dispatch user.</param>
        /// <param name="dispatchPassword">The dispatch password.</param>
        /// <returns>
        ///   <c>true</c> if all valid, otherwise <c>false</c>.
        /// </returns>
        private bool ValidateHostedHardwareInfo(string dispatchUserName, string dispatchPassword)
        {
            // Only checks that the dispatch user name and password are non-blank. Unlike
            // ValidateInput it moves no focus, because these credentials are not entered in this
            // control; callers run it only when registration will happen.
            if (string.IsNullOrWhiteSpace(dispatchUserName))
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AxisOneClickResources.MsgBoxRegistrationErrorNoDispatchUserName, this);
                return false;
            }

            if (string.IsNullOrWhiteSpace(dispatchPassword))
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AxisOneClickResources.MsgBoxRegistrationErrorNoDispatchPassword, this);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validate the input, create new hosted hardware info
        /// </summary>
        /// <param name="form">The current form</param>
        /// <param name="dispatchUserName">The dispatcher user name</param>
        /// <param name="dispatchPassword">The dispatcher password</param>
        /// <param name="hostingServer">The hosting server</param>
        /// <returns>The dialog result of the validation</returns>
        /// <exception cref="ArgumentNullException">Throw if the hosting server is null</exception>
        public DialogResult ValidateAndCreateHostedHardwareInfo(Form form, string dispatchUserName, string dispatchPassword, AxisTunnelServer hostingServer)
        {
            // A null hosting server throws before anything else; every other outcome is a
            // DialogResult. OK means the camera was created; None means input must be corrected or
            // an operation failed; Cancel means the account lacks permission or a VmoException was
            // handled without rethrow.
            if (hostingServer == null)
            {
                throw new ArgumentNullException("hostingServer");
            }

            try
            {
                // Stored first so that the tunnel-server error messages in the catch blocks can
                // name the server.
                NameOfHostingServer = hostingServer.Name;
                if (!ValidateInput())
                {
                    return DialogResult.None;
                }

                // Always true when creating, so the conditions below depend only on the checkbox;
                // in the update path the same variable instead reflects a changed key.
                var registerNewHardware = true;
                // With the checkbox cleared, the user must confirm adding the camera without
                // registering it. Any answer but Yes checks the box again and returns None, so
                // nothing is created; Yes goes on to create the camera without calling
                // RegisterHardware.
                if (!chbRegisterAtDispatchServer.Checked && registerNewHardware)
                {
                    if (Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, string.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxRegisterAtDispatchServerQuestion, NameOfHostedHardware), this) != DialogResult.Yes)
                    {
                        chbRegisterAtDispatchServer.Checked = true;
                        chbRegisterAtDispatchServer.Focus();
                        return DialogResult.None;
                    }
                }

                // Dispatch credentials are only checked when registration will actually run.
                if (chbRegisterAtDispatchServer.Checked && registerNewHardware && !ValidateHostedHardwareInfo(dispatchUserName, dispatchPassword))
                {
                    return DialogResult.None;
                }

                // Builds a new camera for this hosting server from the trimmed field values,
                // replacing any previous HostedHardware; CustomData is always reset to empty.
                HostedHardware = new AxisOneClickCamera(hostingServer)
                {
                    Name = NameOfHostedHardware,
                    Description = Description,
                    ManufacturerId = SerialNumber,
                    OwnerAuthenticationKey = OwnerAuthenticationKey,
                    UserName = CameraUser,
                    Password = CameraPassword,
                    CustomData = string.Empty,
                };

                try
                {
                    // Disables the UI for the duration of registration and creation. The finally
                    // block re-enables it on every exit, including the permission-failure return
                    // and any thrown exception.
                    CheckForEnableRegistrationUI(form, false);
                    if (chbRegisterAtDispatchServer.Checked && registerNewHardware)
                    {
                        // Registration needs write permission on the management server root;
                        // without it the method returns Cancel before contacting the dispatcher
                        // and before Create.
                        if (!StaticApp.App.HasPermission(VideoOS.Management.Common.SecurityNamespaceIdentifier.ManagementServer.ToString(), "GENERIC_WRITE", "/"))
                        {
                            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxAccountMissingPermissions, this);
                            return DialogResult.Cancel;
                        }
                        var waitMessage = string.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxCameraRegisterStatusMessage, HostedHardware.Name);
                        // The status dialog runs on its own thread while RegisterHardware blocks.
                        // The inner finally stops it even when registration throws, before the
                        // outer finally re-enables the form.
                        var sdt = new StatusDialogThread();
                        sdt.StartStatusThread(waitMessage, Screen.FromControl(this));
                        try
                        {
                            // Registration comes before Create, so a registration failure throws
                            // past Create and the camera is never created.
                            SecureTunnelServer.RegisterHardware(dispatchUserName, dispatchPassword, SerialNumber, OwnerAuthenticationKey, CameraPassword, hostingServer.InternalAddress, hostingServer.ExternalAddress, hostingServer.UserName, hostingServer.Password);
                        }
                        finally
                        {
                            sdt.StopStatusThread();
                        }
                    }

                    HostedHardware.Create();
                }
                finally
                {
                    CheckForEnableRegistrationUI(form, true);
                }

                return DialogResult.OK;
            }
            catch (IOException)
            {
                // Catch clauses are tried in order, and each handled failure shows a message and
                // returns None so the user can retry. This IOException case is the only one in
                // this method that writes nothing to the log.
                var msg = string.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxSTServerIOException, NameOfHostingServer);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, msg, this);
                return DialogResult.None;
            }
            catch (ConnectException cex)
            {
                // Connection and authentication failures at the tunnel server name the hosting
                // server; the registration, subscription-key and creation failures below name the
                // camera instead.
                App.Logger.LogError("Register camera failed. Exception\n{0}", cex);
                var msg = string.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxSTServerConnectException, NameOfHostingServer);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, msg, cex, this);
                return DialogResult.None;
            }
            catch (AuthenticationException aex)
            {
                App.Logger.LogError("Register camera failed. Exception\n{0}", aex);
                var msg = string.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxSTServerAuthenticationException, NameOfHostingServer);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, msg, aex, this);
                return DialogResult.None;
            }
            catch (RegistrationException rex)
            {
                App.Logger.LogError("Register camera failed. Exception\n{0}", rex);
                var msg = string.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxCameraRegistrationException, NameOfHostedHardware);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, msg, rex, this);
                return DialogResult.None;
            }
            catch (SubscriptionKeyCheckException skex)
            {
                App.Logger.LogError("Register camera failed. Exception\n{0}", skex);
                var msg = string.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxSubscriptionKeyCheckException, NameOfHostedHardware);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, msg, this);
                return DialogResult.None;
            }
            catch (DispatcherAuthenticationException dax)
            {
                App.Logger.LogError("Register camera failed. Exception\n{0}", dax);
                var msg = AxisOneClickResources.MsgBoxDispatcherAuthenticationException;
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, msg, this);
                return DialogResult.None;
            }
            catch (DispatcherCommunicationException dcx)
            {
                App.Logger.LogError("Register camera failed. Exception\n{0}", dcx);
                var msg = AxisOneClickResources.MsgBoxDispatcherCommunicationException;
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, msg, this);
                return DialogResult.None;
            }
            catch (UnknownRegisterException urx)
            {
                App.Logger.LogError("Register camera failed. Exception\n{0}", urx);
                var msg = string.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxCameraUnknownRegisterException);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, msg, this);
                return DialogResult.None;
            }
            catch (HostedHardwareCreationException cex)
            {
                App.Logger.LogError("Register camera failed. Exception\n{0}", cex);
                var msg = string.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxVMOCameraCreationException, NameOfHostedHardware);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, msg, this);
                // After a creation failure, focus returns to the name box so the user can change
                // the name.
                txtName.Focus();
                return DialogResult.None;
            }
            catch (HostedHardwareAlreadyAddedException aex)
            {
                App.Logger.LogError("Register camera failed. Exception\n{0}", aex);
                var msg = string.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxVMOCameraAlreadyAddedException);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, msg, this);
                return DialogResult.None;
            }
            catch (VmoException vex)
            {
                // ShowExceptionCheck4Rethrow decides whether the exception propagates; when it
                // returns false, the method reports Cancel.
                if (StaticApp.App.ShowExceptionCheck4Rethrow(vex))
                {
                    throw;
                }

                return DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Validate the input, update the hosted hardware
        /// </summary>
        /// <param name="form">The current form</param>
        /// <param name="dispatchUserName">The dispatcher user name</param>
        /// <param name="dispatchPassword">The dispatcher password</param>
        /// <param name="hostingServer">The hosting server</param>
        /// <param name="hostedHardware">The hosted hardware</param>
        /// <param name="fromInline">Check if the method call from inline or main panel</param>
        /// <returns>true if success</returns>
        /// <exception cref="ArgumentNullException">Throw if the hosting server is null or the hosted hardware is null</exception>
        public bool ValidateAndUpdateHostedHardwareInfo(Form form, string dispatchUserName, string dispatchPassword, AxisTunnelServer hostingServer, AxisOneClickCamera hostedHardware, bool fromInline)
        {
            // Both arguments must be non-null. The method returns true on success, and also when
            // the edit is undone after certain handled failures; false leaves the edit pending for
            // another attempt. When the user declines to skip registration, the result is
            // fromInline.
            if (hostingServer == null)
            {
                throw new ArgumentNullException("hostingServer");
            }

            if (hostedHardware == null)
            {
                throw new ArgumentNullException("hostedHardware");
            }

            try
            {
                NameOfHostingServer = hostingServer.Name;
                if (!ValidateInput())
                {
                    return false;
                }

                // The stored key is read before any field is copied over, so registerNewHardware
                // is true exactly when the owner authentication key was edited. For example,
                // stored K1 and box K2 give true; the comparison is ordinal and case-sensitive.
                HostedHardware = hostedHardware;
                var registerNewHardware = !string.Equals(HostedHardware.OwnerAuthenticationKey, OwnerAuthenticationKey, StringComparison.Ordinal);

                // If the key changed and the checkbox is cleared, the user is asked for
                // confirmation. Any answer but Yes checks the box again and returns fromInline
                // before any field is written to the camera.
                if (!chbRegisterAtDispatchServer.Checked)
                {
                    if (registerNewHardware)
                    {
                        if (Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, string.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxRegisterAtDispatchServerQuestion, NameOfHostedHardware), this) != DialogResult.Yes)
                        {
                            chbRegisterAtDispatchServer.Checked = true;
                            chbRegisterAtDispatchServer.Focus();
                            return fromInline;
                        }
                    }
                }

                // Unlike create, registration here also requires the checkbox to be visible, so it
                // only happens when registration info may be edited. It then runs whenever the box
                // is checked, even if the key is unchanged.
                if (chbRegisterAtDispatchServer.Visible && chbRegisterAtDispatchServer.Checked && !ValidateHostedHardwareInfo(dispatchUserName, dispatchPassword))
                {
                    return false;
                }

                // Fields are copied into the caller's camera object before Update; on the failures
                // that fall through the catch blocks, the IsDirty check below rolls them back.
                HostedHardware.Name = NameOfHostedHardware;
                HostedHardware.Description = Description;
                HostedHardware.ManufacturerId = SerialNumber;
                HostedHardware.OwnerAuthenticationKey = OwnerAuthenticationKey;
                HostedHardware.UserName = CameraUser;
                HostedHardware.Password = CameraPassword;
                HostedHardware.CustomData = string.Empty;

                try
                {
                    CheckForEnableRegistrationUI(form, false);
                    if (chbRegisterAtDispatchServer.Visible && chbRegisterAtDispatchServer.Checked)
                    {
                        var waitMessage = string.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxCameraRegisterStatusMessage, HostedHardware.Name);
                        var sdt = new StatusDialogThread();
                        sdt.StartStatusThread(waitMessage, Screen.FromControl(this));
                        try
                        {
                            SecureTunnelServer.RegisterHardware(dispatchUserName, dispatchPassword, SerialNumber, OwnerAuthenticationKey, CameraPassword, hostingServer.InternalAddress, hostingServer.ExternalAddress, hostingServer.UserName, hostingServer.Password);
                        }
                        finally
                        {
                            sdt.StopStatusThread();
                            sdt = null;
                        }
                    }

                    // Update runs after registration, so it is skipped whenever RegisterHardware
                    // throws.
                    HostedHardware.Update();
                }
                finally
                {
                    CheckForEnableRegistrationUI(form, true);
                }

                return true;
            }
            catch (IOException)
            {
                // Most handled failures return false straight from their catch, which leaves the
                // edited values on the camera object and in the boxes.
                var msg = string.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxSTServerIOException, NameOfHostingServer);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, msg, this);
                return false;
            }
            catch (ConnectException cex)
            {
                App.Logger.LogError("Register camera failed. Exception\n{0}", cex);
                var msg = string.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxSTServerConnectException, NameOfHostingServer);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, msg, cex, this);
                return false;
            }
            catch (AuthenticationException aex)
            {
                App.Logger.LogError("Register camera failed. Exception\n{0}", aex);
                var msg = string.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxSTServerAuthenticationException, NameOfHostingServer);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, msg, aex, this);
                return false;
            }
            catch (RegistrationException rex)
            {
                App.Logger.LogError("Register camera failed. Exception\n{0}", rex);
                var msg = string.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxCameraRegistrationException, NameOfHostedHardware);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, msg, rex, this);
                return false;
            }
            catch (SubscriptionKeyCheckException skex)
            {
                App.Logger.LogError("Register camera failed. Exception\n{0}", skex);
                var msg = string.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxSubscriptionKeyCheckException, NameOfHostedHardware);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, msg, this);
                return false;
            }
            catch (DispatcherAuthenticationException dax)
            {
                App.Logger.LogError("Register camera failed. Exception\n{0}", dax);
                var msg = AxisOneClickResources.MsgBoxDispatcherAuthenticationException;
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, msg, this);
                return false;
            }
            catch (DispatcherCommunicationException dcx)
            {
                App.Logger.LogError("Register camera failed. Exception\n{0}", dcx);
                var msg = AxisOneClickResources.MsgBoxDispatcherCommunicationException;
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, msg, this);
                return false;
            }
            catch (UnknownRegisterException urx)
            {
                App.Logger.LogError("Register camera failed. Exception\n{0}", urx);
                var msg = string.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxCameraUnknownRegisterException);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, msg, this);
                return false;
            }
            catch (HostedHardwareUpdateException)
            {
                var msg = string.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxVMOCameraUpdateException, NameOfHostedHardware);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, msg, this);
                txtName.Focus();
                return false;
            }
            catch (HostedHardwareUpdateNotExistException)
            {
                // A camera that no longer exists only shows a message, then falls through to the
                // undo step below, so the method returns true.
                var msg = string.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxVMOCameraUpdateNotExistException, NameOfHostedHardware);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, msg, this);
            }
            catch (VmoException vex)
            {
                // A VmoException that is not rethrown also falls through to the undo step.
                if (StaticApp.App.ShowExceptionCheck4Rethrow(vex))
                {
                    throw;
                }
            }

            // Reached only after the not-exist case or a handled VmoException. Pending edits are
            // undone and the control is reloaded from the restored camera, keeping the current
            // registration-edit setting, before the method returns true.
            if (hostedHardware.IsDirty)
            {
                hostedHardware.Undo();
                SetHostedHardwareInfo(hostedHardware, _allowEditRegistrationInfo);
            }

            return true;
        }

        /// <summary>
        /// Check to enable or disable the registration UI
        /// </summary>
        /// <param name="form">The form.</param>
        /// <param name="enable">enable if true.</param>
        private void CheckForEnableRegistrationUI(Form form, bool enable)
        {
            // Does nothing unless registration info may be edited. In that case both this control
            // and the whole form are switched, so form must be non-null, or a
            // NullReferenceException follows.
            if (_allowEditRegistrationInfo)
            {
                this.Enabled = enable;
                form.Enabled = enable;
            }
        }

        /// <summary>
        /// Raises the data changed event.
        /// </summary>
        private void OnDataChangedEvent()
        {
            // Raises nothing when there are no subscribers, or while SetHostedHardwareInfo has
            // suppression on.
            if (DataChangedEvent != null && !_surpressUpdateEvent)
            {
                DataChangedEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// Event: text changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void txtName_TextChanged(object sender, EventArgs e)
        {
            OnDataChangedEvent();
        }

        /// <summary>
        /// Event: text changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void txtDescription_TextChanged(object sender, EventArgs e)
        {
            OnDataChangedEvent();
        }

        /// <summary>
        /// Event: text changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void txtSerialNumber_TextChanged(object sender, EventArgs e)
        {
            OnDataChangedEvent();
        }

        /// <summary>
        /// Event: text changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void txtOwnerAuthenticationKey_TextChanged(object sender, EventArgs e)
        {
            OnDataChangedEvent();
        }

        /// <summary>
        /// Event: text changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void txtCameraUser_TextChanged(object sender, EventArgs e)
        {
            OnDataChangedEvent();
        }

        /// <summary>
        /// Event: text changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void txtCameraPassword_TextChanged(object sender, EventArgs e)
        {
            OnDataChangedEvent();
        }

        /// <summary>
        /// Event: text changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void txtCustomData_TextChanged(object sender, EventArgs e)
        {
            OnDataChangedEvent();
        }

        /// <summary>
        /// When disposing explicitly, disposes the component container if one exists, then lets the
        /// base class release the control and its children.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: every label and input sits in one panel, and texts and positions come
        /// from resources. The serial number and key boxes force upper case, the password box masks
        /// its input, and the registration checkbox starts checked. Six text boxes are wired to
        /// their TextChanged handlers.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlAvhsHardware));
            this.pnlHostingServer = new System.Windows.Forms.Panel();
            this.txtCameraPassword = new VideoOS.Common.Controls.TextBoxAdvanced();
            this.lblCameraPassword = new System.Windows.Forms.Label();
            this.txtCameraUser = new VideoOS.Common.Controls.TextBoxAdvanced();
            this.lblCameraUser = new System.Windows.Forms.Label();
            this.chbRegisterAtDispatchServer = new System.Windows.Forms.CheckBox();
            this.txtOwnerAuthenticationKey = new VideoOS.Common.Controls.TextBoxAdvanced();
            this.lblOwnerAuthenticationKey = new System.Windows.Forms.Label();
            this.txtSerialNumber = new VideoOS.Common.Controls.TextBoxAdvanced();
            this.lblSerialNumber = new System.Windows.Forms.Label();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.lblDescription = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblName = new System.Windows.Forms.Label();
            this.pnlHostingServer.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlHostingServer
            // 
            resources.ApplyResources(this.pnlHostingServer, "pnlHostingServer");
            this.pnlHostingServer.BackColor = System.Drawing.SystemColors.Control;
            this.pnlHostingServer.Controls.Add(this.txtCameraPassword);
            this.pnlHostingServer.Controls.Add(this.lblCameraPassword);
            this.pnlHostingServer.Controls.Add(this.txtCameraUser);
            this.pnlHostingServer.Controls.Add(this.lblCameraUser);
            this.pnlHostingServer.Controls.Add(this.chbRegisterAtDispatchServer);
            this.pnlHostingServer.Controls.Add(this.txtOwnerAuthenticationKey);
            this.pnlHostingServer.Controls.Add(this.lblOwnerAuthenticationKey);
            this.pnlHostingServer.Controls.Add(this.txtSerialNumber);
            this.pnlHostingServer.Controls.Add(this.lblSerialNumber);
            this.pnlHostingServer.Controls.Add(this.txtDescription);
            this.pnlHostingServer.Controls.Add(this.lblDescription);
            this.pnlHostingServer.Controls.Add(this.txtName);
            this.pnlHostingServer.Controls.Add(this.lblName);
            this.pnlHostingServer.Name = "pnlHostingServer";
            // 
            // txtCameraPassword
            // 
            resources.ApplyResources(this.txtCameraPassword, "txtCameraPassword");
            this.txtCameraPassword.BackColor = System.Drawing.SystemColors.Window;
            this.txtCameraPassword.Name = "txtCameraPassword";
            this.txtCameraPassword.UseSystemPasswordChar = true;
            this.txtCameraPassword.TextChanged += new System.EventHandler(this.txtCameraPassword_TextChanged);
            // 
            // lblCameraPassword
            // 
            resources.ApplyResources(this.lblCameraPassword, "lblCameraPassword");
            this.lblCameraPassword.Name = "lblCameraPassword";
            // 
            // txtCameraUser
            // 
            resources.ApplyResources(this.txtCameraUser, "txtCameraUser");
            this.txtCameraUser.BackColor = System.Drawing.SystemColors.Window;
            this.txtCameraUser.Name = "txtCameraUser";
            this.txtCameraUser.TextChanged += new System.EventHandler(this.txtCameraUser_TextChanged);
            // 
            // lblCameraUser
            // 
            resources.ApplyResources(this.lblCameraUser, "lblCameraUser");
            this.lblCameraUser.Name = "lblCameraUser";
            // 
            // chbRegisterAtDispatchServer
            // 
            resources.ApplyResources(this.chbRegisterAtDispatchServer, "chbRegisterAtDispatchServer");
            this.chbRegisterAtDispatchServer.Checked = true;
            this.chbRegisterAtDispatchServer.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbRegisterAtDispatchServer.Name = "chbRegisterAtDispatchServer";
            this.chbRegisterAtDispatchServer.UseVisualStyleBackColor = true;
            // 
            // txtOwnerAuthenticationKey
            // 
            resources.ApplyResources(this.txtOwnerAuthenticationKey, "txtOwnerAuthenticationKey");
            this.txtOwnerAuthenticationKey.BackColor = System.Drawing.SystemColors.Window;
            this.txtOwnerAuthenticationKey.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtOwnerAuthenticationKey.Name = "txtOwnerAuthenticationKey";
            this.txtOwnerAuthenticationKey.TextChanged += new System.EventHandler(this.txtOwnerAuthenticationKey_TextChanged);
            // 
            // lblOwnerAuthenticationKey
            // 
            resources.ApplyResources(this.lblOwnerAuthenticationKey, "lblOwnerAuthenticationKey");
            this.lblOwnerAuthenticationKey.Name = "lblOwnerAuthenticationKey";
            // 
            // txtSerialNumber
            // 
            resources.ApplyResources(this.txtSerialNumber, "txtSerialNumber");
            this.txtSerialNumber.BackColor = System.Drawing.SystemColors.Window;
            this.txtSerialNumber.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtSerialNumber.Name = "txtSerialNumber";
            this.txtSerialNumber.TextChanged += new System.EventHandler(this.txtSerialNumber_TextChanged);
            // 
            // lblSerialNumber
            // 
            resources.ApplyResources(this.lblSerialNumber, "lblSerialNumber");
            this.lblSerialNumber.Name = "lblSerialNumber";
            // 
            // txtDescription
            // 
            this.txtDescription.AcceptsReturn = true;
            resources.ApplyResources(this.txtDescription, "txtDescription");
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.TextChanged += new System.EventHandler(this.txtDescription_TextChanged);
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.Name = "txtName";
            this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // UserControlAvhsHardware
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pnlHostingServer);
            this.Name = "UserControlAvhsHardware";
            this.pnlHostingServer.ResumeLayout(false);
            this.pnlHostingServer.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
