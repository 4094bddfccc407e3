using System;
using System.Collections.Generic;
using VideoOS.Management.Common;

namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin.OwnerUpdate
{
	/// <summary>
	/// Carries either the user list or the error from one update, never both from
	/// DRARIVELOwnerUpdateManager.
	/// </summary>
	public class OwnerUpdateEventArgs : EventArgs
	{
		private List<Identity> _users;
		private Exception _error;

		public OwnerUpdateEventArgs(List<Identity> users, Exception error)
		{
			_users = users;
			_error = error;
		}

		public List<Identity> Users
		{
			get { return _users; }
		}

		public Exception Error
		{
			get { return _error; }
		}
	}
}
