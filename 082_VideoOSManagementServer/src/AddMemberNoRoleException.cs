using System;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// This class defines the exception 'AddMemberNoRoleException'.
	/// The AddMemberNoRoleException is thrown when trying to add a member to a role, but the role does not exist.
	/// (SecuritySubsystem.SQL error code = 60006)
	/// </summary>
	[Serializable]
	public class AddMemberNoRoleException : SecuritySubsystemException
	{
		/// <summary>
		/// The SQL error code (60006)
		/// </summary>
		public const int SqlErrorCode = 60006;

		/// <summary>
		/// The default error code.
		/// </summary>
		protected override int ErrorCodeDefault
		{
			// Same code as the SqlError attribute on the database constructor, which builds this
			// exception from error 60006.
			get { return SqlErrorCode; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AddMemberNoRoleException" /> class.
		/// </summary>
		/// <param name="roleId">
		/// Id of the Role
		/// </param>
	    public AddMemberNoRoleException(string roleId)
			: base(FormatMessage(roleId))
		{
			// The key 0 matches the single placeholder in the message.
			MessageParameters.Add(0, new MessageParameter(0, "RoleId", roleId));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AddMemberNoRoleException" /> class.
		/// This constructor has attribute SqlExecutorAttribute so that the information is transferred correctly during remoting
		/// </summary>
		/// <param name="ex">
		/// Original exception
		/// </param>
		/// <param name="databaseError">
		/// DB exception error
		/// </param>
	    [SqlError(SqlErrorCode)]
	    public AddMemberNoRoleException(DatabaseException ex, DatabaseError databaseError)
			: this(databaseError.ExtractString("IDRole"))
		{
		}

	    /// <summary>
	    /// Invariant culture keeps the formatting the same on every server locale.
	    /// </summary>
	    private static string FormatMessage(string roleId)
	    {
		    return string.Format(System.Globalization.CultureInfo.InvariantCulture,
			    VmoResources.VMO60006, roleId);
	    }
	}
}
