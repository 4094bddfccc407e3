using System;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// This class defines the exception 'RegisterObjectNoClassException'.
	/// The RegisterObjectNoClassException is thrown when trying to register an object, but the class Id does not exist
	/// (SecuritySubsystem.SQL error code = 60017)
	/// </summary>
	[Serializable]
	public class RegisterObjectNoClassException : SecuritySubsystemException
	{
		/// <summary>
		/// The SQL error code (60017)
		/// </summary>
		public const int SqlErrorCode = 60017;

		/// <summary>
		/// The default error code.
		/// </summary>
		protected override int ErrorCodeDefault
		{
			// Same code as the SqlError attribute on the database constructor, which builds this
			// exception from error 60017.
			get { return SqlErrorCode; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RegisterObjectNoClassException" /> class.
		/// </summary>
		/// <param name="classId">
		/// Id of the Class
		/// </param>
	    public RegisterObjectNoClassException(string classId)
			: base(FormatMessage(classId))
		{
			// The key 0 matches the single placeholder in the message.
			MessageParameters.Add(0, new MessageParameter(0, "ClassId", classId));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RegisterObjectNoClassException" /> class.
		/// This constructor has attribute SqlExecutorAttribute so that the information is transferred correctly during remoting
		/// </summary>
		/// <param name="ex">
		/// Original exception
		/// </param>
		/// <param name="databaseError">
		/// DB exception error
		/// </param>
	    [SqlError(SqlErrorCode)]
	    public RegisterObjectNoClassException(DatabaseException ex, DatabaseError databaseError)
			: this(databaseError.ExtractString("IDClass"))
		{
		}

	    /// <summary>
	    /// Invariant culture keeps the formatting the same on every server locale.
	    /// </summary>
	    private static string FormatMessage(string classId)
	    {
		    return string.Format(System.Globalization.CultureInfo.InvariantCulture,
			    VmoResources.VMO60017, classId);
	    }
	}
}
