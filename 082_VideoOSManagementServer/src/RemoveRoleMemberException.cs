using System;
using System.Linq;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// This class defines the exception 'RemoveRoleMemberException'.
	/// The RemoveRoleMemberException is thrown when trying to remove a member from a role, but the member does not exist there.
	/// (SecuritySubsystem.SQL error code = 60009)
	/// </summary>
	[Serializable]
	public class RemoveRoleMemberException : SecuritySubsystemException
	{
		/// <summary>
		/// The SQL error code (60009)
		/// </summary>
		public const int SqlErrorCode = 60009;

		/// <summary>
		/// The default error code.
		/// </summary>
		protected override int ErrorCodeDefault
		{
			// Same code as the SqlError attribute on the database constructor, which builds this
			// exception from error 60009.
			get { return SqlErrorCode; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RemoveRoleMemberException" /> class.
		/// </summary>
		/// <param name="roleId">
		/// Id of the role
		/// </param>
	    public RemoveRoleMemberException(string roleId)
			: base(FormatMessage(roleId))
		{
			// The database constructor passes the Name field here, so the value may be a name, not
			// an id.
			MessageParameters.Add(0, new MessageParameter(0, "RoleId", roleId));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RemoveRoleMemberException" /> class.
		/// This constructor has attribute SqlExecutorAttribute so that the information is transferred correctly during remoting
		/// </summary>
		/// <param name="ex">
		/// Original exception
		/// </param>
		/// <param name="databaseError">
		/// DB exception error
		/// </param>
	    [SqlError(SqlErrorCode)]
	    public RemoveRoleMemberException(DatabaseException ex, DatabaseError databaseError)
			: this(databaseError.ExtractString("Name"))
		{
		}

	    /// <summary>
	    /// Invariant culture keeps the formatting the same on every server locale.
	    /// </summary>
	    private static string FormatMessage(string roleId)
	    {
		    return string.Format(System.Globalization.CultureInfo.InvariantCulture,
			    VmoResources.VMO60009, roleId);
	    }
	}
}
