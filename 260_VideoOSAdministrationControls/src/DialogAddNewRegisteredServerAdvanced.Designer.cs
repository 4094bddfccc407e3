using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Management.Common;
using ServerAddresses = VideoOS.Management.Common.ServerAddresses;
using VideoOS.Administration.Controls.Properties;

namespace VideoOS.Administration.Controls
{
    public class DialogAddNewRegisteredServerAdvanced : HelpForm
    {
        public EndpointDefinitionCollection EndpointDefinitions { get; private set; }

        public RegisteredServer RegisteredServer { get; set; }

        private const string INTERNAL_GROUP = "INTERNAL_GROUP";
        private const string EXTERNAL_GROUP = "EXTERNAL_GROUP";
        private bool _initializing;
        private bool _nameChanged;
        private bool _descChanged;
        private bool _trustedChanged;
        private bool _addressesChanged;
        private bool _editMode;
        private int _firstExternalIndex;
        Color cellSeparatorBackgroundColor;
        Color cellSeparatorForegroundColor;
        private string _servicePath;

        public DialogAddNewRegisteredServerAdvanced()
        {
            InitializeComponent();
            try
            {
                _initializing = true;
                _editMode = false;
                Text = Forms.DialogAddNewRegisteredServerTitle;
            }
            finally
            {
                _initializing = false;
            }
        }

        /// <exception cref="ArgumentNullException">server is null</exception>
        public DialogAddNewRegisteredServerAdvanced(RegisteredServer server)
            : this()
        {
            if (server == null) throw new ArgumentNullException("server");

            RegisteredServer = server;
            _editMode = true;

            Text = Forms.DialogEditRegisteredServerTitle;
        }

        private bool InternalGroupFocus => GroupFocus && (GridAddress.CurrentRow.Index < _firstExternalIndex);

        private bool HasInternalGroupAddresses => _firstExternalIndex != 1;

        private bool ExternalGroupFocus => GroupFocus && !(GridAddress.CurrentRow.Index < _firstExternalIndex);

        private bool HasExternalGroupAddresses => GridAddress.Rows.Count - _firstExternalIndex > 1;

        private bool GroupFocus => GridAddress.CurrentRow?.Index >= 0;

        private void DialogAddNewRegisteredServer_Load(object sender, EventArgs e)
        {
            try
            {
                _initializing = true;
                _addressesChanged = false;

                EndpointDefinitions = EndpointDefinitionCollection.GetFromXml(RegisteredServer?.EndpointDefinitions);
                cellSeparatorBackgroundColor = OemResources.Instance.Manager.GridSeparatorBackgroundColor;
                cellSeparatorForegroundColor = OemResources.Instance.Manager.GridSeparatorForegroundColor;

                if (RegisteredServer != null)
                {
                    txtType.Text = Localization.MapServiceTypeToString(RegisteredServer.Type);
                    txtName.Text = RegisteredServer.Name;
                    txtDescription.Text = RegisteredServer.Description;

                    SetServicePath(RegisteredServer.Addresses);
                    PopulateDataGridView(RegisteredServer.Addresses);

                    checkTrusted.Checked = RegisteredServer.Trusted;
                }
                else
                {
                    txtType.Text = Localization.MapServiceTypeToString(Common.Services.ServiceTypes.ServiceType_RegisteredService);
                }

                SetButtonState();
            }
            finally
            {
                _initializing = false;
            }
        }

