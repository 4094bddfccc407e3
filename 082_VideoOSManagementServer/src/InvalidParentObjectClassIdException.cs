using System;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// This class defines the exception 'InvalidParentObjectClassIdException'.
	/// The InvalidParentObjectClassIdException is thrown when trying to register an object, but its parent does not have the correct ClassId.
	/// (Security Subsystem Exception.SQL error code = 60019)
	/// </summary>
	[Serializable]
	public class InvalidParentObjectClassIdException : SecuritySubsystemException
	{
		/// <summary>
		/// The SQL error code (60019)
		/// </summary>
		public const int SqlErrorCode = 60019;

		/// <summary>
		/// The default error code.
		/// </summary>
		protected override int ErrorCodeDefault
		{
			// Same code as the SqlError attribute on the database constructor, which builds this
			// exception from error 60019.
			get { return SqlErrorCode; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="InvalidParentObjectClassIdException" /> class.
		/// </summary>
		/// <param name="objectId">
		/// ID of the Object
		/// </param>
		/// <param name="parentId">
		/// ID of the Parent
		/// </param>
	    public InvalidParentObjectClassIdException(string objectId, string parentId) : base(FormatMessage(objectId, parentId))
		{
			// Key order 0 and 1 matches the objectId, parentId placeholders.
			MessageParameters.Add(0, new MessageParameter(0, "ObjectId", objectId));
			MessageParameters.Add(1, new MessageParameter(1, "ParentId", parentId));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="InvalidParentObjectClassIdException" /> class.
		/// This constructor has attribute SqlExecutorAttribute so that the information is transferred correctly during remoting
		/// </summary>
		/// <param name="ex">
		/// Original exception
		/// </param>
		/// <param name="databaseError">
		/// DB exception error
		/// </param>
	    [SqlError(SqlErrorCode)]
	    public InvalidParentObjectClassIdException(DatabaseException ex, DatabaseError databaseError)
			: this(databaseError.ExtractString("IDObject"), databaseError.ExtractString("IDParentObject"))
		{
		}

	    /// <summary>
	    /// Invariant culture keeps the formatting the same on every server locale.
	    /// </summary>
	    private static string FormatMessage(string objectId, string parentId)
	    {
		    return string.Format(System.Globalization.CultureInfo.InvariantCulture,
			    VmoResources.VMO60019, objectId, parentId);
	    }
	}
}
