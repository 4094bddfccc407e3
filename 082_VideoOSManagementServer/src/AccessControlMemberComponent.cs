using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// Handles persistence of AccessControlMembers in the Management database
	/// </summary>
	internal class AccessControlMemberComponent : GeminiResourceComponent, IAccessControlMemberComponent
	{
		/// <summary>
		/// Query for all AccessControlMembers
		/// </summary>
		/// <returns>An array of all AccessControlMember objects</returns>
		public AccessControlMember[] QueryAccessControlMembers(IGeminiRequestContext requestContext, string groupId)
		{
			// The delegate is run by ExecuteRetryable, so it may run more than once. All state it
			// uses, including the result list, is created inside it, so a retry starts fresh.
			return Connection.ExecuteRetryable(delegate
			{
				PrepareStoredProcedure("query_accesscontrol_members");

				// The true flag is passed to every GUID binding in this class; the archive storage
				// component omits it.
				BindGuidType("@groupId", groupId, true);

				DatabaseDataReader reader = ExecuteReader();
				List<AccessControlMember> accessControlMemberList = new List<AccessControlMember>();
				while (reader.Read())
				{
					accessControlMemberList.Add(AccessControlMemberColumns.Bind(reader));
				}

				// The procedure must return exactly one result set. A second set means the query
				// is out of step with this binding and is treated as an error rather than ignored.
				if (reader.NextResult())
				{
					throw new DatabaseConfigExtraRowsException();
				}

				return accessControlMemberList.ToArray();
			});
		}
		/// <summary>
		/// Query for all AccessControlAllMembers
		/// </summary>
		/// <returns>An array of all AccessControlAllMember objects</returns>
		public AccessControlMember[] QueryAccessControlAllMembers(IGeminiRequestContext requestContext)
		{
			return Connection.ExecuteRetryable(delegate
			{
				PrepareStoredProcedure("query_accesscontrol_all_members");

				DatabaseDataReader reader = ExecuteReader();
				List<AccessControlMember> accessControlMemberList = new List<AccessControlMember>();
				while (reader.Read())
				{
					accessControlMemberList.Add(AccessControlMemberColumns.Bind(reader));
				}

				if (reader.NextResult())
				{
					throw new DatabaseConfigExtraRowsException();
				}

				return accessControlMemberList.ToArray();
			});
		}

		/// <summary>
		/// Add an AccessControlMember into the Access Control Table
		/// </summary>
		/// <param name="requestContext"></param>
		/// <param name="groupId">Group the member is added to</param>
		/// <param name="memberId">Member to be added into table</param>
		public void AddAccessControlMember(IGeminiRequestContext requestContext, string groupId, string memberId)
		{
			Connection.ExecuteRetryable(delegate
			{
				PrepareStoredProcedure("add_accesscontrol_member");

				BindGuidType("@groupId", groupId, true);
				BindGuidType("@memberId", memberId, true);

				ExecuteNonQuery();
			});
		}

		/// <summary>
		/// Remove an AccessControlMember from the Access Control Table
		/// </summary>
		/// <param name="requestContext"></param>
		/// <param name="groupId">Group the member is removed from</param>
		/// <param name="memberId">Member to be removed from table</param>
		public void RemoveAccessControlMember(IGeminiRequestContext requestContext, string groupId, string memberId)
		{
			Connection.ExecuteRetryable(delegate
			{
				PrepareStoredProcedure("remove_accesscontrol_member");

				BindGuidType("@groupId", groupId, true);
				BindGuidType("@memberId", memberId, true);

				ExecuteNonQuery();
			});
		}
		/// <summary>
		/// Get the GroupId that this member belongs to
		/// </summary>
		/// <param name="requestContext"></param>
		/// <param name="memberId">Member whose group is looked up</param>
		public string QueryOwningGroupId(IGeminiRequestContext requestContext, string memberId)
		{
			// Only the first row counts as the owning group. When that row exists, the method
			// returns without checking for further result sets.
			return Connection.ExecuteRetryable(delegate
			{
				PrepareStoredProcedure("query_accesscontrol_member_groupid");

				BindGuidType("@memberId", memberId, true);

				DatabaseDataReader reader = ExecuteReader();
				if (reader.Read())
				{
					return reader.GetString(0);
				}

				if (reader.NextResult())
				{
					throw new DatabaseConfigExtraRowsException();
				}
				// No row means the member has no owning group, and the caller gets null.
				return null;
			});

		}

		#region ColumnBindings

		/// <summary>
		/// Static Class holding column name defines
		/// </summary>
		private static class AccessControlMemberColumns
		{
			static private DatabaseColumnBinder GroupId = new DatabaseColumnBinder("groupId");
			static private DatabaseColumnBinder MemberId = new DatabaseColumnBinder("memberId");
			static private DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");

			/// <summary>
			/// Binds AccessControlMember from an active reader.
			/// </summary>
			static public AccessControlMember Bind(DatabaseDataReader reader)
			{
				// The group id is read as a string and then parsed into a Guid, while the member
				// id is read straight as a Guid.
				string groupId = GroupId.GetGuid(reader);
				Guid memberId = MemberId.GetGuid2(reader);

				AccessControlMember acm = new AccessControlMember()
				{
					GroupId = new Guid(groupId),
					MemberId = memberId,
					LastModified = LastModified.GetDateTime(reader, true, DateTime.UtcNow)
				};

				return acm;
			}
		}

		#endregion
	}
}
