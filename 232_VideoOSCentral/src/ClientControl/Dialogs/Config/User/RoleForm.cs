using System.Windows.Forms;

using VideoOS.Central.ClientControl.Connection;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.ClientControl.Util;
using VideoOS.Central.Shared.Command;

namespace VideoOS.Central.ClientControl.Dialogs.Config.User
{
	/// <summary>
	/// A role's name, the functions it allows (those the client checks) and its image server
	/// login. Members are given in the role tree.
	/// </summary>
	public class RoleForm : EditForm
	{
		/// <summary>
		/// The functions that the client asks a role for (ServerData.isAllowed).
		/// </summary>
		private static readonly string[] Functions = { "config", "managealarms", "multichange", "operationalack", "viewvideo", "alarmcleanup" };

		private readonly CentralRole role;
		private readonly TextBox name;
		private readonly CheckedListBox functions = new CheckedListBox { CheckOnClick = true, Height = 110 };
		private readonly TextBox imageServerUser;
		private readonly TextBox imageServerPassword;

		public RoleForm(CentralRole role, ServerData serverData, SharedGUIdata sharedGUIdata) : base("Role")
		{
			this.role = role;
			AddRow("Name", name = NewTextBox(role.getRoleName()));
			foreach (string function in Functions)
				functions.Items.Add(function, role.functions[function] != null);
			AddRow("Allowed", functions);
			AddRow("Image server user", imageServerUser = NewTextBox(role.imageServerUser));
			AddRow("Image server password", imageServerPassword = NewTextBox(role.imageServerPassword));
			imageServerPassword.UseSystemPasswordChar = true;
		}

		protected override bool Accept()
		{
			return name.Text.Trim() != "";
		}

		public CentralRole getUpdatedRole()
		{
			role.setName(name.Text.Trim());
			for (int i = 0; i < functions.Items.Count; i++)
				role.setFunction((string)functions.Items[i], functions.GetItemChecked(i));
			role.setImageServer(imageServerUser.Text.Trim(), imageServerPassword.Text);
			return role;
		}
	}
}
