using System;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// This class defines the exception 'AddMemberRoleMissingException'.
	/// The AddMemberRoleMissingException is thrown when trying to add a member to a role without supplying a role.
	/// (SecuritySubsystem.error code = 61000)
	/// </summary>
	[Serializable]
	public class AddMemberRoleMissingException : SecuritySubsystemException
	{
		/// <summary>
		/// The default error code.
		/// </summary>
		protected override int ErrorCodeDefault
		{
			// 61000 has no SqlError constructor, so it is raised only in code, not mapped from
			// SQL.
			get { return 61000; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AddMemberRoleMissingException" /> class.
		/// </summary>
	    public AddMemberRoleMissingException()
			: base(Properties.VmoResources.VMO61000)
		{
		}
	}
}
