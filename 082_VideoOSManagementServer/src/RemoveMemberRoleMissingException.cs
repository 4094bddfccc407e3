using System;
using System.Linq;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// This class defines the exception 'RemoveMemberRoleMissingException'.
	/// The RemoveMemberRoleMissingException is thrown when trying to remove a member from a role without supplying a role.
	/// (SecuritySubsystem error code = 61003)
	/// </summary>
	[Serializable]
	public class RemoveMemberRoleMissingException : SecuritySubsystemException
	{
		/// <summary>
		/// The default error code.
		/// </summary>
		protected override int ErrorCodeDefault
		{
			// 61003 has no SqlError constructor, so it is raised only in code, not mapped from
			// SQL.
			get { return 61003; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RemoveMemberRoleMissingException" /> class.
		/// </summary>
	    public RemoveMemberRoleMissingException()
			: base(VmoResources.VMO61003)
		{
		}
	}
}
