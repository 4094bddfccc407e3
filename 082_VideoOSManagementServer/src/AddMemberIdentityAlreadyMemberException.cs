using System;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// This class defines the exception 'AddMemberIdentityAlreadyMemberException'.
	/// The AddMemberIdentityAlreadyMemberException is thrown when trying to add a member to a role, but the member already exists in it.
	/// This exception should only be thrown for roles of type User.
	/// (SecuritySubsystem.SQL error code = 60007)
	/// </summary>
	[Serializable]
	public class AddMemberIdentityAlreadyMemberException : SecuritySubsystemException
	{
		/// <summary>
		/// The SQL error code (60007)
		/// </summary>
		public const int SqlErrorCode = 60007;

		/// <summary>
		/// The default error code.
		/// </summary>
		protected override int ErrorCodeDefault
		{
			// Same code as the SqlError attribute on the database constructor, which builds this
			// exception from error 60007.
			get { return SqlErrorCode; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AddMemberIdentityAlreadyMemberException" /> class.
		/// </summary>
		/// <param name="roleName">
		/// Name of the Role
		/// </param>
		/// <param name="identityName">
		/// Name of the Identity
		/// </param>
		public AddMemberIdentityAlreadyMemberException(string roleName, string identityName)
			: base(FormatMessage(roleName, identityName))
		{
			// Parameter keys 0 and 1 follow the placeholder order of the formatted message.
			MessageParameters.Add(0, new MessageParameter(0, "RoleName", roleName));
			MessageParameters.Add(1, new MessageParameter(1, "IdentityName", identityName));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AddMemberIdentityAlreadyMemberException" /> class.
		/// This constructor has attribute SqlExecutorAttribute so that the information is transferred correctly during remoting
		/// </summary>
		/// <param name="ex">
		/// Original exception
		/// </param>
		/// <param name="databaseError">
		/// DB exception error
		/// </param>
	    [SqlError(SqlErrorCode)]
	    public AddMemberIdentityAlreadyMemberException(DatabaseException ex, DatabaseError databaseError)
		    : this(databaseError.ExtractString("RoleName"), databaseError.ExtractString("MemberName"))
	    {
	    }

	    /// <summary>
	    /// Invariant culture keeps the formatting the same on every server locale.
	    /// </summary>
	    private static string FormatMessage(string roleName, string identityName)
	    {
		    return string.Format(System.Globalization.CultureInfo.InvariantCulture,
			    VmoResources.VMO60007, roleName, identityName);
	    }
	}
}
