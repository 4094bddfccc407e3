using System;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// This class defines the exception 'RemoveBuiltinRoleException'.
	/// The RemoveBuiltinRoleException is thrown when trying to remove a builtin role.
	/// (SecuritySubsystem.SQL error code = 60005)
	/// </summary>
	[Serializable]
	public class RemoveBuiltinRoleException : SecuritySubsystemException
	{
		/// <summary>
		/// The SQL error code (60005)
		/// </summary>
		public const int SqlErrorCode = 60005;

		/// <summary>
		/// The default error code.
		/// </summary>
		protected override int ErrorCodeDefault
		{
			// Same code as the SqlError attribute on the database constructor, which builds this
			// exception from error 60005.
			get { return SqlErrorCode; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RemoveBuiltinRoleException" /> class.
		/// </summary>
	    public RemoveBuiltinRoleException()
			: base(VmoResources.VMO60005)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RemoveBuiltinRoleException" /> class.
		/// This constructor has attribute SqlErrorAttribute so that the information is transferred correctly during remoting
		/// </summary>
		/// <param name="ex">
		/// Original exception
		/// </param>
		/// <param name="databaseError">
		/// DB exception error
		/// </param>
	    [SqlError(SqlErrorCode)]
	    public RemoveBuiltinRoleException(DatabaseException ex, DatabaseError databaseError)
			: this()
		{
		}
	}
}
