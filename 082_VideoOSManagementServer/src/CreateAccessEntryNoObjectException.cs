using System;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// This class defines the exception 'CreateAccessEntryNoObjectException'.
	/// The CreateAccessEntryNoObjectException is thrown when trying to create an ACEAccessEntry without supplying an object.
	/// (SecuritySubsystem.SQL error code = 60021)
	/// </summary>
	[Serializable]
	public class CreateAccessEntryNoObjectException : SecuritySubsystemException
	{
		/// <summary>
		/// The SQL error code (60021)
		/// </summary>
		public const int SqlErrorCode = 60021;

		/// <summary>
		/// The default error code.
		/// </summary>
		protected override int ErrorCodeDefault
		{
			// Same code as the SqlError attribute on the database constructor, which builds this
			// exception from error 60021.
			get { return SqlErrorCode; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CreateAccessEntryNoObjectException" /> class.
		/// </summary>
		/// <param name="objectId">
		/// Id of the object
		/// </param>
	    public CreateAccessEntryNoObjectException(string objectId)
			: base(FormatMessage(objectId))
		{
			// The key 0 matches the single placeholder in the message.
			MessageParameters.Add(0, new MessageParameter(0, "ObjectId", objectId));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CreateAccessEntryNoObjectException" /> class.
		/// This constructor has attribute SqlErrorAttribute so that the information is transferred correctly during remoting
		/// </summary>
		/// <param name="ex">
		/// Original exception
		/// </param>
		/// <param name="databaseError">
		/// DB exception error
		/// </param>
	    [SqlError(SqlErrorCode)]
	    public CreateAccessEntryNoObjectException(DatabaseException ex, DatabaseError databaseError)
			: this(databaseError.ExtractString("IDObject"))
		{
		}

	    /// <summary>
	    /// Invariant culture keeps the formatting the same on every server locale.
	    /// </summary>
	    private static string FormatMessage(string objectId)
	    {
		    return string.Format(System.Globalization.CultureInfo.InvariantCulture,
			    VmoResources.VMO60021, objectId);
	    }
	}
}
