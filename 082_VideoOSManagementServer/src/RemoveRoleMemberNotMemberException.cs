using System;
using System.Linq;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// This class defines the exception 'RemoveRoleMemberNotMemberException'.
	/// The RemoveRoleMemberNotMemberException is thrown when trying to remove a member from a role, but the member does not exist there.
	/// (SecuritySubsystem.SQL error code = 60011)
	/// </summary>
	[Serializable]
	public class RemoveRoleMemberNotMemberException : SecuritySubsystemException
	{
		/// <summary>
		/// The SQL error code (60011)
		/// </summary>
		public const int SqlErrorCode = 60011;

		/// <summary>
		/// The default error code.
		/// </summary>
		protected override int ErrorCodeDefault
		{
			// Same code as the SqlError attribute on the database constructor, which builds this
			// exception from error 60011.
			get { return SqlErrorCode; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RemoveRoleMemberNotMemberException" /> class.
		/// </summary>
		/// <param name="memberSid">
		/// SID of the Member (String)
		/// </param>
	    public RemoveRoleMemberNotMemberException(string memberSid)
			: base(FormatString(memberSid))
		{
			// The key 0 matches the single placeholder in the message.
			MessageParameters.Add(0, new MessageParameter(0, "MemberSid", memberSid));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RemoveRoleMemberNotMemberException" /> class.
		/// This constructor has attribute SqlExecutorAttribute so that the information is transferred correctly during remoting
		/// </summary>
		/// <param name="ex">
		/// Original exception
		/// </param>
		/// <param name="databaseError">
		/// DB exception error
		/// </param>
	    [SqlError(SqlErrorCode)]
	    public RemoveRoleMemberNotMemberException(DatabaseException ex, DatabaseError databaseError)
			: this(databaseError.ExtractString("MemberSid"))
		{
		}

	    /// <summary>
	    /// Invariant culture keeps the formatting the same on every server locale.
	    /// </summary>
	    private static string FormatString(string memberSid)
	    {
		    return string.Format(System.Globalization.CultureInfo.InvariantCulture,
			    VmoResources.VMO60011, memberSid);
	    }
	}
}
