using System.Runtime.CompilerServices;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Plugin.KeyboardSupport
{
	/// <summary>
	/// Holds the currently selected item of used in groups. Use in groups are the available keyboard banks.
	/// </summary>
	public class UseInGroupData : ViewModelBase
	{
		#region Properties
		public KeyboardShortcutGroup Group
		{
			get { return _group; }
			set { SetProperty(ref _group, value, "Group"); }
		}

		public string Name
		{
			get { return _name; }
			set { SetProperty(ref _name, value, "Name"); }
		}

		#endregion

		private KeyboardShortcutGroup _group;
		private string _name;

		public UseInGroupData(string name, KeyboardShortcutGroup group)
		{
			// The backing fields are set directly, so construction raises no change notifications.
			_name = name;
			_group = group;
		}
	}
}
