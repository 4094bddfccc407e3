using System;
using System.Collections;
using System.Windows.Forms;

using VideoOS.Central.ClientControl.Connection;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.ClientControl.Util;
using VideoOS.Central.Shared.Command;

namespace VideoOS.Central.ClientControl.Dialogs.Config.Alarm
{
	/// <summary>
	/// The event messages that alarms can be defined on: for each, whether it is enabled, its
	/// closing message and the kinds of source that send it (S server, I input, C camera,
	/// O output, P plug-in). OK saves them under their message and deletes those removed.
	/// </summary>
	public class MsgFilterForm : EditForm
	{
		private readonly ServerData serverData;
		private readonly ArrayList removed = new ArrayList();
		private readonly DataGridView grid = new DataGridView { Width = 520, Height = 240 };

		public MsgFilterForm(ServerData serverData, SharedGUIdata sharedGUIdata) : base("Event messages")
		{
			this.serverData = serverData;
			grid.Columns.Add(new DataGridViewCheckBoxColumn { Name = "enable", HeaderText = "Enabled" });
			grid.Columns.Add("msg", "Message");
			grid.Columns.Add("msgClose", "Closing message");
			grid.Columns.Add("sources", "Sources");
			ArrayList filters = serverData.getAllObjects(typeof(ConfigFilterDetail), "");
			if (filters != null)
				foreach (ConfigFilterDetail cfd in filters)
					grid.Rows[grid.Rows.Add(cfd.eventEnable, cfd.msg, cfd.msgClose, cfd.sources)].Tag = cfd.msg;
			grid.UserDeletingRow += new DataGridViewRowCancelEventHandler(OnDeleting);
			AddRow(null, grid);
		}

		private void OnDeleting(object sender, DataGridViewRowCancelEventArgs e)
		{
			if (e.Row.Tag != null)
				removed.Add(e.Row.Tag);
		}

		protected override bool Accept()
		{
			foreach (string msg in removed)
				serverData.deleteObject(typeof(ConfigFilterDetail), msg);
			foreach (DataGridViewRow row in grid.Rows)
			{
				string msg = row.Cells["msg"].Value as string;
				if (row.IsNewRow || string.IsNullOrEmpty(msg))
					continue;
				ConfigFilterDetail cfd = new ConfigFilterDetail(Convert.ToBoolean(row.Cells["enable"].Value ?? false), msg.Trim(),
					(row.Cells["msgClose"].Value as string) ?? "", ((row.Cells["sources"].Value as string) ?? "").ToUpperInvariant());
				if (row.Tag != null && (string)row.Tag != cfd.msg)
					serverData.deleteObject(typeof(ConfigFilterDetail), (string)row.Tag);
				serverData.saveObject(cfd.msg, typeof(ConfigFilterDetail), cfd);
			}
			return true;
		}
	}
}
