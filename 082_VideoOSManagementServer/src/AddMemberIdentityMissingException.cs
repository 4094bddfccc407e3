using System;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// This class defines the exception 'AddMemberIdentityMissingException'.
	/// The AddMemberIdentityMissingException is thrown when trying to add a member to a role without supplying a member.
	/// (SecuritySubsystem error code = 61001)
	/// </summary>
	[Serializable]
	public class AddMemberIdentityMissingException : SecuritySubsystemException
	{
		/// <summary>
		/// The default error code.
		/// </summary>
		protected override int ErrorCodeDefault
		{
			// 61001 has no SqlError constructor, so it is raised only in code, not mapped from
			// SQL.
			get { return 61001; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AddMemberIdentityMissingException" /> class.
		/// </summary>
		public AddMemberIdentityMissingException()
			: base(Properties.VmoResources.VMO61001)
		{
		}
	}
}