        private void PopulateDataGridView(ServerAddress[] serverAddresses)
        {
            GridAddress.Rows.Clear();

            // Add header for internal addresses
            var row = new DataGridViewRow();
            row.CreateCells(GridAddress);
            row.Cells[SchemeColumn.Index].Value = Forms.DialogRegisteredServersInternal;
            row.Cells[SchemeColumn.Index].Tag = INTERNAL_GROUP;
            row.Cells[SchemeColumn.Index].Style.BackColor = cellSeparatorBackgroundColor;
            row.Cells[SchemeColumn.Index].Style.ForeColor = cellSeparatorForegroundColor;
            row.Cells[SchemeColumn.Index].ReadOnly = true;
            row.Cells[HostColumn.Index].Style.BackColor = cellSeparatorBackgroundColor;
            row.Cells[HostColumn.Index].Style.ForeColor = cellSeparatorForegroundColor;
            row.Cells[HostColumn.Index].ReadOnly = true;
            row.Cells[PortColumn.Index].Style.BackColor = cellSeparatorBackgroundColor;
            row.Cells[PortColumn.Index].Style.ForeColor = cellSeparatorForegroundColor;
            row.Cells[PortColumn.Index].ReadOnly = true;
            GridAddress.Rows.Add(row);

            // Add internal addresses
            foreach (var serverAddress in serverAddresses)
            {
                if (serverAddress.Type == ServerAddressType.Internal)
                {
                    var url = new Uri(serverAddress.URL);
                    row = new DataGridViewRow();
                    row.CreateCells(GridAddress);
                    row.Cells[SchemeColumn.Index].Value = url.Scheme;
                    row.Cells[SchemeColumn.Index].Tag = serverAddress;
                    row.Cells[SchemeColumn.Index].ReadOnly = true;
                    row.Cells[HostColumn.Index].Value = url.Host;
                    row.Cells[HostColumn.Index].ReadOnly = true;
                    row.Cells[PortColumn.Index].Value = url.Port.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    row.Cells[PortColumn.Index].ReadOnly = true;
                    GridAddress.Rows.Add(row);
                }
            }

            // Add header for external addresses
            row = new DataGridViewRow();
            row.CreateCells(GridAddress);
            row.Cells[SchemeColumn.Index].Value = Forms.DialogRegisteredServersExternal;
            row.Cells[SchemeColumn.Index].Tag = EXTERNAL_GROUP;
            row.Cells[SchemeColumn.Index].Style.BackColor = cellSeparatorBackgroundColor;
            row.Cells[SchemeColumn.Index].Style.ForeColor = cellSeparatorForegroundColor;
            row.Cells[SchemeColumn.Index].ReadOnly = true;
            row.Cells[HostColumn.Index].Style.BackColor = cellSeparatorBackgroundColor;
            row.Cells[HostColumn.Index].Style.ForeColor = cellSeparatorForegroundColor;
            row.Cells[HostColumn.Index].ReadOnly = true;
            row.Cells[PortColumn.Index].Style.BackColor = cellSeparatorBackgroundColor;
            row.Cells[PortColumn.Index].Style.ForeColor = cellSeparatorForegroundColor;
            row.Cells[PortColumn.Index].ReadOnly = true;
            var rowIndex = GridAddress.Rows.Add(row);
            _firstExternalIndex = rowIndex;

            // Add external addresses
            foreach (var serverAddress in serverAddresses)
            {
                if (serverAddress.Type == ServerAddressType.External)
                {
                    var url = new Uri(serverAddress.URL);
                    row = new DataGridViewRow();
                    row.CreateCells(GridAddress);
                    row.Cells[SchemeColumn.Index].Value = url.Scheme;
                    row.Cells[SchemeColumn.Index].Tag = serverAddress;
                    row.Cells[SchemeColumn.Index].ReadOnly = true;
                    row.Cells[HostColumn.Index].Value = url.Host;
                    row.Cells[HostColumn.Index].ReadOnly = true;
                    row.Cells[PortColumn.Index].Value = url.Port.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    row.Cells[PortColumn.Index].ReadOnly = true;
                    GridAddress.Rows.Add(row);
                }
            }

            GridAddress.Update();
            SetButtonState();
        }

        private void SetButtonState()
        {
            btnSet.Enabled = GroupFocus;
            btnRemove.Enabled = (InternalGroupFocus && HasInternalGroupAddresses) || (ExternalGroupFocus && HasExternalGroupAddresses);
        }

