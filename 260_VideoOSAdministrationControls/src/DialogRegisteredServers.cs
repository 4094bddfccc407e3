/*
 * Dialog that lists the enabled registered servers from the application's configuration manager
 * and lets the user add, edit or remove them, or open network settings. UpdateServerList rebuilds
 * the list from the configuration on load and after each accepted add or edit. It stores each
 * server's ID in the row's Name so Edit and Remove can find the server again. Rows are ordered by
 * ListViewItemComparer and one row is reselected after each rebuild, while UpdateButtons ties Edit
 * and Remove to whether any row exists. Removal changes and saves the configuration before the row
 * is dropped.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using VideoOS.Common.Controls;
using VideoOS.Administration.Controls.Properties;
using VideoOS.Administration.Client;
using VideoOS.Common.Services;
using VideoOS.Management.Common;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using Infragistics.Win.UltraWinEditors;

namespace VideoOS.Administration.Controls
{
	/// <summary>
	/// Registered Servers Dialog
	/// </summary>
	public class DialogRegisteredServers : HelpForm
	{
		private System.ComponentModel.IContainer components;
		private RegisteredServers _servers=null;
		private Infragistics.Win.Misc.UltraButton btnRemove;
		private Infragistics.Win.Misc.UltraButton btnAdd;
		private System.Windows.Forms.ListView lstServers;
		private System.Windows.Forms.ColumnHeader UrlColumn;
		private Infragistics.Win.Misc.UltraButton btnClose;
		private Infragistics.Win.Misc.UltraLabel lblListTitle;
		private Infragistics.Win.Misc.UltraButton btnEdit;
		private Infragistics.Win.Misc.UltraButton btnNetwork;
		private System.Windows.Forms.ColumnHeader TypeColumn;
		private System.Windows.Forms.ColumnHeader DescriptionColumn;
		private System.Windows.Forms.ColumnHeader TrustedColumn;
		private System.Windows.Forms.ColumnHeader NameColumn;
		private System.Windows.Forms.ColumnHeader Advanced;

		/// <summary>
		/// Orders rows by the type text first and then by the name sub-item, both through
		/// StringLogicalComparer, so servers of one type group together.
		/// </summary>
		class ListViewItemComparer : IComparer
		{
			public ListViewItemComparer()
			{
			}
			
			public int Compare(object x, object y)
			{
				var item1 = (ListViewItem)x;
				var item2 = (ListViewItem)y;

				var comp = StringLogicalComparer.Compare(item1.Text, item2.Text);
				if (comp == 0)
					comp = StringLogicalComparer.Compare(item1.SubItems[1].Text, item2.SubItems[1].Text);
				return comp;
			}
		}

		public static string GetAddressDisplayString(ServerAddress [] addresses)
		{
			if ( (addresses != null) && (addresses.Length > 0) )
			{
				string displayString = string.Empty;
				foreach (ServerAddress addr in addresses)
				{
					System.Uri uri = new System.Uri(addr.URL);
					displayString += uri.AbsoluteUri + ", ";
				}
				return displayString.Remove(displayString.Length - 2);
			}
			return string.Empty;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public DialogRegisteredServers()
		{
			InitializeComponent();
			_servers = StaticApp.App.ServerConfigurationManager.ConfigurationManager.RegisteredServers;
			// Installed before any rows exist, so the Sort call in UpdateServerList uses this
			// ordering.
			lstServers.ListViewItemSorter = new ListViewItemComparer();
		}

		private void DialogRegisteredServers_Load(object sender, System.EventArgs e)
		{
			UpdateServerList(Guid.Empty);
			UpdateButtons();
		}

		/// <summary>
		/// Clears and rebuilds every row, skipping disabled servers. The row whose ID equals
		/// setIDServerAsSelected is selected and focused. If none matches, as when Load passes
		/// Guid.Empty, the first row after sorting is selected.
		/// </summary>
		private void UpdateServerList(Guid setIDServerAsSelected)
		{
			bool selectededServerFound = false;
			lstServers.Items.Clear();
			foreach (RegisteredServer registeredServer in StaticApp.App.ServerConfigurationManager.ConfigurationManager.RegisteredServers.Values)
			{
				if (registeredServer.Enabled)
				{
					ListViewItem lvi = new ListViewItem(Localization.MapServiceTypeToString(registeredServer.Type));
					lvi.SubItems.Add(registeredServer.Name);
					lvi.SubItems.Add(GetAddressDisplayString(registeredServer.Addresses));
					lvi.SubItems.Add(registeredServer.Trusted ? Forms.DialogRegisteredServersTrustedYes : Forms.DialogRegisteredServersTrustedNo);
					lvi.SubItems.Add(registeredServer.Description);

					// The last column shows yes when the server has at least one endpoint
					// definition, the same test OnEdit uses to pick its dialog.
					EndpointDefinitionCollection ep = EndpointDefinitionCollection.GetFromXml(registeredServer.EndpointDefinitions);
					lvi.SubItems.Add(ep.Count > 0 ? Forms.DialogRegisteredServersTrustedYes : Forms.DialogRegisteredServersTrustedNo);

					// The ID string is the row key read back by OnEdit and OnRemove and used by
					// RemoveByKey.
					lvi.Name = registeredServer.IDServer.ToString();
					if (registeredServer.IDServer.Equals(setIDServerAsSelected))
					{
						lvi.Selected = true;
						lvi.Focused = true;
						selectededServerFound = true;
					}
					lstServers.Items.Add(lvi);
				}
			}
			// Sorting comes after all rows are added, so the fallback selection lands on the first
			// row in sorted order.
			lstServers.Sort();
			if (!selectededServerFound)
			{
				if (lstServers.Items.Count > 0)
				{
					lstServers.Items[0].Selected=true;
				}
			}
		}

		/// <summary>
		/// Update buttons
		/// </summary>
		private void UpdateButtons()
		{
			// Edit and Remove follow only whether the list has rows, not which row is selected.
			if (lstServers.Items.Count>0)
			{
				btnEdit.Enabled=true;
				btnRemove.Enabled=true;
			}
			else
			{
				btnEdit.Enabled = false;
				btnRemove.Enabled = false;
			}
		}

		/// <summary>
		/// Handle add
		/// </summary>
		private void OnAdd(object sender, System.EventArgs e)
		{
			using (DialogAddNewRegisteredServer dlg=new DialogAddNewRegisteredServer())
			{
				if (dlg.ShowDialog()==DialogResult.OK)
				{
					// Only an accepted add rebuilds the list, selecting the new server by its ID.
					UpdateServerList(dlg.RegisteredServer.IDServer);
					UpdateButtons();
				}
			}
		}

		/// <summary>
		/// Handle edit
		/// </summary>
		private void OnEdit(object sender, System.EventArgs e)
		{
			if (lstServers.SelectedItems.Count>0)
			{
				// Parses the row key back into the server ID and fetches the server from the
				// configuration rather than from the row text.
				Guid idServer=new Guid(lstServers.SelectedItems[0].Name);
				RegisteredServer registeredServer=StaticApp.App.ServerConfigurationManager.ConfigurationManager.RegisteredServers[idServer];
				EndpointDefinitionCollection ep = EndpointDefinitionCollection.GetFromXml(registeredServer.EndpointDefinitions);
				// Servers without endpoint definitions open the basic dialog, and servers with any
				// definitions open the advanced one.
				if (ep.Count == 0)
				{
					using (DialogAddNewRegisteredServer dlg = new DialogAddNewRegisteredServer(registeredServer))
					{
						if (dlg.ShowDialog() == DialogResult.OK)
						{
							UpdateServerList(dlg.RegisteredServer.IDServer);
						}
					}
				}
				else
				{
					using (DialogAddNewRegisteredServerAdvanced dlg = new DialogAddNewRegisteredServerAdvanced(registeredServer))
					{
						if (dlg.ShowDialog() == DialogResult.OK)
						{
							UpdateServerList(dlg.RegisteredServer.IDServer);
						}
					}
				}
			}
		}

		/// <summary>
		/// Handle remove
		/// </summary>
		private void OnRemove(object sender, System.EventArgs e)
		{
			if (lstServers.SelectedItems.Count>0)
			{
				string name;
				Guid idServer;
				string url;
				lock(this)
				{
					idServer=new Guid(lstServers.SelectedItems[0].Name);
					name=lstServers.SelectedItems[0].SubItems[1].Text;
					url=lstServers.SelectedItems[0].SubItems[4].Text;
				}
				string msg=string.Format(System.Globalization.CultureInfo.CurrentCulture, Forms.MsgBoxConfirmRemoveRegisteredServer, name, url);
				if (DialogResult.Yes==Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, msg, this))
				{
					lock(this)
					{
						// The server leaves the configuration before saving. The row is removed
						// and the first remaining row selected only when SaveChanges reports
						// success.
						StaticApp.App.ServerConfigurationManager.ConfigurationManager.RegisteredServers.Remove(idServer);
						if (StaticApp.App.ServerConfigurationManager.SaveChanges(true))
						{
							lstServers.Items.RemoveByKey(idServer.ToString());
							if (lstServers.Items.Count>0)
							{
								lstServers.Items[0].Selected=true;
							}
							UpdateButtons();
						}
					}
				}
			}
		}

		private void OnNetwork(object sender, EventArgs e)
		{
			using (DialogNetworkConfiguration dlg = new DialogNetworkConfiguration())
			{
				dlg.ShowDialog();
			}
		}

		private void lstServers_SelectedIndexChanged(object sender, EventArgs e)
		{
			// With one selected row, Remove is disabled when the type column shows the report
			// service type. This runs only on selection change, so UpdateButtons can enable Remove
			// again later.
			if(lstServers.SelectedItems.Count == 1)
				btnRemove.Enabled = lstServers.SelectedItems[0].SubItems[0].Text != Localization.MapServiceTypeToString(ServiceTypes.ServiceType_ReportService);
		}

		#region "Code copied almost verbatim from VS"

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Designer")]
		[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogRegisteredServers));
			this.btnRemove = new Infragistics.Win.Misc.UltraButton();
			this.btnAdd = new Infragistics.Win.Misc.UltraButton();
			this.lstServers = new System.Windows.Forms.ListView();
			this.TypeColumn = new System.Windows.Forms.ColumnHeader();
			this.NameColumn = new System.Windows.Forms.ColumnHeader();
			this.UrlColumn = new System.Windows.Forms.ColumnHeader();
			this.TrustedColumn = new System.Windows.Forms.ColumnHeader();
			this.DescriptionColumn = new System.Windows.Forms.ColumnHeader();
			this.btnClose = new Infragistics.Win.Misc.UltraButton();
			this.lblListTitle = new Infragistics.Win.Misc.UltraLabel();
			this.btnEdit = new Infragistics.Win.Misc.UltraButton();
			this.btnNetwork = new Infragistics.Win.Misc.UltraButton();
			this.Advanced = new System.Windows.Forms.ColumnHeader();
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
			resources.ApplyResources(this.lstServers, "lstServers");
			this.lstServers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.TypeColumn,
            this.NameColumn,
            this.UrlColumn,
            this.TrustedColumn,
            this.DescriptionColumn,
            this.Advanced});
			this.lstServers.FullRowSelect = true;
			this.lstServers.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lstServers.HideSelection = false;
			this.lstServers.MultiSelect = false;
			this.lstServers.Name = "lstServers";
			this.lstServers.UseCompatibleStateImageBehavior = false;
			this.lstServers.View = System.Windows.Forms.View.Details;
			this.lstServers.SelectedIndexChanged += new System.EventHandler(this.lstServers_SelectedIndexChanged);
			// 
			// TypeColumn
			// 
			resources.ApplyResources(this.TypeColumn, "TypeColumn");
			// 
			// NameColumn
			// 
			resources.ApplyResources(this.NameColumn, "NameColumn");
			// 
			// UrlColumn
			// 
			resources.ApplyResources(this.UrlColumn, "UrlColumn");
			// 
			// TrustedColumn
			// 
			resources.ApplyResources(this.TrustedColumn, "TrustedColumn");
			// 
			// DescriptionColumn
			// 
			resources.ApplyResources(this.DescriptionColumn, "DescriptionColumn");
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
			// btnNetwork
			// 
			resources.ApplyResources(this.btnNetwork, "btnNetwork");
			this.btnNetwork.Name = "btnNetwork";
			this.btnNetwork.Click += new System.EventHandler(this.OnNetwork);
			// 
			// Advanced
			// 
			resources.ApplyResources(this.Advanced, "Advanced");
			// 
			// DialogRegisteredServers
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
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DialogRegisteredServers";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.DialogRegisteredServers_Load);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
