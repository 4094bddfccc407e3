using System.Collections;
using System.Windows.Forms;

using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.ClientControl.Util;

namespace VideoOS.Central.ClientControl.Dialogs.Config.Server
{
	/// <summary>
	/// Shows what the server reported when it tried the host's image server login.
	/// </summary>
	public class AccessDisplayForm : EditForm
	{
		public AccessDisplayForm(ArrayList lines, SharedGUIdata sharedGUIdata) : base("Image server access")
		{
			ListBox list = new ListBox { Width = 400, Height = 200 };
			if (lines != null)
				foreach (object line in lines)
					list.Items.Add(line);
			AddRow(null, list);
			buttonCancel.Visible = false;
		}
	}
}