        private void OnOK(object sender, EventArgs e)
        {
            try
            {
                btnOK.Focus();

                Cursor = Cursors.WaitCursor;

                var addresses = new ServerAddresses();

                if (!HasInternalGroupAddresses && !HasExternalGroupAddresses)
                {
                    Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, Forms.DialogAddNewRegisteredServerInvalidURLs, this);
                    DialogResult = DialogResult.None;
                    return;
                }

                foreach (DataGridViewRow row in GridAddress.Rows)
                {
                    if (row.Cells[SchemeColumn.Index].Tag is ServerAddress address)
                    {
                        if(address.Type == ServerAddressType.Internal || address.Type == ServerAddressType.External)
                        {
                            addresses.Add(SetServicePathOnAddress(address));
                        }
                    }
                }

                _addresses = addresses.ToArray();

                if (Save())
                {
                    DialogResult = DialogResult.OK;
                    return;
                }
            }
            catch (Exception ex)
            {
                Cursor = Cursors.Default;
                DialogResult = DialogResult.None;
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex, this);
                return;
            }
            finally
            {
                Cursor = Cursors.Default;
            }
            
            DialogResult = DialogResult.Cancel;
        }

        private bool Save()
        {
            if (RegisteredServer == null)
            {
                RegisteredServer = Client.StaticApp.App.ServerConfigurationManager.ConfigurationManager.RegisteredServers.Add(Guid.NewGuid(), Common.Services.ServiceTypes.ServiceType_RegisteredService, txtName.Text.Trim(), txtDescription.Text.Trim(), _addresses, checkTrusted.Checked, string.Empty, true, "<endpoints></endpoints>");
            }
            else
            {
                RegisteredServer.Name = txtName.Text.Trim();
                RegisteredServer.Description = txtDescription.Text.Trim();
                RegisteredServer.Addresses = _addresses;
                RegisteredServer.Trusted = checkTrusted.Checked;
            }

            ToggleTrusted(_addresses, checkTrusted.Checked, RegisteredServer.IDServer);

            return Client.StaticApp.App.ServerConfigurationManager.SaveChanges((true));
        }

        private void ToggleTrusted(ServerAddress[] addresses, bool trusted, Guid me)
        {
            foreach (var address in addresses)
            {
                var dnsSafeHost = new Uri(address.URL).DnsSafeHost;
                foreach (RegisteredServer registeredServer in Client.StaticApp.App.ServerConfigurationManager.ConfigurationManager.RegisteredServers.Values)
                {
                    if (_editMode && registeredServer.IDServer == me) continue;
                    if (registeredServer.Trusted == trusted) continue;
                    foreach (var registeredServerAddress in registeredServer.Addresses)
                    {
                        var registeredDnsSafeHost = new Uri(registeredServerAddress.URL).DnsSafeHost;
                        if (dnsSafeHost == registeredDnsSafeHost)
                        {
                            registeredServer.Trusted = trusted;

                            ToggleTrusted(registeredServer.Addresses, trusted, me);
                        }
                    }
                }
            }
        }

        private ServerAddress[] GetAddresses(ServerAddressType serverAddressType)
        {
            var addresses = new ServerAddresses();
            foreach (DataGridViewRow row in GridAddress.Rows)
            {
                if (row.Cells[SchemeColumn.Index].Tag is ServerAddress serverAddress)
                {
                    if (serverAddress.Type == serverAddressType)
                        addresses.Add(serverAddress);
                }
            }

            return addresses.ToArray();
        }

        private void btnSet_Click(object sender, EventArgs e)
        {
            ServerAddress[] originalAddresses;
            ServerAddressType serverAddressType;
            if (InternalGroupFocus)
            {
                originalAddresses = GetAddresses(ServerAddressType.Internal);
                serverAddressType = ServerAddressType.Internal;
            }
            else if (ExternalGroupFocus)
            {
                originalAddresses = GetAddresses(ServerAddressType.External);
                serverAddressType = ServerAddressType.External;
            }
            else return;

            var foundAddresses = originalAddresses.Length != 0;
            if (!foundAddresses)
            {
                if (InternalGroupFocus)
                {
                    originalAddresses = GetAddresses(ServerAddressType.External);
                }
                else if (ExternalGroupFocus)
                {
                    originalAddresses = GetAddresses(ServerAddressType.Internal);
                }
            }

            using (var newAddressDlg = new DialogInputUrl(originalAddresses, EndpointDefinitions, serverAddressType, foundAddresses))
            {
                if (newAddressDlg.ShowDialog(this) == DialogResult.OK)
                {
                    var addresses = newAddressDlg.Addresses;
                    foreach (DataGridViewRow row in GridAddress.Rows)
                    {
                        if (row.Cells[SchemeColumn.Index].Tag is ServerAddress serverAddress)
                        {
                            if(serverAddress.Type != serverAddressType)
                                addresses.Add(new ServerAddress(serverAddress.URL, serverAddress.Type));
                        }
                    }

                    PopulateDataGridView(addresses.ToArray());
                }
            }

            _addressesChanged = true;

            UpdateButtons();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            ServerAddress[] addresses = null;

            if (InternalGroupFocus)
            {
                addresses = GetAddresses(ServerAddressType.External);
            }
            else if (ExternalGroupFocus)
            {
                addresses = GetAddresses(ServerAddressType.Internal);
            }
            else return;

            PopulateDataGridView(addresses);

            _addressesChanged = true;

            UpdateButtons();
        }

        private void UpdateButtons()
        {
            // Make sure the OK button is only enabled if something changed
            if (_editMode)
            {
                if (_nameChanged || _descChanged || _trustedChanged || _addressesChanged)
                {
                    btnOK.Enabled = true;
                }
            }
            else
            {
                btnOK.Enabled = true;
            }
        }

        private void txtDescription_ValueChanged(object sender, EventArgs e)
        {
            if (_initializing) return;
            _descChanged = true;
            UpdateButtons();
        }

        private void checkTrusted_CheckedChanged(object sender, EventArgs e)
        {
            if (_initializing) return;
            _trustedChanged = true;
            UpdateButtons();
        }

        private void txtName_ValueChanged(object sender, EventArgs e)
        {
            if (_initializing) return;
            _nameChanged = true;
            UpdateButtons();
        }

        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogAddNewRegisteredServerAdvanced));
            this.btnCancel = new UltraButton();
            this.btnOK = new UltraButton();
            this.txtDescription = new UltraTextEditor();
            this.ultraLabel1 = new UltraLabel();
            this.btnSet = new UltraButton();
            this.btnRemove = new UltraButton();
            this.checkTrusted = new UltraCheckEditor();
            this.ultraLabel2 = new UltraLabel();
            this.ultraGroupBox1 = new UltraGroupBox();
            this.GridAddress = new DataGridView();
            this.SchemeColumn = new DataGridViewTextBoxColumn();
            this.HostColumn = new DataGridViewTextBoxColumn();
            this.PortColumn = new DataGridViewTextBoxColumn();
            this.ultraLabel3 = new UltraLabel();
            this.txtName = new UltraTextEditor();
            this.ultraLabel4 = new UltraLabel();
            this.txtType = new UltraTextEditor();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkTrusted)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GridAddress)).BeginInit();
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
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            appearance4.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            resources.ApplyResources(appearance4, "appearance4");
            resources.ApplyResources(appearance4.FontData, "appearance4.FontData");
            appearance4.ForceApplyResources = "|FontData";
            this.txtDescription.Appearance = appearance4;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.ValueChanged += new System.EventHandler(this.txtDescription_ValueChanged);
            // 
            // ultraLabel1
            // 
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            resources.ApplyResources(appearance2, "appearance2");
            resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
            appearance2.ForceApplyResources = "|FontData";
            this.ultraLabel1.Appearance = appearance2;
            resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
            this.ultraLabel1.Name = "ultraLabel1";
            // 
            // btnSet
            // 
            resources.ApplyResources(this.btnSet, "btnSet");
            this.btnSet.Name = "btnSet";
            this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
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
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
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
            this.ultraGroupBox1.Controls.Add(this.GridAddress);
            this.ultraGroupBox1.Controls.Add(this.btnSet);
            this.ultraGroupBox1.Controls.Add(this.btnRemove);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            // 
            // GridAddress
            // 
            this.GridAddress.AllowUserToAddRows = false;
            this.GridAddress.AllowUserToDeleteRows = false;
            this.GridAddress.AllowUserToResizeColumns = false;
            this.GridAddress.AllowUserToResizeRows = false;
            resources.ApplyResources(this.GridAddress, "GridAddress");
            this.GridAddress.BackgroundColor = System.Drawing.Color.White;
            this.GridAddress.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.GridAddress.Columns.AddRange(new DataGridViewColumn[] {
            this.SchemeColumn,
            this.HostColumn,
            this.PortColumn});
            this.GridAddress.EditMode = DataGridViewEditMode.EditOnEnter;
            this.GridAddress.Name = "GridAddress";
            this.GridAddress.RowHeadersVisible = false;
            this.GridAddress.CellClick += new DataGridViewCellEventHandler(this.GridAddress_CellClick);
            // 
            // SchemeColumn
            // 
            resources.ApplyResources(this.SchemeColumn, "SchemeColumn");
            this.SchemeColumn.Name = "SchemeColumn";
            this.SchemeColumn.ReadOnly = true;
            this.SchemeColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // HostColumn
            // 
            resources.ApplyResources(this.HostColumn, "HostColumn");
            this.HostColumn.Name = "HostColumn";
            this.HostColumn.ReadOnly = true;
            this.HostColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // PortColumn
            // 
            this.PortColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.PortColumn, "PortColumn");
            this.PortColumn.Name = "PortColumn";
            this.PortColumn.ReadOnly = true;
            this.PortColumn.Resizable = DataGridViewTriState.True;
            this.PortColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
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
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            appearance5.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            resources.ApplyResources(appearance5, "appearance5");
            resources.ApplyResources(appearance5.FontData, "appearance5.FontData");
            appearance5.ForceApplyResources = "|FontData";
            this.txtName.Appearance = appearance5;
            this.txtName.Name = "txtName";
            this.txtName.ValueChanged += new System.EventHandler(this.txtName_ValueChanged);
            // 
            // ultraLabel4
            // 
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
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
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            appearance3.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            resources.ApplyResources(appearance3, "appearance3");
            resources.ApplyResources(appearance3.FontData, "appearance3.FontData");
            appearance3.ForceApplyResources = "|FontData";
            this.txtType.Appearance = appearance3;
            this.txtType.Name = "txtType";
            this.txtType.ReadOnly = true;
            this.txtType.TabStop = false;
            // 
            // DialogAddNewRegisteredServer2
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
            this.Name = "DialogAddNewRegisteredServer2";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.DialogAddNewRegisteredServer_Load);
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkTrusted)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.GridAddress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtType)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        private System.ComponentModel.IContainer components;
        private UltraButton btnCancel;
        private UltraButton btnOK;
        private UltraTextEditor txtDescription;
        private UltraLabel ultraLabel1;
        private UltraButton btnSet;
        private UltraButton btnRemove;
        private UltraCheckEditor checkTrusted;
        private UltraLabel ultraLabel2;
        private UltraGroupBox ultraGroupBox1;
        private UltraLabel ultraLabel3;
        private UltraTextEditor txtName;
        private UltraLabel ultraLabel4;
        private UltraTextEditor txtType;
        private DataGridView GridAddress;
        private DataGridViewTextBoxColumn SchemeColumn;
        private DataGridViewTextBoxColumn HostColumn;
        private DataGridViewTextBoxColumn PortColumn;
        private ServerAddress[] _addresses;

        private ServerAddress SetServicePathOnAddress(ServerAddress address)
        {
            var uri = new UriBuilder(address.URL);
            uri.Path = _servicePath;
            return new ServerAddress(uri.Uri.ToString(), address.Type);
        }

        private void SetServicePath(ServerAddress[] addresses)
        {
            if (addresses == null || addresses.Length == 0)
            {
                return;
            }
            var uri = new Uri(addresses[0].URL);
            _servicePath = uri.AbsolutePath;
        }

        private void GridAddress_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            SetButtonState();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
