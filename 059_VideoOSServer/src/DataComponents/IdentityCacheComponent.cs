using System;
using System.Collections.Generic;

using VideoOS.Management.Common;
using VideoOS.Utilities.Database;
using VideoOS.Common.Integration;

namespace VideoOS.Server.DataComponents
{
	/// <summary>
	/// Represents identity database access component.
	/// </summary>
	internal sealed class IdentityCacheComponent : VmoResourceComponent, IIdentityCacheDataProvider
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the IdentityCacheComponent class.
		/// </summary>
		public IdentityCacheComponent()
		{
		}

		public IdentityCacheComponent(string connectionString)
			: base(connectionString)
		{
		}

		#endregion

		#region IIdentityCacheComponent Members

		/// <summary>
		/// Reads identity data from database.
		/// </summary>
		/// <param name="sid">SID of requested identity.</param>
		/// <returns>Identity instance with identity data.</returns>
		public Identity ReadIdentity(string sid)
		{
			try
			{
				return Connection.ExecuteRetryable(() =>
					{
						Identity identityResult = null;

						PrepareStoredProcedure("security_read_identity");

						BindSIDType("@SID", sid);

						var reader = ExecuteReader();
						// No row means the SID is not cached, and null is returned rather than an
						// exception.
						if (!reader.Read())
						{
							return null;
						}

						identityResult = IdentityColumns.Bind(reader);

						// A second result set only appears for a group SID, where the procedure
						// also returns the members; that is treated as a configuration error
						// instead of being ignored.
						if (reader.NextResult()) // if read next result then this was a group SID and we hit the members.
						{
							throw new SecurityDatabaseConfigExtraRowsException();
						}

						return identityResult;
					});
			}
			catch (DatabaseException exception)
			{
				MapException(exception);
				throw;
			}
		}

		/// <summary>
		/// Deletes identity data from database.
		/// </summary>
		/// <param name="sid">SID of requested identity.</param>
		public void DeleteIdentity(string sid)
		{
			try
			{
				// Runs through the retry wrapper, so the delete can be sent more than once if an
				// attempt fails.
				Connection.ExecuteRetryable(() =>
					{
						PrepareStoredProcedure("security_delete_identity");

						BindSIDType("@SID", sid);

						ExecuteNonQuery();
					});
			}
			catch (DatabaseException exception)
			{
				MapException(exception);
				throw;
			}
		}

		/// <summary>
		/// Gets the Memberships of all the groups.
		/// </summary>
		/// <returns>The memberships.</returns>
		public Membership[] GetMemberships()
		{
			try
			{
				return Connection.ExecuteRetryable(() =>
					{
						// Created inside the retry lambda so a retry does not keep memberships
						// from a failed attempt.
						var memberships = new List<Membership>();

						PrepareStoredProcedure("security_query_membership");

						var reader = ExecuteReader();
						while (reader.Read())
						{
							memberships.Add(MembershipColumns.Bind(reader));
						}
						// The procedure is expected to return a single result set; any further set
						// is treated as a configuration error.
						if (reader.NextResult())
						{
							throw new SecurityDatabaseConfigExtraRowsException();
						}

						return memberships.ToArray();
					});
			}
			catch (DatabaseException exception)
			{
				MapException(exception);
				throw;
			}
		}

		#endregion IIdentityCacheComponent Members

		/// <summary>
		/// Column bindings for results set from identity stored procedures.
		/// </summary>
		private static class IdentityColumns
		{
			#region Binder instances

			private static DatabaseColumnBinder Sid = new DatabaseColumnBinder("SID");
			private static DatabaseColumnBinder Type = new DatabaseColumnBinder("Type");
			private static DatabaseColumnBinder DisplayName = new DatabaseColumnBinder("DisplayName");
			private static DatabaseColumnBinder Description = new DatabaseColumnBinder("Description");
			private static DatabaseColumnBinder Domain = new DatabaseColumnBinder("Domain");
			private static DatabaseColumnBinder AccountName = new DatabaseColumnBinder("AccountName");
			private static DatabaseColumnBinder DistinguishedName = new DatabaseColumnBinder("DistinguishedName");
			private static DatabaseColumnBinder Deleted = new DatabaseColumnBinder("Deleted");

			#endregion

			#region Methods

			/// <summary>
			/// Description and Domain are nullable columns mapped to empty strings, so callers
			/// never see null for them; the other string columns are read as non-nullable.
			/// </summary>
			public static Identity Bind(DatabaseDataReader reader)
			{
				Identity result = new Identity();

				result.Sid = Sid.GetString(reader, false);
				// The stored byte is cast straight to IdentityType without range checking.
				result.Type = (IdentityType)Type.GetByte(reader); ;
				result.DisplayName = DisplayName.GetString(reader, false);
				result.Description = Description.GetString(reader, true);
				if (result.Description == null)
				{
					result.Description = string.Empty;
				}
				result.Domain = Domain.GetString(reader, true);
				if (result.Domain == null)
				{
					result.Domain = string.Empty;
				}
				result.AccountName = AccountName.GetString(reader, false);
				result.DistinguishedName = DistinguishedName.GetString(reader, false);
				result.Deleted = Deleted.GetBoolean(reader);

				return result;
			}

			#endregion
		}

		/// <summary>
		/// Column bindings for the results set for the identity membership stored procedure.
		/// </summary>
		private static class MembershipColumns
		{
			#region Binder instances

			private static DatabaseColumnBinder Container = new DatabaseColumnBinder("Container");
			private static DatabaseColumnBinder MemberSID = new DatabaseColumnBinder("MemberSID");

			#endregion

			#region Methods

			/// <summary>
			/// Both columns are read as non-nullable strings.
			/// </summary>
			public static Membership Bind(DatabaseDataReader reader)
			{
				return new Membership(
					container: Container.GetString(reader, false),
					memberSid: MemberSID.GetString(reader, false));
			}

			#endregion
		}
	}
}
