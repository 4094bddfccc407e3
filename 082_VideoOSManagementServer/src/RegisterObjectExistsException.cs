using System;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// This class defines the exception 'RegisterObjectExistsException'.
	/// The RegisterObjectExistsException is thrown when trying to register an object, and the object Id already exists
	/// (SecuritySubsystem.SQL error code = 60016)
	/// </summary>
	[Serializable]
	public class RegisterObjectExistsException : SecuritySubsystemException
	{
		/// <summary>
		/// The SQL error code (60016)
		/// </summary>
		public const int SqlErrorCode = 60016;

		/// <summary>
		/// The default error code.
		/// </summary>
		protected override int ErrorCodeDefault
		{
			// Same code as the SqlError attribute on the database constructor, which builds this
			// exception from error 60016.
			get { return SqlErrorCode; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RegisterObjectExistsException" /> class.
		/// </summary>
		/// <param name="objectId">
		/// Id of the Object
		/// </param>
	    public RegisterObjectExistsException(string objectId)
			: base(FormatMessage(objectId))
		{
			// The key 0 matches the single placeholder in the message.
			MessageParameters.Add(0, new MessageParameter(0, "ObjectId", objectId));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RegisterObjectExistsException" /> class.
		/// This constructor has attribute SqlExecutorAttribute so that the information is transferred correctly during remoting
		/// </summary>
		/// <param name="ex">
		/// Original exception
		/// </param>
		/// <param name="databaseError">
		/// DB exception error
		/// </param>
	    [SqlError(SqlErrorCode)]
	    public RegisterObjectExistsException(DatabaseException ex, DatabaseError databaseError)
			: this(databaseError.ExtractString("IDObject"))
		{
		}

	    /// <summary>
	    /// Invariant culture keeps the formatting the same on every server locale.
	    /// </summary>
	    private static string FormatMessage(string objectId)
	    {
		    return string.Format(System.Globalization.CultureInfo.InvariantCulture,
			    VmoResources.VMO60016, objectId);
	    }
	}
}
