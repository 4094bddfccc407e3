/*
 * Shows the configured enterprise servers in a list with name, address and connection status, and
 * lets the user add, edit and remove them. Load fills the rows from the configuration with status
 * Unknown and gets the shared security manager. Shown then starts a background worker. The worker
 * probes each row's server and sends ServerStatus messages back to the UI thread, which update the
 * status cell and mark the name in bold when the server reports a different name. When the worker
 * finishes, the user is offered to save those reported names. Add, edit and remove save the
 * configuration directly, and closing cancels the worker and releases the security manager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Windows.Forms;
using System.Xml;
using VideoOS.Administration.Client;
using static VideoOS.Administration.Client.StaticApp;
using VideoOS.Common.CommandApi;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Security;
using VideoOS.Management.Common;

namespace VideoOS.Administration.Controls
{
    public partial class DialogEnterpriseServers : HelpForm
    {
        #region Private fields

        /// <summary>
        /// Obtained in Load for the enterprise-server security tables and shared by the add and
        /// edit dialogs, the removal cleanup and the background probe; released in FormClosing.
        /// </summary>
        private SecurityManager securityManager;
        #endregion

        public DialogEnterpriseServers()
        {
            InitializeComponent();
            // The title and list caption are format strings filled with the application name from
            // the OEM resources.
            this.Text = String.Format(Properties.Forms.DialogEnterpriseServersTitle, OemResources.Instance.Manager.ApplicationName);
            lblListTitle.Text = String.Format(Properties.Forms.DialogEnterpriseServersListTitle, OemResources.Instance.Manager.ApplicationName);
            // Every later Sort call uses this comparer, so rows are ordered by the name column.
            lstServers.ListViewItemSorter = new ListViewItemComparer();
        }

        #region Private methods

        private void DialogEnterpriseServers_Load(object sender, EventArgs e)
        {
            // It is fetched here so that it already exists when Shown starts the worker, which
            // reads it.
            securityManager = StaticApp.App.ServerManager.GetSecurityManagerByTables(ServerManager.SecurityDataTables.EnterpriseServers);
            lstServers.Items.Clear();
            // Each row has Text set to the name, SubItems[1] to the address and SubItems[2] to the
            // status text. Its Name key is the server id GUID string, which lets rows be found
            // with Items[key] or RemoveByKey and be parsed back into a Guid.
            foreach (EnterpriseServer enterpriseServer in StaticApp.App.ServerConfigurationManager.ConfigurationManager.EnterpriseServers.Values)
            {
                ListViewItem item = new ListViewItem(enterpriseServer.Name);
                item.SubItems.Add(enterpriseServer.Address);
                item.SubItems.Add(GetStatusText(ConnectionStatus.Unknown));
                item.Name = enterpriseServer.IDEnterpriseServer.ToString();
                lstServers.Items.Add(item);
            }
            lstServers.Sort();
            // If the configuration is empty, nothing is selected and UpdateButtons disables Edit
            // and Remove.
            if (lstServers.Items.Count > 0)
            {
                lstServers.Items[0].Selected = true;
            }
            UpdateButtons();
        }

        private void DialogEnterpriseServers_Shown(object sender, EventArgs e)
        {
            // The worker gets an array snapshot rather than the live collection. Rows added
            // afterwards are not probed in this run.
            ListViewItem[] items = new ListViewItem[lstServers.Items.Count];
            lstServers.Items.CopyTo(items, 0);
            statusWorker.RunWorkerAsync(items);
        }

        /// <summary>
        /// Decides by row count only, not by selection. OnSelectedIndexChanged and
        /// StatusProgressChanged then adjust the buttons for the selected row.
        /// </summary>
        private void UpdateButtons()
        {
            if (lstServers.Items.Count > 0)
            {
                btnEdit.Enabled = btnRemove.Enabled = true;
            }
            else
            {
                btnEdit.Enabled = btnRemove.Enabled = false;
            }
        }

        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            if (lstServers.SelectedItems.Count > 0)
            {
                // Compares the displayed status text, so a row shown as Connecting cannot be
                // edited or removed until the worker reports OK or Offline for it.
                btnEdit.Enabled = btnRemove.Enabled = lstServers.SelectedItems[0].SubItems[2].Text != GetStatusText(ConnectionStatus.Connecting);
            }
            else
            {
                btnEdit.Enabled = btnRemove.Enabled = false;
            }
        }

        private void OnAdd(object sender, EventArgs e)
        {
            // On OK the dialog exposes the new server and the connection status it found, which
            // becomes the row's initial status text.
            using (DialogAddNewEnterpriseServer dialog = new DialogAddNewEnterpriseServer(securityManager))
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    lock (this)
                    {
                        ListViewItem item = new ListViewItem(dialog.EnterpriseServer.Name);
                        item.SubItems.Add(dialog.EnterpriseServer.Address);
                        item.SubItems.Add(GetStatusText(dialog.ConnectionStatus));
                        item.Name = dialog.EnterpriseServer.IDEnterpriseServer.ToString();
                        item.Selected = true;
                        item.Focused = true;
                        lstServers.Items.Add(item);
                        // Re-sorts so the new row lands in name order.
                        lstServers.Sort();
                        UpdateButtons();
                    }
                }
            }
        }

        private void OnEdit(object sender, EventArgs e)
        {
            if (lstServers.SelectedItems.Count > 0)
            {
                // The row key is parsed back into the id that indexes the configuration's
                // EnterpriseServers collection.
                Guid id = new Guid(lstServers.SelectedItems[0].Name);
                EnterpriseServer enterpriseServer = StaticApp.App.ServerConfigurationManager.ConfigurationManager.EnterpriseServers[id];

                using (DialogAddNewEnterpriseServer dialog = new DialogAddNewEnterpriseServer(securityManager, enterpriseServer))
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        lock (this)
                        {
                            // The row is found again by key, using the id of the server the dialog
                            // returns.
                            ListViewItem item = lstServers.Items[dialog.EnterpriseServer.IDEnterpriseServer.ToString()];
                            item.Text = dialog.EnterpriseServer.Name;
                            // In WinForms an item's Text is its first sub-item, so these two lines
                            // set the same cell.
                            item.SubItems[0].Text = dialog.EnterpriseServer.Name;
                            item.SubItems[1].Text = dialog.EnterpriseServer.Address;
                            item.SubItems[2].Text = GetStatusText(dialog.ConnectionStatus);
                            item.Selected = true;
                            item.Focused = true;
                            // The name now comes from the edited configuration, so any bold marker
                            // for this row is dropped and StatusCompleted will not offer to
                            // overwrite it.
                            ClearBold(dialog.EnterpriseServer.IDEnterpriseServer);
                        }
                    }
                }
            }
        }

        private void OnRemove(object sender, EventArgs e)
        {
            if (lstServers.SelectedItems.Count > 0)
            {
                String name;
                Guid id;
                lock (this)
                {
                    // The id and the second column's text (the address) are read before the
                    // prompt, and the message is formatted with that text.
                    id = new Guid(lstServers.SelectedItems[0].Name);
                    name = lstServers.SelectedItems[0].SubItems[1].Text;
                }

                string message = String.Format(Properties.Forms.MsgBoxConfirmRemove, name);

                // helpTopic is set while the confirmation box is open and reset to empty once it
                // closes.
                helpTopic = "DialogRemoveEnterpriseServer";
                if (DialogResult.Yes == Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, message, this))
                {
                    lock (this)
                    {
                        // The entry is removed from the configuration first. The list row and the
                        // role permissions are changed only when SaveChanges returns true.
                        StaticApp.App.ServerConfigurationManager.ConfigurationManager.EnterpriseServers.Remove(id);
                        if (StaticApp.App.ServerConfigurationManager.SaveChanges(true))
                        {
                            lstServers.Items.RemoveByKey(id.ToString());
                            // Roles are refreshed before they are walked. For each role not marked
                            // deleted, the permission entries for the removed server are cleared
                            // through the shared security manager.
                            StaticApp.App.VmoClient.ManagementServer.SecuritySection.Roles.Refresh(true);
                            // Remove any references to this enterprise server, as it is removed
                            foreach (VideoOS.Management.VmoClient.Role role in StaticApp.App.VmoClient.ManagementServer.SecuritySection.Roles)
                            {
                                if (!role.IsDeleted)
                                    new SecurityPermissionsEnterpriseServer(securityManager, role.Id).ClearByEnterpriseServer(id);
                            }
                            // Commits the cleared permission rows in the security DataSet so they
                            // count as unchanged from here on.
                            securityManager.DataSet.AcceptChanges();
                            UpdateButtons();
                        }
                    }
                }
                helpTopic = String.Empty;
            }
        }

        /// <summary>
        /// Opens the network configuration dialog modally; its result is not used.
        /// </summary>
        private void OnNetwork(object sender, EventArgs e)
        {
            using (DialogNetworkConfiguration networkConfiguration = new DialogNetworkConfiguration())
            {
                networkConfiguration.ShowDialog();
            }
        }

        /// <summary>
        /// Runs on the worker thread. For each snapshot row it reports Connecting, requests the
        /// server's document with credentials stored under the administrator role, and then reports
        /// OK or Offline together with the name to show.
        /// </summary>
        private void StatusDoWork(object sender, DoWorkEventArgs e)
        {
            ListViewItem[] items = e.Argument as ListViewItem[];

            foreach (ListViewItem item in items)
            {
                // Cancellation from FormClosing is checked once per server, so a probe already in
                // progress runs to its end.
                if (statusWorker.CancellationPending)
                    return;

                Guid id = new Guid(item.Name);
                // Starts as the row's name and is replaced only when the server returns valid
                // slave system info. The UI compares it with the cell to decide on bold.
                string serverName = item.Text;
                statusWorker.ReportProgress(0, new ServerStatus(id, serverName, ConnectionStatus.Connecting));

                XmlDocument statusResult;
                try
                {
                    EnterpriseServer es = StaticApp.App.ServerConfigurationManager.ConfigurationManager.EnterpriseServers[id];
                    SecurityPermissionsEnterpriseServer securityPermissions = new SecurityPermissionsEnterpriseServer(securityManager, SecurityManager.AdministratorRoleId);
                    ICredentials credentials;
                    // For Windows authentication, the stored account name is resolved through the
                    // management server, so the credential gets the account name and the domain
                    // separately.
                    if (securityPermissions.GetAttributeValue(es.IDEnterpriseServer, "ENTERPRISESERVERAUTHENTICATION") == "Windows")
                    {
                        string username = securityPermissions.GetAttributeValue(es.IDEnterpriseServer, "ENTERPRISESERVERWINDOWSACCOUNTNAME");
                        String password = securityPermissions.GetAttributeValue(es.IDEnterpriseServer, "ENTERPRISESERVERWINDOWSACCOUNTPASSWORD");
                        Identity i = StaticApp.App.VmoClient.ManagementServer.SecuritySection.ReadIdentityFromSource(SearchFactor.AccountName, username);
                        credentials = new NetworkCredential(i.AccountName, password, i.Domain);
                    }
                    else
                    {
                        string username = securityPermissions.GetAttributeValue(es.IDEnterpriseServer, "ENTERPRISESERVERUSERNAME");
                        string password = securityPermissions.GetAttributeValue(es.IDEnterpriseServer, "ENTERPRISESERVERPASSWORD");
                        NetworkCredential networkCredential = new NetworkCredential(username, password);
                        // Otherwise the username and password go into a CredentialCache keyed to
                        // the server address and the Basic scheme, so they are offered only for
                        // that URI prefix with basic authentication.
                        credentials = new CredentialCache { { new Uri(es.Address), "Basic", networkCredential } };
                    }
                    statusResult = DataConvert.GetImageServerDocument(new Uri(es.Address), credentials);
                    if (statusResult != null)
                    {
                        // A reply that is not valid slave system info is treated like no reply and
                        // ends as Offline.
                        if (DataConvert.IsValidSlaveSystemInfoXml(statusResult))
                        {
                            serverName = DataConvert.GetMasterEngineName(statusResult);
                        }
                        else
                        {
                            statusResult = null;
                        }
                    }
                }
                catch
                {
                    // Any exception during the lookup, the credential setup or the request marks
                    // this server Offline, and the loop goes on to the next row.
                    statusResult = null;
                }


                if (statusResult != null)
                {
                    statusWorker.ReportProgress(0, new ServerStatus(id, serverName, ConnectionStatus.OK));
                }
                else
                {
                    statusWorker.ReportProgress(0, new ServerStatus(id, serverName, ConnectionStatus.Offline));
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread that started the worker in Shown, so it can touch the list
        /// directly.
        /// </summary>
        private void StatusProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            ServerStatus status = e.UserState as ServerStatus;
            if (status != null)
            {
                lock (this)
                {
                    // Drops reports that arrive after the form has been disposed.
                    if (IsDisposed == true)
                        return;

                    // Returns null if the row was removed while the probe ran, and the item null
                    // check below then skips it.
                    ListViewItem item = lstServers.Items[status.EnterpriseServerId.ToString()];

                    // The selected row's buttons follow its status: disabled while Connecting and
                    // enabled again on OK or Offline.
                    if (lstServers.SelectedItems.Count > 0 && lstServers.SelectedItems[0] == item)
                    {
                        btnEdit.Enabled = btnRemove.Enabled = status.Status != ConnectionStatus.Connecting;
                    }

                    if (item != null)
                    {
                        // For example, a configured "Site A" whose server reports "Site A Master"
                        // gets that text, shown in bold. A report equal to the cell, such as the
                        // Connecting report that carries the row's own name, clears bold.
                        if (item.SubItems[0].Text != status.EnterpriseServerName)
                        {
                            item.SubItems[0].Text = status.EnterpriseServerName;
                            SetBold(new Guid(item.Name));
                        }
                        else
                        {
                            ClearBold(new Guid(item.Name));
                        }
                        item.SubItems[2].Text = GetStatusText(status.Status);
                    }
                }
            }
        }

        /// <summary>
        /// Bold rows hold names reported by servers that differ from the configuration. The user is
        /// asked, with No as the default button, whether to copy those names into the
        /// configuration.
        /// </summary>
        private void StatusCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            List<ListViewItem> updatedItems = UpdatedNames();
            if (updatedItems.Count > 0)
            {
                DialogResult dialogResult = Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, String.Format(Properties.Forms.UpdatedEngineNames, OemResources.Instance.Manager.ApplicationName), MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, this);
                if (DialogResult.Yes == dialogResult)
                {
                    foreach (ListViewItem item in updatedItems)
                    {
                        // item.Text holds the reported name that StatusProgressChanged wrote.
                        StaticApp.App.ServerConfigurationManager.ConfigurationManager.EnterpriseServers[new Guid(item.Name)].Name = item.Text;
                    }

                    // Bold is cleared only when the save succeeds, so unsaved names stay marked.
                    if (StaticApp.App.ServerConfigurationManager.SaveChanges(true))
                        ClearBold();
                }
            }
        }

        /// <summary>
        /// Turning off UseItemStyleForSubItems lets the name cell use its own font, so only that
        /// cell turns bold.
        /// </summary>
        private static void SetBold(ListViewItem item)
        {
            item.UseItemStyleForSubItems = false;
            item.SubItems[0].Font = new System.Drawing.Font(item.SubItems[0].Font, System.Drawing.FontStyle.Bold);
        }

        private void SetBold(Guid enterpriseServerId)
        {
            SetBold(lstServers.Items[enterpriseServerId.ToString()]);
        }

        /// <summary>
        /// Counterpart of SetBold that sets the name cell back to Regular for one row.
        /// </summary>
        private void ClearBold(Guid enterpriseServerId)
        {
            ListViewItem item = lstServers.Items[enterpriseServerId.ToString()];
            item.UseItemStyleForSubItems = false;
            item.SubItems[0].Font = new System.Drawing.Font(item.SubItems[0].Font, System.Drawing.FontStyle.Regular);
        }

        /// <summary>
        /// Resets every row's name cell to Regular after the reported names are saved.
        /// </summary>
        private void ClearBold()
        {
            foreach (ListViewItem item in lstServers.Items)
            {
                item.UseItemStyleForSubItems = false;
                item.SubItems[0].Font = new System.Drawing.Font(item.SubItems[0].Font, System.Drawing.FontStyle.Regular);
            }
        }

        /// <summary>
        /// A bold name cell is the only record that the reported name differs from the configured
        /// one, and this list drives StatusCompleted.
        /// </summary>
        private List<ListViewItem> UpdatedNames()
        {
            List<ListViewItem> updatedItems = new List<ListViewItem>();
            foreach (ListViewItem item in lstServers.Items)
            {
                if (item.SubItems[0].Font.Bold)
                {
                    updatedItems.Add(item);
                }
            }
            return updatedItems;
        }

        /// <summary>
        /// Maps a status to its localized text. OnSelectedIndexChanged compares against this text,
        /// so the Connecting text must differ from the other three.
        /// </summary>
        private static String GetStatusText(ConnectionStatus status)
        {
            switch (status)
            {
                case ConnectionStatus.Connecting:
                    return Properties.Forms.Connecting;
                case ConnectionStatus.OK:
                    return Properties.Forms.OK;
                case ConnectionStatus.Offline:
                    return Properties.Forms.Offline;
                case ConnectionStatus.Unknown:
                    return Properties.Forms.Unknown;
                // Any status not listed here shows as an empty cell.
                default:
                    return String.Empty;
            }
        }
        #endregion

        private void DialogEnterpriseServers_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Asks the worker to stop before its next server, then gives the security manager back
            // to the server manager.
            statusWorker.CancelAsync();
            StaticApp.App.ServerManager.ReleaseSecurityManager(securityManager);
        }

        private class ListViewItemComparer : System.Collections.IComparer
        {
            public int Compare(object x, object y)
            {
                ListViewItem itemX = (ListViewItem)x;
                ListViewItem itemY = (ListViewItem)y;

                // Orders rows by Text, the name column, through StringLogicalComparer.
                return StringLogicalComparer.Compare(itemX.Text, itemY.Text);
            }
        }

    }

    /// <summary>
    /// Immutable message passed from StatusDoWork to StatusProgressChanged: the row key id, the
    /// name to show, and the status.
    /// </summary>
    class ServerStatus
    {
        internal ServerStatus(Guid enterpriseServerId, string enterpriseServerName, ConnectionStatus status)
        {
            this.EnterpriseServerId = enterpriseServerId;
            this.EnterpriseServerName = enterpriseServerName;
            this.Status = status;
        }
        public Guid EnterpriseServerId { get; private set; }
        public String EnterpriseServerName { get; private set; }
        public ConnectionStatus Status { get; private set; }
    }

    partial class DialogEnterpriseServers
    {
        private System.ComponentModel.IContainer components;
        private Infragistics.Win.Misc.UltraButton btnRemove;
        private Infragistics.Win.Misc.UltraButton btnAdd;
        private System.Windows.Forms.ListView lstServers;
        private System.Windows.Forms.ColumnHeader NameColumn;
        private System.Windows.Forms.ColumnHeader UrlColumn;
        private Infragistics.Win.Misc.UltraButton btnClose;
        private Infragistics.Win.Misc.UltraLabel lblListTitle;
        private Infragistics.Win.Misc.UltraButton btnEdit;
        private System.Windows.Forms.ColumnHeader StatusColumn;
        /// <summary>
        /// Set up in InitializeComponent with progress reporting and cancellation, and wired to
        /// StatusDoWork, StatusProgressChanged and StatusCompleted.
        /// </summary>
        private System.ComponentModel.BackgroundWorker statusWorker;
        private Infragistics.Win.Misc.UltraButton btnNetwork;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer's component container is disposed only on an explicit dispose, not
            // during finalization.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Private methods

        /// <summary>
        /// This method is required by Windows Form Designer.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogEnterpriseServers));
            this.btnRemove = new Infragistics.Win.Misc.UltraButton();
            this.btnAdd = new Infragistics.Win.Misc.UltraButton();
            this.lstServers = new System.Windows.Forms.ListView();
            this.NameColumn = new System.Windows.Forms.ColumnHeader();
            this.UrlColumn = new System.Windows.Forms.ColumnHeader();
            this.StatusColumn = new System.Windows.Forms.ColumnHeader();
            this.btnClose = new Infragistics.Win.Misc.UltraButton();
            this.lblListTitle = new Infragistics.Win.Misc.UltraLabel();
            this.btnEdit = new Infragistics.Win.Misc.UltraButton();
            this.statusWorker = new System.ComponentModel.BackgroundWorker();
            this.btnNetwork = new Infragistics.Win.Misc.UltraButton();
            this.SuspendLayout();
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Click += new System.EventHandler(this.OnRemove);
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Click += new System.EventHandler(this.OnAdd);
            // 
            // lstServers
            // 
            this.lstServers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.NameColumn,
            this.UrlColumn,
            this.StatusColumn});
            this.lstServers.FullRowSelect = true;
            this.lstServers.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lstServers.HideSelection = false;
            resources.ApplyResources(this.lstServers, "lstServers");
            this.lstServers.MultiSelect = false;
            this.lstServers.Name = "lstServers";
            this.lstServers.UseCompatibleStateImageBehavior = false;
            this.lstServers.View = System.Windows.Forms.View.Details;
            this.lstServers.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
            // 
            // NameColumn
            // 
            resources.ApplyResources(this.NameColumn, "NameColumn");
            // 
            // UrlColumn
            // 
            resources.ApplyResources(this.UrlColumn, "UrlColumn");
            // 
            // StatusColumn
            // 
            resources.ApplyResources(this.StatusColumn, "StatusColumn");
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Name = "btnClose";
            // 
            // lblListTitle
            // 
            resources.ApplyResources(this.lblListTitle, "lblListTitle");
            this.lblListTitle.Name = "lblListTitle";
            // 
            // btnEdit
            // 
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Click += new System.EventHandler(this.OnEdit);
            // 
            // statusWorker
            // 
            this.statusWorker.WorkerReportsProgress = true;
            this.statusWorker.WorkerSupportsCancellation = true;
            this.statusWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.StatusDoWork);
            this.statusWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.StatusProgressChanged);
            this.statusWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.StatusCompleted);
            // 
            // btnNetwork
            // 
            resources.ApplyResources(this.btnNetwork, "btnNetwork");
            this.btnNetwork.Name = "btnNetwork";
            this.btnNetwork.Click += new System.EventHandler(this.OnNetwork);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.Controls.Add(this.btnNetwork);
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.lblListTitle);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lstServers);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnRemove);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogEnterpriseServers";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.DialogEnterpriseServers_Load);
            this.Shown += new System.EventHandler(this.DialogEnterpriseServers_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DialogEnterpriseServers_FormClosing);
            this.ResumeLayout(false);
        }
        #endregion
    }

}
