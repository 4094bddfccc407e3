using System.Windows.Forms;

using VideoOS.Central.ClientControl.Controls.TimeProfile;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.ClientControl.Util;

namespace VideoOS.Central.ClientControl.Dialogs.Config.Alarm
{
	/// <summary>
	/// Adds or edits a time profile: its name, description and calendar.
	/// </summary>
	public class DialogAddEditTimeProfile : EditForm
	{
		public DialogAddEditTimeProfile(SharedGUIdata sharedGUIdata) : base("Time profile")
		{
			TimeProfileInfo = new UserControlTimeProfileInfo();
			TimeProfileInfo.Width = 600;
			TimeProfileInfo.Height = 420;
			AddRow(null, TimeProfileInfo);
		}

		/// <summary>
		/// The profile that the dialog edits.
		/// </summary>
		public UserControlTimeProfileInfo TimeProfileInfo { get; private set; }

		protected override bool Accept()
		{
			return TimeProfileInfo.NameOfProfile != "";
		}
	}
}
