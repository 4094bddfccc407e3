/*
 * Shows a dialog that creates a new registered server or edits an existing one. The dialog holds a
 * name, a description, up to two URLs each flagged internal or external, and a trusted flag. The
 * Load handler copies the server's values into the controls while the initializing flag suppresses
 * change tracking; after that, each user edit sets a change flag and re-evaluates the OK button.
 * On OK the grid rows are validated into an address array, and Save writes them to a new or
 * existing server, spreads the trusted state to other registered servers that share a host name,
 * and saves the configuration. Setting DialogResult to None keeps the form open after any failed
 * check.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Services;
using VideoOS.Management.Common;
using ServerAddresses = VideoOS.Management.Common.ServerAddresses;
using UltraWinGrid = Infragistics.Win.UltraWinGrid;

namespace VideoOS.Administration.Controls
{
	/// <summary>
	/// Dialog for adding or editing a registered server.
	/// </summary>
	public class DialogAddNewRegisteredServer : HelpForm
	{
		/// <summary>
		/// Null until Save adds a server in add mode; the edit constructor sets it, and Load fills
		/// the controls from it when present.
		/// </summary>
		public RegisteredServer RegisteredServer { get; set; }
		/// <summary>
		/// True while code fills the controls, so the change handlers return early and those
		/// assignments are not counted as user edits.
		/// </summary>
		private bool _initializing;
		/// <summary>
		/// Set by user edits; in edit mode UpdateButtons enables OK only once at least one of these
		/// flags is true.
		/// </summary>
		private bool _typeChanged;
        private bool _nameChanged;
		private bool _descChanged;
        private bool _addrChanged;
        private bool _trustedChanged;
		/// <summary>
		/// Chosen by the constructor; it also makes ToggleTrusted skip the edited server itself,
		/// which it matches by IDServer.
		/// </summary>
		private bool _editMode;
        /// <summary>
        /// Filled by OnOK after validation and read by Save and ToggleTrusted, so it must be built
        /// before Save runs.
        /// </summary>
        private ServerAddress[] _addresses;

        private System.Collections.Generic.List<RegisteredServer> _servicesToSetTrustedState = new System.Collections.Generic.List<RegisteredServer>();

		private System.ComponentModel.IContainer components;
		private Infragistics.Win.Misc.UltraButton btnCancel;
		private Infragistics.Win.Misc.UltraButton btnOK;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor txtDescription;
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
		private Infragistics.Win.UltraWinGrid.UltraGrid gridAddress;
		private Infragistics.Win.UltraWinDataSource.UltraDataSource dsAddresses;
		private Infragistics.Win.Misc.UltraButton btnAdd;
		private Infragistics.Win.Misc.UltraButton btnRemove;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor checkTrusted;
		private Infragistics.Win.Misc.UltraLabel ultraLabel2;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
		private Infragistics.Win.Misc.UltraLabel ultraLabel3;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor txtName;
		private Infragistics.Win.Misc.UltraLabel ultraLabel4;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor txtType;

		/// <summary>
		/// Constructor
		/// </summary>
		public DialogAddNewRegisteredServer()
		{
			InitializeComponent();

			try
			{
				// Don't trig events during initialize
				_initializing = true;
				_editMode = false;
				Text = Properties.Forms.DialogAddNewRegisteredServerTitle;
			}
			finally
			{
				_initializing = false;
			}
		}

		/// <summary>
		/// Constructor (edit mode)
		/// </summary>
		/// <param name="server"> Registered server to do edit</param>
		public DialogAddNewRegisteredServer(RegisteredServer server)
			: this()
		{
			// Runs after the parameterless constructor, so the title set there is replaced with
			// the edit title.
			RegisteredServer = server;
			_editMode = true;
			Text = Properties.Forms.DialogEditRegisteredServerTitle;
        }

		/// <summary>
		/// Do initialization after everything has been loaded
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DialogAddNewRegisteredServer_Load(object sender, EventArgs e)
		{
			try
			{
				// Don't trig events during initialize
				_initializing = true;

				if (RegisteredServer != null)
				{
					txtType.Text = Localization.MapServiceTypeToString(RegisteredServer.Type);
					txtName.Text = RegisteredServer.Name;
					txtDescription.Text = RegisteredServer.Description;
	                bool isExternal;
					foreach (ServerAddress addr in RegisteredServer.Addresses)
					{
						// Each address becomes a grid row of URL plus a boolean that is true only
						// for the External type; every other type shows as internal.
						isExternal = addr.Type == ServerAddressType.External;
						this.dsAddresses.Rows.Add(new object[] { addr.URL, isExternal });
					}
					checkTrusted.Checked = RegisteredServer.Trusted;
				}
				else
				{
					// With no server, the type box shows the fixed registered-service type that
					// Save uses for new servers.
					this.txtType.Text = Localization.MapServiceTypeToString(ServiceTypes.ServiceType_RegisteredService);
				}

				// Set button states
				SetButtonState();
			}
			finally
			{
				_initializing = false;
			}
		}
        /// <summary>
        /// Set the state of the 'Add' and 'Remove' buttons
        /// </summary>
        private void SetButtonState()
        {
            // One row enables both buttons and opens the grid for editing, two or more rows
            // disable Add, and zero rows disable Remove. Add can therefore build at most two rows,
            // matching the one-internal-plus-one-external limit checked in OnOK.
            if (this.dsAddresses.Rows.Count < 2 && this.dsAddresses.Rows.Count > 0)
            {
                this.btnAdd.Enabled = true;
                this.btnRemove.Enabled = true;
                this.gridAddress.PerformAction(UltraWinGrid.UltraGridAction.EnterEditMode);
            }

            if (this.dsAddresses.Rows.Count >= 2)
            {
                this.btnAdd.Enabled = false;
                this.btnRemove.Enabled = true;
            }

            if (this.dsAddresses.Rows.Count <= 0)
            {
                this.btnAdd.Enabled = true;
                this.btnRemove.Enabled = false;
            }
        }
        /// <summary>
        /// OK button event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void OnOK(object sender, EventArgs e)
		{
			try
			{
				this.btnOK.Focus();
				this.Cursor = Cursors.WaitCursor;
				ServerAddresses addresses = new ServerAddresses();
				// Get the addresses from the grid
				if (this.dsAddresses.Rows.Count == 0)
				{
					Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, Properties.Forms.DialogAddNewRegisteredServerInvalidURLs, this);
					// The OK button's DialogResult is applied to the form before this Click
					// handler runs, so resetting it to None keeps the dialog open.
					this.DialogResult = DialogResult.None;
					return;
				}

				ServerAddressType type;
				int internalCount = 0;
				int externalCount = 0;
				foreach (Infragistics.Win.UltraWinDataSource.UltraDataRow row in this.dsAddresses.Rows)
				{
					// A row added by btnAdd has no URL until one is typed, so its cell is DBNull;
					// the row is made active so the user sees which one is empty.
					if (row.GetCellValue(0) is DBNull)
					{
						Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, Properties.Forms.DialogAddNewRegisteredServerInvalidURLs, this);
						this.DialogResult = DialogResult.None;
						this.gridAddress.ActiveRow = this.gridAddress.Rows[row.Index];

						return;
					}



					string address = (string)row.GetCellValue(0);
					// ValidateUri shows its own message here, so no extra warning is raised; only
					// the failing row is selected.
					if (!DialogUtils.ValidateUri(address, true, this, true))
					{
						this.DialogResult = DialogResult.None;
						this.gridAddress.ActiveRow = this.gridAddress.Rows[row.Index];


						return;
					}
                    type = ServerAddressType.Internal;
					// The external column is typed bool with a default of false, so rows added
					// without a value count as internal.
					if ((bool) row.GetCellValue(1) == true)
					{
						type = ServerAddressType.External;
						externalCount++;
					}
					else
						internalCount++;
					addresses.Add(new ServerAddress(address, type));
				}

				// Verify that at most one internal and one external address is present
				if (internalCount > 1 || externalCount > 1)
				{
                    // Example: one internal and one external row pass; two rows both marked
                    // external give externalCount 2 and lead to this error.
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Properties.Forms.DialogAddNewRegisteredServerOnlyOneInternalExternalURL, this);
					this.DialogResult = DialogResult.None;
					return;
				}
				
				// Dialog succeeded
				this._addresses = addresses.ToArray();

                // Create server
                if (Save())
				{
					this.DialogResult = DialogResult.OK;
					return;
				}
			}
			catch (Exception ex)
			{
				// The catch keeps the dialog open and shows the exception; the finally block
				// restores the cursor on every path, including the early returns.
				this.Cursor = Cursors.Default;
				this.DialogResult = DialogResult.None;
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex, this);
				return;
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
			// Reached only when Save returned false: the dialog then closes as cancelled rather
			// than staying open.
			this.DialogResult = DialogResult.Cancel;
		}

		private bool Save()
		{
			if (RegisteredServer == null)
			{
				// A new server gets a fresh Guid and the registered-service type; the name and
				// description are trimmed in both branches.
				this.RegisteredServer = StaticApp.App.ServerConfigurationManager.ConfigurationManager.RegisteredServers.Add(Guid.NewGuid(), ServiceTypes.ServiceType_RegisteredService,
						this.txtName.Text.Trim(), this.txtDescription.Text.Trim(), this._addresses, checkTrusted.Checked, string.Empty, true, "<endpoints></endpoints>");
			}
			else
			{
				RegisteredServer.Name = this.txtName.Text.Trim();
				RegisteredServer.Description = this.txtDescription.Text.Trim();
				RegisteredServer.Addresses = this._addresses;
				RegisteredServer.Trusted = checkTrusted.Checked;
			}

			// Runs after the add or update so that IDServer is known; the trusted change spreads
			// to other servers before the single SaveChanges call writes everything.
			ToggleTrusted(this._addresses, checkTrusted.Checked, RegisteredServer.IDServer);

			return StaticApp.App.ServerConfigurationManager.SaveChanges(true);

		}

		/// <summary>
		/// Toggle Trusted status for the other registered servers
		/// </summary>
		/// <param name="addresses">Addresses for the current service</param>
		/// <param name="trusted">Trusted state for the current service</param>
		/// <param name="me">IDServer for the current service</param>
		private void ToggleTrusted(ServerAddress[] addresses, bool trusted, Guid me)
		{
			foreach (ServerAddress addr in addresses)
			{
				Uri addrURI = new Uri(addr.URL);
                string currentDNSName = addrURI.DnsSafeHost;
				foreach (RegisteredServer rs in StaticApp.App.ServerConfigurationManager.ConfigurationManager.RegisteredServers.Values)
				{
					// In add mode no server is excluded; in edit mode the server being edited is
					// skipped by its IDServer.
					if (!_editMode || rs.IDServer != me)
					{
						//toggle status of this rs
						if (rs.Trusted != trusted)
						{
							//check all addresses in the rs
							foreach (ServerAddress rsaddr in rs.Addresses)
							{
								Uri rsaddrURI = new Uri(rsaddr.URL);
                               string rsCurrentDNSName = rsaddrURI.DnsSafeHost;
								if (currentDNSName == rsCurrentDNSName)
								{
									//ToggleTrusted
									rs.Trusted = trusted;

									//check the other servers for links to this rs
									ToggleTrusted(rs.Addresses, trusted, me);
								}
							}
						}
					}
				}
			}

		}

		private void btnAdd_Click(object sender, EventArgs e)
		{
			// The new row has an empty address and external set to false; the grid actions that
			// follow activate its address cell and open it for typing.
			this.dsAddresses.Rows.Add();
			this.gridAddress.PerformAction(UltraWinGrid.UltraGridAction.ExitEditMode);
			this.gridAddress.PerformAction(UltraWinGrid.UltraGridAction.AboveCell);

			if (this.gridAddress.ActiveRow != null && this.gridAddress.ActiveRow.Cells.Count > 0)
			{
				this.gridAddress.ActiveRow.Cells[0].Activated = true;
			}

			this.gridAddress.PerformAction(UltraWinGrid.UltraGridAction.EnterEditMode);
			SetButtonState();
		}

		private void btnRemove_Click(object sender, EventArgs e)
		{
			if (this.gridAddress.ActiveRow != null)
			{
				// Removes the data source row at the active grid row's index; the address change
				// flag is set here directly.
				this.dsAddresses.Rows.RemoveAt(this.gridAddress.ActiveRow.Index);
				this.gridAddress.PerformAction(UltraWinGrid.UltraGridAction.ExitEditMode);
				this._addrChanged = true;
				this.UpdateButtons();
			}
			SetButtonState();
		}

        /// <summary>
        /// Enables the OK button when a modification has been done to the dialog
        /// </summary>
		private void UpdateButtons()
		{
            // OK is only ever enabled here, never disabled; in add mode any edit enables it.
            if (_editMode)
            {
                if ((this._typeChanged || this._nameChanged || this._descChanged || this._addrChanged || this._trustedChanged))
                {
                    // Enable OK button
                    this.btnOK.Enabled = true;
                }
            }
            else
            {
                // Enable OK button
                this.btnOK.Enabled = true;
            }
        }

		private void comboType_SelectionChanged(object sender, EventArgs e)
		{
			// Each change handler follows the same steps: ignore programmatic changes, record the
			// edit, then refresh the OK button.
			if (this._initializing)
				return;
			// Set change flag and update buttons
			this._typeChanged = true;
			this.UpdateButtons();
		}

		private void txtDescription_ValueChanged(object sender, EventArgs e)
		{
			if (this._initializing)
				return;
			// Set change flag and update buttons
			this._descChanged = true;
			this.UpdateButtons();
		}

		private void gridAddress_CellChange(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
		{
			if (this._initializing)
				return;
			// Set change flag and update buttons
			this._addrChanged = true;
			this.UpdateButtons();
		}

        private void checkTrusted_CheckedChanged(object sender, EventArgs e)
        {
            if (this._initializing)
                return;
            // Set change flag and update buttons
            this._trustedChanged = true;
			this.UpdateButtons();
			// SetButtonState also runs here, and it can reopen the grid editor when exactly one
			// row is present.
			SetButtonState();
		}

        private void gridAddress_AfterRowsDeleted(object sender, EventArgs e)
        {
            if (this._initializing)
                return;
            // Set change flag and update buttons
            this._addrChanged = true;
			this.UpdateButtons();
			// Deleting rows changes the row count, so the Add and Remove states are recomputed.
			SetButtonState();
		}

        private void txtName_ValueChanged(object sender, EventArgs e)
        {
            if (this._initializing)
                return;
            // Set change flag and update buttons
            this._nameChanged = true;
            this.UpdateButtons();
        }

        #region Infragistics code
        private void gridAddress_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            // Column 0 holds the URL and column 1 the external flag; the captions come from
            // localized strings and replace the designer headers.
            e.Layout.Bands[0].Columns[0].Header.Caption = Properties.Forms.DialogRegisteredServersAddressHeaderCaption;
            e.Layout.Bands[0].Columns[1].Header.Caption = Properties.Forms.DialogRegisteredServersExternalHeaderCaption;
        }
        #endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components holds the address data source, which InitializeComponent creates with
			// this container.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Designer layout: OK and Cancel carry OK and Cancel dialog results and are the form's
		/// accept and cancel buttons. The ExternalKey data column is bool with a default of false,
		/// and txtType is read-only. The change, grid and Load handlers are wired here.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogAddNewRegisteredServer));
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("AddressKey");
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ExternalKey");
			Infragistics.Win.UltraWinGrid.ColScrollRegion colScrollRegion1 = new Infragistics.Win.UltraWinGrid.ColScrollRegion(362);
			Infragistics.Win.UltraWinGrid.ColScrollRegion colScrollRegion2 = new Infragistics.Win.UltraWinGrid.ColScrollRegion(-66);
			Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn1 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("AddressKey");
			Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn2 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("ExternalKey");
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			this.btnCancel = new Infragistics.Win.Misc.UltraButton();
			this.btnOK = new Infragistics.Win.Misc.UltraButton();
			this.txtDescription = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
			this.gridAddress = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.dsAddresses = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
			this.btnAdd = new Infragistics.Win.Misc.UltraButton();
			this.btnRemove = new Infragistics.Win.Misc.UltraButton();
			this.checkTrusted = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
			this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
			this.txtName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
			this.txtType = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			((System.ComponentModel.ISupportInitialize)(this.txtDescription)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridAddress)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dsAddresses)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkTrusted)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
			this.ultraGroupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtType)).BeginInit();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Name = "btnOK";
			this.btnOK.Click += new System.EventHandler(this.OnOK);
			// 
			// txtDescription
			// 
			this.txtDescription.AcceptsReturn = true;
			resources.ApplyResources(this.txtDescription, "txtDescription");
			appearance4.TextTrimming = Infragistics.Win.TextTrimming.Character;
			resources.ApplyResources(appearance4, "appearance4");
			resources.ApplyResources(appearance4.FontData, "appearance4.FontData");
			appearance4.ForceApplyResources = "|FontData";
			this.txtDescription.Appearance = appearance4;
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.ValueChanged += new System.EventHandler(this.txtDescription_ValueChanged);
			// 
			// ultraLabel1
			// 
			resources.ApplyResources(appearance2, "appearance2");
			resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
			appearance2.ForceApplyResources = "|FontData";
			this.ultraLabel1.Appearance = appearance2;
			resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
			this.ultraLabel1.Name = "ultraLabel1";
			// 
			// gridAddress
			// 
			resources.ApplyResources(this.gridAddress, "gridAddress");
			this.gridAddress.DataSource = this.dsAddresses;
			appearance9.BackColor = System.Drawing.SystemColors.Window;
			appearance9.BorderColor = System.Drawing.SystemColors.InactiveCaption;
			resources.ApplyResources(appearance9, "appearance9");
			resources.ApplyResources(appearance9.FontData, "appearance9.FontData");
			appearance9.ForceApplyResources = "|FontData";
			this.gridAddress.DisplayLayout.Appearance = appearance9;
			ultraGridColumn3.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
			resources.ApplyResources(ultraGridColumn3.Header, "ultraGridColumn3.Header");
			ultraGridColumn3.Header.VisiblePosition = 0;
			ultraGridColumn3.Width = 212;
			ultraGridColumn3.ForceApplyResources = "Header";
			ultraGridColumn4.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
			resources.ApplyResources(ultraGridColumn4.Header, "ultraGridColumn4.Header");
			ultraGridColumn4.Header.VisiblePosition = 1;
			ultraGridColumn4.Width = 72;
			ultraGridColumn4.ForceApplyResources = "Header";
			ultraGridBand1.Columns.AddRange(new object[] {
			ultraGridColumn3,
			ultraGridColumn4});
			this.gridAddress.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
			this.gridAddress.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.gridAddress.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
			this.gridAddress.DisplayLayout.ColScrollRegions.Add(colScrollRegion1);
			this.gridAddress.DisplayLayout.ColScrollRegions.Add(colScrollRegion2);
			appearance10.BackColor = System.Drawing.SystemColors.ActiveBorder;
			appearance10.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance10.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance10.BorderColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(appearance10, "appearance10");
			resources.ApplyResources(appearance10.FontData, "appearance10.FontData");
			appearance10.ForceApplyResources = "|FontData";
			this.gridAddress.DisplayLayout.GroupByBox.Appearance = appearance10;
			appearance11.ForeColor = System.Drawing.SystemColors.GrayText;
			resources.ApplyResources(appearance11, "appearance11");
			resources.ApplyResources(appearance11.FontData, "appearance11.FontData");
			appearance11.ForceApplyResources = "|FontData";
			this.gridAddress.DisplayLayout.GroupByBox.BandLabelAppearance = appearance11;
			this.gridAddress.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.gridAddress.DisplayLayout.GroupByBox.Hidden = true;
			appearance12.BackColor = System.Drawing.SystemColors.ControlLightLight;
			appearance12.BackColor2 = System.Drawing.SystemColors.Control;
			appearance12.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance12.ForeColor = System.Drawing.SystemColors.GrayText;
			resources.ApplyResources(appearance12, "appearance12");
			resources.ApplyResources(appearance12.FontData, "appearance12.FontData");
			appearance12.ForceApplyResources = "|FontData";
			this.gridAddress.DisplayLayout.GroupByBox.PromptAppearance = appearance12;
			this.gridAddress.DisplayLayout.MaxColScrollRegions = 1;
			this.gridAddress.DisplayLayout.MaxRowScrollRegions = 1;
			appearance13.BackColor = System.Drawing.SystemColors.Window;
			appearance13.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(appearance13, "appearance13");
			resources.ApplyResources(appearance13.FontData, "appearance13.FontData");
			appearance13.ForceApplyResources = "|FontData";
			this.gridAddress.DisplayLayout.Override.ActiveCellAppearance = appearance13;
			appearance14.BackColor = System.Drawing.SystemColors.Highlight;
			appearance14.ForeColor = System.Drawing.SystemColors.HighlightText;
			resources.ApplyResources(appearance14, "appearance14");
			resources.ApplyResources(appearance14.FontData, "appearance14.FontData");
			appearance14.ForceApplyResources = "|FontData";
			this.gridAddress.DisplayLayout.Override.ActiveRowAppearance = appearance14;
			this.gridAddress.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
			this.gridAddress.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.None;
			this.gridAddress.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
			this.gridAddress.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
			this.gridAddress.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
			appearance15.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(appearance15, "appearance15");
			resources.ApplyResources(appearance15.FontData, "appearance15.FontData");
			appearance15.ForceApplyResources = "|FontData";
			this.gridAddress.DisplayLayout.Override.CardAreaAppearance = appearance15;
			appearance16.BorderColor = System.Drawing.Color.Silver;
			appearance16.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			resources.ApplyResources(appearance16, "appearance16");
			resources.ApplyResources(appearance16.FontData, "appearance16.FontData");
			appearance16.ForceApplyResources = "|FontData";
			this.gridAddress.DisplayLayout.Override.CellAppearance = appearance16;
			this.gridAddress.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
			this.gridAddress.DisplayLayout.Override.CellPadding = 0;
			appearance17.BackColor = System.Drawing.SystemColors.Control;
			appearance17.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance17.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance17.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance17.BorderColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(appearance17, "appearance17");
			resources.ApplyResources(appearance17.FontData, "appearance17.FontData");
			appearance17.ForceApplyResources = "|FontData";
			this.gridAddress.DisplayLayout.Override.GroupByRowAppearance = appearance17;
			resources.ApplyResources(appearance18, "appearance18");
			resources.ApplyResources(appearance18.FontData, "appearance18.FontData");
			appearance18.ForceApplyResources = "|FontData";
			this.gridAddress.DisplayLayout.Override.HeaderAppearance = appearance18;
			appearance19.BackColor = System.Drawing.SystemColors.Window;
			appearance19.BorderColor = System.Drawing.Color.Silver;
			resources.ApplyResources(appearance19, "appearance19");
			resources.ApplyResources(appearance19.FontData, "appearance19.FontData");
			appearance19.ForceApplyResources = "|FontData";
			this.gridAddress.DisplayLayout.Override.RowAppearance = appearance19;
			this.gridAddress.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
			this.gridAddress.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Fixed;
			appearance20.BackColor = System.Drawing.SystemColors.ControlLight;
			resources.ApplyResources(appearance20, "appearance20");
			resources.ApplyResources(appearance20.FontData, "appearance20.FontData");
			appearance20.ForceApplyResources = "|FontData";
			this.gridAddress.DisplayLayout.Override.TemplateAddRowAppearance = appearance20;
			this.gridAddress.DisplayLayout.Scrollbars = Infragistics.Win.UltraWinGrid.Scrollbars.Vertical;
			this.gridAddress.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.Scroll;
			this.gridAddress.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.gridAddress.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
			this.gridAddress.Name = "gridAddress";
			this.gridAddress.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.gridAddress_InitializeLayout);
			this.gridAddress.AfterRowsDeleted += new System.EventHandler(this.gridAddress_AfterRowsDeleted);
			this.gridAddress.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.gridAddress_CellChange);
			// 
			// dsAddresses
			// 
			ultraDataColumn2.DataType = typeof(bool);
			ultraDataColumn2.DefaultValue = false;
			this.dsAddresses.Band.Columns.AddRange(new object[] {
			ultraDataColumn1,
			ultraDataColumn2});
			// 
			// btnAdd
			// 
			resources.ApplyResources(this.btnAdd, "btnAdd");
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnRemove
			// 
			resources.ApplyResources(this.btnRemove, "btnRemove");
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// checkTrusted
			// 
			resources.ApplyResources(this.checkTrusted, "checkTrusted");
			this.checkTrusted.Name = "checkTrusted";
			this.checkTrusted.CheckedChanged += new System.EventHandler(this.checkTrusted_CheckedChanged);
			// 
			// ultraLabel2
			// 
			resources.ApplyResources(appearance1, "appearance1");
			resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
			appearance1.ForceApplyResources = "|FontData";
			this.ultraLabel2.Appearance = appearance1;
			resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
			this.ultraLabel2.Name = "ultraLabel2";
			// 
			// ultraGroupBox1
			// 
			resources.ApplyResources(this.ultraGroupBox1, "ultraGroupBox1");
			this.ultraGroupBox1.Controls.Add(this.gridAddress);
			this.ultraGroupBox1.Controls.Add(this.btnAdd);
			this.ultraGroupBox1.Controls.Add(this.btnRemove);
			this.ultraGroupBox1.Name = "ultraGroupBox1";
			// 
			// ultraLabel3
			// 
			resources.ApplyResources(this.ultraLabel3, "ultraLabel3");
			this.ultraLabel3.Name = "ultraLabel3";
			// 
			// txtName
			// 
			this.txtName.AcceptsReturn = true;
			resources.ApplyResources(this.txtName, "txtName");
			appearance5.TextTrimming = Infragistics.Win.TextTrimming.Character;
			resources.ApplyResources(appearance5, "appearance5");
			resources.ApplyResources(appearance5.FontData, "appearance5.FontData");
			appearance5.ForceApplyResources = "|FontData";
			this.txtName.Appearance = appearance5;
			this.txtName.Name = "txtName";
			this.txtName.ValueChanged += new System.EventHandler(this.txtName_ValueChanged);
			// 
			// ultraLabel4
			// 
			resources.ApplyResources(appearance7, "appearance7");
			resources.ApplyResources(appearance7.FontData, "appearance7.FontData");
			appearance7.ForceApplyResources = "|FontData";
			this.ultraLabel4.Appearance = appearance7;
			resources.ApplyResources(this.ultraLabel4, "ultraLabel4");
			this.ultraLabel4.Name = "ultraLabel4";
			// 
			// txtType
			// 
			this.txtType.AcceptsReturn = true;
			resources.ApplyResources(this.txtType, "txtType");
			appearance3.TextTrimming = Infragistics.Win.TextTrimming.Character;
			resources.ApplyResources(appearance3, "appearance3");
			resources.ApplyResources(appearance3.FontData, "appearance3.FontData");
			appearance3.ForceApplyResources = "|FontData";
			this.txtType.Appearance = appearance3;
			this.txtType.Name = "txtType";
			this.txtType.ReadOnly = true;
			this.txtType.TabStop = false;
			// 
			// DialogAddNewRegisteredServer
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.txtType);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.ultraLabel4);
			this.Controls.Add(this.ultraLabel3);
			this.Controls.Add(this.ultraGroupBox1);
			this.Controls.Add(this.ultraLabel2);
			this.Controls.Add(this.checkTrusted);
			this.Controls.Add(this.txtDescription);
			this.Controls.Add(this.ultraLabel1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DialogAddNewRegisteredServer";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.DialogAddNewRegisteredServer_Load);
			((System.ComponentModel.ISupportInitialize)(this.txtDescription)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridAddress)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dsAddresses)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkTrusted)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
			this.ultraGroupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtType)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
