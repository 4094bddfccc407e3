using System;
using System.Linq;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// This class defines the exception 'RemoveAdministratorException'.
	/// The RemoveAdministratorException is thrown when trying to remove the FIXED Administrative role from the system.
	/// (SecuritySubsystem.SQL error code = 60010)
	/// </summary>
	[Serializable]
	public class RemoveAdministratorException : SecuritySubsystemException
	{
		/// <summary>
		/// The SQL error code (60010)
		/// </summary>
		public const int SqlErrorCode = 60010;

		/// <summary>
		/// The default error code.
		/// </summary>
		protected override int ErrorCodeDefault
		{
			// Same code as the SqlError attribute on the database constructor, which builds this
			// exception from error 60010.
			get { return SqlErrorCode; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RemoveAdministratorException" /> class.
		/// </summary>
	    public RemoveAdministratorException()
			: base(VmoResources.VMO60010)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RemoveAdministratorException" /> class.
		/// This constructor has attribute SqlErrorAttribute so that the information is transferred correctly during remoting
		/// </summary>
		/// <param name="ex">
		/// Original exception
		/// </param>
		/// <param name="databaseError">
		/// DB exception error
		/// </param>
	    [SqlError(SqlErrorCode)]
	    public RemoveAdministratorException(DatabaseException ex, DatabaseError databaseError)
			: this()
		{
		}
	}
}
