using System;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// This class defines the exception 'RegisterObjectNoParentException'.
	/// The RegisterObjectNoParentException is thrown when trying to register an object, but its parent does not exist
	/// (SecuritySubsystem.SQL error code = 60018)
	/// </summary>
	[Serializable]
	public class RegisterObjectNoParentException : SecuritySubsystemException
	{
		/// <summary>
		/// The SQL error code (60018)
		/// </summary>
		public const int SqlErrorCode = 60018;

		/// <summary>
		/// The default error code.
		/// </summary>
		protected override int ErrorCodeDefault
		{
			// Same code as the SqlError attribute on the database constructor, which builds this
			// exception from error 60018.
			get { return SqlErrorCode; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RegisterObjectNoParentException" /> class.
		/// </summary>
		/// <param name="objectId">
		/// Id of the object
		/// </param>
	    public RegisterObjectNoParentException(string objectId)
			: base(FormatMessage(objectId))
		{
			// The database constructor fills this from IDParentObject, so the id can be the
			// parent's.
			MessageParameters.Add(0, new MessageParameter(0, "ObjectId", objectId));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RegisterObjectNoParentException" /> class.
		/// This constructor has attribute SqlExecutorAttribute so that the information is transferred correctly during remoting
		/// </summary>
		/// <param name="ex">
		/// Original exception
		/// </param>
		/// <param name="databaseError">
		/// DB exception error
		/// </param>
	    [SqlError(SqlErrorCode)]
	    public RegisterObjectNoParentException(DatabaseException ex, DatabaseError databaseError)
			: this(databaseError.ExtractString("IDParentObject"))
		{
		}

	    /// <summary>
	    /// Invariant culture keeps the formatting the same on every server locale.
	    /// </summary>
	    private static string FormatMessage(string objectId)
	    {
		    return string.Format(System.Globalization.CultureInfo.InvariantCulture,
			    VmoResources.VMO60018, objectId);
	    }
	}
}
