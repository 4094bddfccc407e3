using System;
using System.Linq;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// This class defines the exception 'RemoveMemberIdentityMissingException'.
	/// The RemoveMemberIdentityMissingException is thrown when trying to remove a member from a role without supplying a member to remove.
	/// (SecuritySubsystem error code = 61002)
	/// </summary>
	[Serializable]
	public class RemoveMemberIdentityMissingException : SecuritySubsystemException
	{
		/// <summary>
		/// The default error code.
		/// </summary>
		protected override int ErrorCodeDefault
		{
			// 61002 has no SqlError constructor, so it is raised only in code, not mapped from
			// SQL.
			get { return 61002; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RemoveMemberIdentityMissingException" /> class.
		/// </summary>
		public RemoveMemberIdentityMissingException()
			: base(VmoResources.VMO61002)
		{
		}
	}
}
