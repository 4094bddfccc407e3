/*
 * Provides a WinForms editor for one AxisTunnelServer record: name, description, internal and
 * external address, and an optional user name and password. A caller fills the fields with
 * SetHostingServerInfo, listens to DataChangedEvent for user edits, and later calls
 * ValidateAndCreateHostingServerInfo for a new server or ValidateAndUpdateHostingServerInfo for an
 * existing one. Both save paths first run ValidateHostingServerInfo. They then test the connection
 * and credentials behind a status dialog, with this control and the owning form disabled, before
 * calling Create or Update on the server object. Failures are shown as error messages and turned
 * into a DialogResult or bool for the caller.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;

using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
	/// <summary>
	/// This UserControl is responsible to set up the tab-page for the Tunnel Server.
	/// </summary>
	public class UserControlAvhsTunnelServer : UserControl
	{
		#region Private fields

		/// <summary>
		/// While true, OnDataChangedEvent does not raise DataChangedEvent. SetHostingServerInfo and
		/// the Load handler set it around their own writes to the fields, so filling the form from
		/// code is not reported as a user edit.
		/// </summary>
		private bool surpressUpdateEvent = false;
		/// <summary>
		/// Stored by SetHostingServerInfo. It decides whether address and credential inputs stay
		/// editable and whether CheckForEnableRegistrationUI disables the control and form during
		/// the connection test.
		/// </summary>
		private bool allowEditExtendedProperties = false;
		/// <summary>
		/// Kept so the update path can pass the same count back into SetHostingServerInfo when it
		/// refills the fields after Undo.
		/// </summary>
		private int _numberOfRegisteredCameras = 0;
		/// <summary>
		/// Holds the label's designer text, which is later used as the format string for the camera
		/// count. For example, a text of "Cameras: {0}" with a count of 3 would show "Cameras: 3".
		/// </summary>
		private String hardwareCountLabelFormat;

		private System.ComponentModel.IContainer components;
		private Panel pnlHostingServer;
		private TextBox txtDescription;
		private Label lblDescription;
		internal TextBox txtName;
		private Label lblName;
		internal TextBoxAdvanced txtInternalAddress;
		private Label lblInternalAddress;
		internal TextBoxAdvanced txtExternalAddress;
		private Label lblExternalAddress;
		private CheckBox chbUseCredentials;
		private GroupBox grpCredentials;
		internal TextBoxAdvanced txtCredentialPassword;
		private Label lblCredentialPassword;
		private Label lblCredentialUserName;
		private TextBoxAdvanced txtCredentialUserName;
		private Label lblNumberOfRegisteredCameras;
		#endregion Private fields

		#region Constructors

		public UserControlAvhsTunnelServer()
		{
			InitializeComponent();
			// The format is taken before the label is blanked, so it must be read here, after
			// InitializeComponent has loaded the label's text.
			hardwareCountLabelFormat = lblNumberOfRegisteredCameras.Text;
			lblNumberOfRegisteredCameras.Text = string.Empty;
		}

		#endregion Constructors

		#region Public methods

		/// <summary>
		/// To show or hide number of registered cameras on hardware label. 
		/// </summary>
		/// <param name="enable">True/False</param>
		public void SetNumberOfRegisteredCamerasField(bool enable)
		{
			lblNumberOfRegisteredCameras.Visible = enable;
		}

		#endregion Public methods

		#region Public properties

		[System.ComponentModel.Browsable(false)]
		public string NameOfHostingServer
		{
			get
			{
				// The getters of the text properties return trimmed text, so validation and saving
				// never see leading or trailing spaces. A field holding only spaces reads as
				// empty.
				return txtName.Text.Trim();
			}
			set
			{
				txtName.Text = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string Description
		{
			get
			{
				return txtDescription.Text.Trim();
			}
			set
			{
				txtDescription.Text = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool UseCredentials
		{
			get
			{
				return chbUseCredentials.Checked;
			}
			set
			{
				chbUseCredentials.Checked = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string CredentialUserName
		{
			get
			{
				return txtCredentialUserName.Text.Trim();
			}
			set
			{
				txtCredentialUserName.Text = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string CredentialPassword
		{
			get
			{
				return txtCredentialPassword.Text.Trim();
			}
			set
			{
				txtCredentialPassword.Text = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string InternalAddress
		{
			get
			{
				return txtInternalAddress.Text.Trim();
			}
			set
			{
				txtInternalAddress.Text = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string ExternalAddress
		{
			get
			{
				return txtExternalAddress.Text.Trim();
			}
			set
			{
				txtExternalAddress.Text = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public AxisTunnelServer HostingServer { set; get; }

		#endregion Public properties

		#region Public event

		/// <summary>
		/// Raised through OnDataChangedEvent from every TextChanged handler and from the
		/// credentials checkbox handler, except while surpressUpdateEvent is set.
		/// </summary>
		public event EventHandler DataChangedEvent;

		#endregion Public event

		#region Public functions to set and get values - To handle ste and get action from outside.

		/// <summary>
		/// Copies a server's values into the fields without raising DataChangedEvent, then locks
		/// the extended inputs when editing is not allowed. Both addresses of the server must be
		/// non-null, because their AbsoluteUri is read.
		/// </summary>
		public void SetHostingServerInfo(AxisTunnelServer hostingServer, int numberOfRegisteredCameras, bool allowEditExtendedProperties)
		{
			if (hostingServer == null)
			{
				throw new ArgumentNullException(nameof(hostingServer));
			}

			surpressUpdateEvent = true;

			txtName.Text = hostingServer.Name;
			txtDescription.Text = hostingServer.Description;

			txtInternalAddress.Text = hostingServer.InternalAddress.AbsoluteUri;
			txtExternalAddress.Text = hostingServer.ExternalAddress.AbsoluteUri;

			// The credentials checkbox is derived from the data: a user name that is not blank
			// turns it on. Otherwise both credential boxes are cleared, so a password stored
			// without a user name is not shown.
			if (!string.IsNullOrWhiteSpace(hostingServer.UserName))
			{
				chbUseCredentials.Checked = true;
				grpCredentials.Enabled = true;
				txtCredentialUserName.Text = hostingServer.UserName;
				txtCredentialPassword.Text = hostingServer.Password;
			}
			else
			{
				chbUseCredentials.Checked = false;
				grpCredentials.Enabled = false;
				txtCredentialUserName.Clear();
				txtCredentialPassword.Clear();
			}

			_numberOfRegisteredCameras = numberOfRegisteredCameras;
			lblNumberOfRegisteredCameras.Text = string.Format(System.Globalization.CultureInfo.CurrentCulture, hardwareCountLabelFormat, numberOfRegisteredCameras);

			HostingServer = hostingServer;

			// Suppression ends before the input blocking below. Only the text and checkbox writes
			// above are guarded.
			surpressUpdateEvent = false;

			this.allowEditExtendedProperties = allowEditExtendedProperties;
			if (!this.allowEditExtendedProperties)
			{
				txtInternalAddress.BlockInput();
				txtExternalAddress.BlockInput();
				txtCredentialUserName.BlockInput();
				txtCredentialPassword.BlockInput();
			}
			chbUseCredentials.Enabled = this.allowEditExtendedProperties;
		}

		/// <summary>
		/// Checks the fields in a fixed order: name, user name, password, internal address, then
		/// external address. The first failure shows its message, moves focus to that field and
		/// returns false. The credential checks apply only while UseCredentials is on.
		/// </summary>
		public bool ValidateHostingServerInfo()
		{
			if (string.IsNullOrWhiteSpace(NameOfHostingServer))
			{
				Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AxisOneClickResources.MsgBoxSTServerEmptyName, this);
				txtName.Focus();
				return false;
			}

			if (UseCredentials && string.IsNullOrWhiteSpace(CredentialUserName))
			{
				Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AxisOneClickResources.MsgBoxSTServerEmptyUserName, this);
				txtCredentialUserName.Focus();
				return false;
			}

			if (UseCredentials && string.IsNullOrWhiteSpace(CredentialPassword))
			{
				Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AxisOneClickResources.MsgBoxSTServerEmptyPassword, this);
				txtCredentialPassword.Focus();
				return false;
			}

			bool internalAddressValid;
			// An ArgumentException from the address validator is treated the same as a false
			// result, so it is reported as an invalid format instead of escaping the method.
			try
			{
				internalAddressValid = VideoOS.Common.Utilities.Network.AddressValidation.ValidateWebAddress(InternalAddress, false);
			}
			catch (ArgumentException)
			{
				internalAddressValid = false;
			}
			if (!internalAddressValid)
			{
				string text = string.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxSTServerInvalidUriFormat, InternalAddress);
				Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, text, this);
				txtInternalAddress.Focus();
				return false;
			}

			bool externalAddressValid;
			try
			{
				externalAddressValid = VideoOS.Common.Utilities.Network.AddressValidation.ValidateWebAddress(ExternalAddress, false);
			}
			catch (ArgumentException)
			{
				externalAddressValid = false;
			}
			if (!externalAddressValid)
			{
				string text = string.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxSTServerInvalidUriFormat, ExternalAddress);
				Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, text, this);
				txtExternalAddress.Focus();
				return false;
			}

			return true;
		}

		/// <summary>
		/// Builds a new AxisTunnelServer from the fields and creates it on the management server.
		/// It returns OK on success. It returns None after a validation or connection error, with
		/// the fields left for correction. It returns Cancel when write permission is missing, when
		/// the server reports it does not exist, or when a VmoException is shown without being
		/// rethrown.
		/// </summary>
		public DialogResult ValidateAndCreateHostingServerInfo(App app, Form form)
		{
			if (!ValidateHostingServerInfo())
			{
				return DialogResult.None;
			}

			// The null check on app comes after validation, so invalid input returns None even
			// when app is null.
			if (app == null)
			{
				throw new ArgumentNullException(nameof(app));
			}

			try
			{
				if (!StaticApp.App.HasPermission(VideoOS.Management.Common.SecurityNamespaceIdentifier.ManagementServer.ToString(), "GENERIC_WRITE", "/"))
				{
					Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxAccountMissingPermissions, this);
					return DialogResult.Cancel;
				}

				HostingServer = new AxisTunnelServer(app.VmoClient.ManagementServer);
				HostingServer.Name = NameOfHostingServer;
				HostingServer.Description = Description;
				if (UseCredentials)
				{
					HostingServer.UserName = CredentialUserName;
					HostingServer.Password = CredentialPassword;
				}
				else
				{
					// With credentials off, empty strings are stored, which SetHostingServerInfo
					// later reads as "no credentials".
					HostingServer.UserName = string.Empty;
					HostingServer.Password = string.Empty;
				}
				HostingServer.InternalAddress = new Uri(InternalAddress);
				HostingServer.ExternalAddress = new Uri(ExternalAddress);

				// The UI stays disabled from here until the finally block below, covering both the
				// connection test and Create.
				CheckForEnableRegistrationUI(form, false);

				string statusMessage = string.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxSTServerCheckConnectionStatusMessage, HostingServer.Name);
				var statusDialogThread = new Common.Controls.StatusDialogThread();
				statusDialogThread.StartStatusThread(statusMessage, Screen.FromControl(this));

				try
				{
					// The test runs before Create, so a connect or authentication exception skips
					// Create and is caught by the handlers below.
					Common.Integration.Hosting.SecureTunnelServer.TestConnectionAndCredentials(HostingServer.InternalAddress, HostingServer.UserName, HostingServer.Password);
					HostingServer.Create();
				}
				finally
				{
					// Runs whether or not the test or Create threw, so the form is re-enabled and
					// the status dialog closed before any error message is shown.
					CheckForEnableRegistrationUI(form, true);
					statusDialogThread.StopStatusThread();
				}

				return DialogResult.OK;
			}
			catch (System.IO.IOException)
			{
				string text = string.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxSTServerIOException, NameOfHostingServer);
				Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, text, this);
				txtName.Focus();
				return DialogResult.None;
			}
			catch (Common.Integration.Hosting.ConnectException ex)
			{
				string text = string.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxSTServerConnectException, NameOfHostingServer);
				Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, text, ex, this);
				txtName.Focus();
				return DialogResult.None;
			}
			catch (Common.Integration.Hosting.AuthenticationException ex)
			{
				string text = string.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxSTServerAuthenticationException, NameOfHostingServer);
				Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, text, ex, this);
				txtName.Focus();
				return DialogResult.None;
			}
			catch (HostingServerCreationException)
			{
				string text = string.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxVMOSTServerCreationException, NameOfHostingServer);
				Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, text, this);
				txtName.Focus();
				return DialogResult.None;
			}
			catch (HostingServerUpdateException)
			{
				string text = string.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxVMOSTServerUpdateException, NameOfHostingServer);
				Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, text, this);
				txtName.Focus();
				return DialogResult.None;
			}
			catch (HostingServerUpdateNotExistException)
			{
				string text = string.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxVMOSTServerUpdateNotExistException, NameOfHostingServer);
				Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, text, this);
				return DialogResult.Cancel;
			}
			catch (VmoException e)
			{
				// The application decides whether the exception is rethrown; if not, the dialog
				// result is Cancel.
				if (StaticApp.App.ShowExceptionCheck4Rethrow(e))
					throw;
				return DialogResult.Cancel;
			}
		}

		/// <summary>
		/// Saves edits to an existing server. It returns false when validation, connection,
		/// authentication, IO or create/update errors stop it. When the user declines the external
		/// address change it returns fromInline. Otherwise it returns true, including the
		/// fall-through cases after the last two catch blocks.
		/// </summary>
		public bool ValidateAndUpdateHostingServerInfo(Form form, AvhsTree treeAvhs, string dispatchUserName, string dispatchPassword, AxisTunnelServer hostingServer, bool fromInline)
		{
			if (!ValidateHostingServerInfo())
			{
				return false;
			}

			try
			{
				if (hostingServer == null)
				{
					throw new ArgumentNullException(nameof(hostingServer));
				}
				HostingServer = hostingServer;

				Uri hostExternalAddress = HostingServer.ExternalAddress;
				Uri newExternalAddress = new Uri(ExternalAddress);
				Uri hostInternalAddress = HostingServer.InternalAddress;
				Uri newInternalAddress = new Uri(InternalAddress);
				// Uri.Equals compares the parsed forms, so a difference the Uri class normalizes
				// away, such as host name case, does not count as a change.
				bool externalAddressChanged = !hostExternalAddress.Equals(newExternalAddress);
				bool internalAddressChanged = !hostInternalAddress.Equals(newInternalAddress);
				// With credentials off, the target values are empty strings. For example, a stored
				// user name of "x" with the box unchecked makes userNameChanged true and triggers
				// a connection test.
				string userName = UseCredentials ? CredentialUserName : string.Empty;
				string password = UseCredentials ? CredentialPassword : string.Empty;
				bool userNameChanged = !string.Equals(HostingServer.UserName, userName, StringComparison.Ordinal);
				bool passwordChanged = !string.Equals(HostingServer.Password, password, StringComparison.Ordinal);

				// An external address change needs confirmation. Declining restores the stored
				// address in the text box and leaves the server untouched.
				if (externalAddressChanged)
				{
					string text = string.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxSTServerNewExternalAddressQuestion, hostingServer.Name, hostExternalAddress.ToString(), newExternalAddress.ToString());

					if (Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, text, this) != DialogResult.Yes)
					{
						txtExternalAddress.Text = HostingServer.ExternalAddress.AbsoluteUri;
						txtExternalAddress.Focus();
						return fromInline;
					}
				}

				// The connection test runs only when the internal address or the credentials
				// changed. A change to the name, description or external address alone skips it.
				if (internalAddressChanged || userNameChanged || passwordChanged)
				{
					CheckForEnableRegistrationUI(form, false);

					string statusMessage = string.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxSTServerCheckConnectionStatusMessage, HostingServer.Name);
					var statusDialogThread = new Common.Controls.StatusDialogThread();
					statusDialogThread.StartStatusThread(statusMessage, Screen.FromControl(this));

					try
					{
						// The test uses the new values, not the ones still on HostingServer,
						// because the object is not updated until after the test passes.
						Common.Integration.Hosting.SecureTunnelServer.TestConnectionAndCredentials(newInternalAddress, userName, password);
					}
					finally
					{
						CheckForEnableRegistrationUI(form, true);
						statusDialogThread.StopStatusThread();
					}
				}

				HostingServer.Name = NameOfHostingServer;
				HostingServer.Description = Description;
				HostingServer.UserName = userName;
				HostingServer.Password = password;
				HostingServer.InternalAddress = newInternalAddress;
				HostingServer.ExternalAddress = newExternalAddress;

				// All fields are written to the object before this single Update. An exception
				// here leaves the object holding the new values, which the IsDirty check below may
				// roll back.
				HostingServer.Update();

				// After a confirmed external address change has been saved, the re-registration
				// dialog runs with the tree and dispatch credentials it was given.
				if (externalAddressChanged)
				{
					using (var dialog = new DialogReregisterAvhsHardware(treeAvhs, dispatchUserName, dispatchPassword, hostingServer))
					{
						dialog.ShowDialog(this);
					}
				}

				return true;
			}
			catch (System.IO.IOException)
			{
				string text = string.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxSTServerIOException, NameOfHostingServer);
				Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, text, this);
				txtName.Focus();
				return false;
			}
			catch (Common.Integration.Hosting.ConnectException ex)
			{
				string text = string.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxSTServerConnectException, NameOfHostingServer);
				Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, text, ex, this);
				txtName.Focus();
				return false;
			}
			catch (Common.Integration.Hosting.AuthenticationException ex)
			{
				string text = string.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxSTServerAuthenticationException, NameOfHostingServer);
				Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, text, ex, this);
				txtName.Focus();
				return false;
			}
			catch (HostingServerCreationException)
			{
				string text = string.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxVMOSTServerCreationException, NameOfHostingServer);
				Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, text, this);
				txtName.Focus();
				return false;
			}
			catch (HostingServerUpdateException)
			{
				string text = string.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxVMOSTServerUpdateException, NameOfHostingServer);
				Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, text, this);
				txtName.Focus();
				return false;
			}
			catch (HostingServerUpdateNotExistException)
			{
				string text = string.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxVMOSTServerUpdateNotExistException, NameOfHostingServer);
				// Unlike the catch blocks above, this one does not return, so control goes on to
				// the rollback check and the method returns true.
				Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, text, this);
			}
			catch (VmoException e)
			{
				if (StaticApp.App.ShowExceptionCheck4Rethrow(e))
					throw;
			}

			// Reached only through the last two catch blocks. Pending changes are undone and the
			// fields are reloaded from the restored object, keeping the stored camera count and
			// edit permission.
			if (HostingServer.IsDirty)
			{
				HostingServer.Undo();
				SetHostingServerInfo(HostingServer, _numberOfRegisteredCameras, allowEditExtendedProperties);
			}

			return true;
		}

		/// <summary>
		/// When extended editing is allowed, toggles both this control and the owning form. In that
		/// case form must not be null, and it is not touched otherwise.
		/// </summary>
		private void CheckForEnableRegistrationUI(Form form, bool enable)
		{
			if (allowEditExtendedProperties)
			{
				// Use Enable here, not to cause invalidation.
				Enabled = enable;
				form.Enabled = enable;
			}
		}

		#endregion Public functions to set and get values - To handle ste and get action from outside.

		#region Private methods

		/// <summary>
		/// Funnel for every edit notification, so the suppression flag is checked in one place.
		/// </summary>
		private void OnDataChangedEvent()
		{
			// Only raise event if not surpressing it
			if (DataChangedEvent != null && !surpressUpdateEvent)
			{
				DataChangedEvent(this, new EventArgs());
			}
		}

		#endregion Private methods

		#region Control events

		/// <summary>
		/// Syncs the credentials group's enabled state with the checkbox's initial value when the
		/// control loads, without reporting it as a data change.
		/// </summary>
		private void UserControlHostingServerInfo_Load(object sender, EventArgs e)
		{
			surpressUpdateEvent = true;

			chbUseCredentials_CheckedChanged(sender, e);

			surpressUpdateEvent = false;
		}

		private void chbUseCredentials_CheckedChanged(object sender, EventArgs e)
		{
			if (chbUseCredentials.Checked)
			{
				grpCredentials.Enabled = true;
			}
			else
			{
				grpCredentials.Enabled = false;
			}

			OnDataChangedEvent();
		}

		private void txtName_TextChanged(object sender, EventArgs e)
		{
			OnDataChangedEvent();
		}

		private void txtDescription_TextChanged(object sender, EventArgs e)
		{
			OnDataChangedEvent();
		}

		private void txtInternalAddress_TextChanged(object sender, EventArgs e)
		{
			OnDataChangedEvent();
		}

		private void txtExternalAddress_TextChanged(object sender, EventArgs e)
		{
			OnDataChangedEvent();
		}

		private void txtCredentialUserName_TextChanged(object sender, EventArgs e)
		{
			OnDataChangedEvent();
		}

		private void txtCredentialPassword_TextChanged(object sender, EventArgs e)
		{
			OnDataChangedEvent();
		}

		#endregion Control events

		#region Component Designer generated code

		/// <summary>
		/// Disposes the designer components container when disposing is true, then lets the base
		/// class release the control and its children.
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
		/// Designer-generated layout: creates the child controls, applies their localized text and
		/// layout from resources, and wires each text box's TextChanged, the checkbox's
		/// CheckedChanged and the control's Load to the handlers above.
		/// </summary>
		[ExcludeFromCodeCoverage]
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlAvhsTunnelServer));
			this.pnlHostingServer = new Panel();
			this.lblNumberOfRegisteredCameras = new Label();
			this.chbUseCredentials = new CheckBox();
			this.grpCredentials = new GroupBox();
			this.txtCredentialPassword = new TextBoxAdvanced();
			this.lblCredentialPassword = new Label();
			this.lblCredentialUserName = new Label();
			this.txtCredentialUserName = new TextBoxAdvanced();
			this.txtExternalAddress = new TextBoxAdvanced();
			this.lblExternalAddress = new Label();
			this.txtInternalAddress = new TextBoxAdvanced();
			this.lblInternalAddress = new Label();
			this.txtDescription = new TextBox();
			this.lblDescription = new Label();
			this.txtName = new TextBox();
			this.lblName = new Label();
			this.pnlHostingServer.SuspendLayout();
			this.grpCredentials.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlHostingServer
			// 
			resources.ApplyResources(this.pnlHostingServer, "pnlHostingServer");
			this.pnlHostingServer.BackColor = System.Drawing.SystemColors.Control;
			this.pnlHostingServer.Controls.Add(this.lblNumberOfRegisteredCameras);
			this.pnlHostingServer.Controls.Add(this.chbUseCredentials);
			this.pnlHostingServer.Controls.Add(this.grpCredentials);
			this.pnlHostingServer.Controls.Add(this.txtExternalAddress);
			this.pnlHostingServer.Controls.Add(this.lblExternalAddress);
			this.pnlHostingServer.Controls.Add(this.txtInternalAddress);
			this.pnlHostingServer.Controls.Add(this.lblInternalAddress);
			this.pnlHostingServer.Controls.Add(this.txtDescription);
			this.pnlHostingServer.Controls.Add(this.lblDescription);
			this.pnlHostingServer.Controls.Add(this.txtName);
			this.pnlHostingServer.Controls.Add(this.lblName);
			this.pnlHostingServer.Name = "pnlHostingServer";
			// 
			// lblNumberOfRegisteredCameras
			// 
			resources.ApplyResources(this.lblNumberOfRegisteredCameras, "lblNumberOfRegisteredCameras");
			this.lblNumberOfRegisteredCameras.Name = "lblNumberOfRegisteredCameras";
			// 
			// chbUseCredentials
			// 
			resources.ApplyResources(this.chbUseCredentials, "chbUseCredentials");
			this.chbUseCredentials.Name = "chbUseCredentials";
			this.chbUseCredentials.UseVisualStyleBackColor = true;
			this.chbUseCredentials.CheckedChanged += new EventHandler(this.chbUseCredentials_CheckedChanged);
			// 
			// grpCredentials
			// 
			resources.ApplyResources(this.grpCredentials, "grpCredentials");
			this.grpCredentials.Controls.Add(this.txtCredentialPassword);
			this.grpCredentials.Controls.Add(this.lblCredentialPassword);
			this.grpCredentials.Controls.Add(this.lblCredentialUserName);
			this.grpCredentials.Controls.Add(this.txtCredentialUserName);
			this.grpCredentials.Name = "grpCredentials";
			this.grpCredentials.TabStop = false;
			// 
			// txtCredentialPassword
			// 
			resources.ApplyResources(this.txtCredentialPassword, "txtCredentialPassword");
			this.txtCredentialPassword.BackColor = System.Drawing.SystemColors.Window;
			this.txtCredentialPassword.Name = "txtCredentialPassword";
			this.txtCredentialPassword.UseSystemPasswordChar = true;
			this.txtCredentialPassword.TextChanged += new EventHandler(this.txtCredentialPassword_TextChanged);
			// 
			// lblCredentialPassword
			// 
			resources.ApplyResources(this.lblCredentialPassword, "lblCredentialPassword");
			this.lblCredentialPassword.Name = "lblCredentialPassword";
			// 
			// lblCredentialUserName
			// 
			resources.ApplyResources(this.lblCredentialUserName, "lblCredentialUserName");
			this.lblCredentialUserName.Name = "lblCredentialUserName";
			// 
			// txtCredentialUserName
			// 
			resources.ApplyResources(this.txtCredentialUserName, "txtCredentialUserName");
			this.txtCredentialUserName.BackColor = System.Drawing.SystemColors.Window;
			this.txtCredentialUserName.Name = "txtCredentialUserName";
			this.txtCredentialUserName.TextChanged += new EventHandler(this.txtCredentialUserName_TextChanged);
			// 
			// txtExternalAddress
			// 
			resources.ApplyResources(this.txtExternalAddress, "txtExternalAddress");
			this.txtExternalAddress.BackColor = System.Drawing.SystemColors.Window;
			this.txtExternalAddress.Name = "txtExternalAddress";
			this.txtExternalAddress.TextChanged += new EventHandler(this.txtExternalAddress_TextChanged);
			// 
			// lblExternalAddress
			// 
			resources.ApplyResources(this.lblExternalAddress, "lblExternalAddress");
			this.lblExternalAddress.Name = "lblExternalAddress";
			// 
			// txtInternalAddress
			// 
			resources.ApplyResources(this.txtInternalAddress, "txtInternalAddress");
			this.txtInternalAddress.BackColor = System.Drawing.SystemColors.Window;
			this.txtInternalAddress.Name = "txtInternalAddress";
			this.txtInternalAddress.TextChanged += new EventHandler(this.txtInternalAddress_TextChanged);
			// 
			// lblInternalAddress
			// 
			resources.ApplyResources(this.lblInternalAddress, "lblInternalAddress");
			this.lblInternalAddress.Name = "lblInternalAddress";
			// 
			// txtDescription
			// 
			this.txtDescription.AcceptsReturn = true;
			resources.ApplyResources(this.txtDescription, "txtDescription");
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.TextChanged += new EventHandler(this.txtDescription_TextChanged);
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
			this.txtName.TextChanged += new EventHandler(this.txtName_TextChanged);
			// 
			// lblName
			// 
			resources.ApplyResources(this.lblName, "lblName");
			this.lblName.Name = "lblName";
			// 
			// UserControlAvhsTunnelServer
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.pnlHostingServer);
			this.Name = "UserControlAvhsTunnelServer";
			this.Load += new EventHandler(this.UserControlHostingServerInfo_Load);
			this.pnlHostingServer.ResumeLayout(false);
			this.pnlHostingServer.PerformLayout();
			this.grpCredentials.ResumeLayout(false);
			this.grpCredentials.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion Component Designer generated code
	}
}
