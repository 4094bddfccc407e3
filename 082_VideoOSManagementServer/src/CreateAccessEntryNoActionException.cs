using System;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// This class defines the exception 'CreateAccessEntryNoActionException'.
	/// The CreateAccessEntryNoActionException is thrown when trying to create an ACEAccessEntry without supplying an action.
	/// (SecuritySubsystem.SQL error code = 60022)
	/// </summary>
	[Serializable]
	public class CreateAccessEntryNoActionException : SecuritySubsystemException
	{
		/// <summary>
		/// The SQL error code (60022)
		/// </summary>
		public const int SqlErrorCode = 60022;

		/// <summary>
		/// The default error code.
		/// </summary>
		protected override int ErrorCodeDefault
		{
			// Same code as the SqlError attribute on the database constructor, which builds this
			// exception from error 60022.
			get { return SqlErrorCode; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CreateAccessEntryNoActionException" /> class.
		/// </summary>
	    public CreateAccessEntryNoActionException()
			: base(VmoResources.VMO60022)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CreateAccessEntryNoActionException" /> class.
		/// This constructor has attribute SqlErrorAttribute so that the information is transferred correctly during remoting
		/// </summary>
		/// <param name="ex">
		/// Original exception
		/// </param>
		/// <param name="databaseError">
		/// DB exception error
		/// </param>
	    [SqlError(SqlErrorCode)]
	    public CreateAccessEntryNoActionException(DatabaseException ex, DatabaseError databaseError)
			: this()
		{
		}
	}
}
