using System;
using System.Linq;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// This class defines the exception 'RemoveLastAdministratorException'.
	/// The RemoveLastAdministratorException is thrown when trying to remove the member MainAdministrator identity from a member
	/// role defined as "Administrator built in member".
	/// (SecuritySubsystem.SQL error code = 66040)
	/// </summary>
	[Serializable]
	public class RemoveLastAdministratorException : SecuritySubsystemException
	{
		/// <summary>
		/// The SQL error code (66040)
		/// </summary>
		public const int SqlErrorCode = 66040;

		/// <summary>
		/// The default error code.
		/// </summary>
		protected override int ErrorCodeDefault
		{
			// Same code as the SqlError attribute on the database constructor, which builds this
			// exception from error 66040.
			get { return SqlErrorCode; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RemoveLastAdministratorException" /> class.
		/// </summary>
	    public RemoveLastAdministratorException()
			: base(VmoResources.VMO66040)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RemoveLastAdministratorException" /> class.
		/// This constructor has attribute SqlErrorAttribute so that the information is transferred correctly during remoting
		/// </summary>
		/// <param name="ex">
		/// Original exception
		/// </param>
		/// <param name="databaseError">
		/// DB exception error
		/// </param>
	    [SqlError(SqlErrorCode)]
	    public RemoveLastAdministratorException(DatabaseException ex, DatabaseError databaseError)
			: this()
		{
		}
	}
}
