using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;

using VideoOS.Common.Integration;
using VideoOS.Management.Common;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The identity cache in the database: read, delete and memberships through the procedures that
    /// 059's identity cache component calls; the directory synchronization's update and the cleanup
    /// through procedures of this build's own (the schema is not in the tree).
    /// </summary>
    internal sealed class IdentityCacheComponent : GeminiResourceComponent, IIdentityCacheComponent
    {
        public Identity ReadIdentity(string sid)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_read_identity");
                BindSIDType("@SID", sid);

                var reader = ExecuteReader();
                // No row: the SID is not cached.
                if (!reader.Read())
                {
                    return null;
                }

                Identity identity = IdentityColumns.Bind(reader);

                // A group SID also returns its members as a second result set.
                if (reader.NextResult())
                {
                    throw new SecurityDatabaseConfigExtraRowsException();
                }
                return identity;
            });
        }

        public Membership[] GetMemberships()
        {
            return Connection.ExecuteRetryable(() =>
            {
                var memberships = new List<Membership>();

                PrepareStoredProcedure("security_query_membership");

                var reader = ExecuteReader();
                while (reader.Read())
                {
                    memberships.Add(new Membership(MembershipColumns.Container.GetString(reader, false), MembershipColumns.MemberSid.GetString(reader, false)));
                }
                if (reader.NextResult())
                {
                    throw new SecurityDatabaseConfigExtraRowsException();
                }
                return memberships.ToArray();
            });
        }

        /// <summary>
        /// isAdSync is not bound: security_delete_identity takes the SID only.
        /// </summary>
        public void DeleteIdentity(string sid, bool isAdSync)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_delete_identity");
                BindSIDType("@SID", sid);
                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// The identity and, with updateMembers, one batch of its members as
        /// &lt;Identities&gt;&lt;Identity SID Type DisplayName Description Domain AccountName DistinguishedName/&gt;&lt;/Identities&gt;
        /// (the columns security_read_identity returns) and the failing domains as &lt;Ids&gt;.
        /// security_update_identity is this build's own procedure name; it returns whether the cache changed.
        /// </summary>
        public bool UpdateIdentity(Identity identity, bool updateMembers, ICollection<Identity> membersList, DateTime currentUtcTime, bool finalCall, ref bool initialCall, ICollection<string> failingDomains)
        {
            bool isInitialCall = initialCall;
            bool changed = Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_update_identity");
                BindXml("@Identity", IdentitiesXml(new[] { identity }), false);
                BindBoolean("@UpdateMembers", updateMembers);
                BindXml("@Members", updateMembers ? IdentitiesXml(membersList ?? new Identity[0]) : null, true);
                BindDateTime("@CurrentTime", currentUtcTime);
                BindBoolean("@InitialCall", isInitialCall);
                BindBoolean("@FinalCall", finalCall);
                BindArrayAsXml("@FailingDomains", failingDomains?.ToArray());

                object result = ExecuteScalar();
                return result is bool && (bool)result;
            });
            initialCall = false;
            return changed;
        }

        /// <summary>
        /// security_cleanup_deleted_identities is this build's own procedure name.
        /// </summary>
        public void CleanupDeletedIdentities(int expiryDay)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_cleanup_deleted_identities");
                BindInt("@ExpiryDays", expiryDay);
                ExecuteNonQuery();
            });
        }

        private static string IdentitiesXml(IEnumerable<Identity> identities)
        {
            return new XElement("Identities", identities.Select(i => new XElement("Identity",
                new XAttribute("SID", i.Sid ?? string.Empty), new XAttribute("Type", (int)i.Type),
                new XAttribute("DisplayName", i.DisplayName ?? string.Empty), new XAttribute("Description", i.Description ?? string.Empty),
                new XAttribute("Domain", i.Domain ?? string.Empty), new XAttribute("AccountName", i.AccountName ?? string.Empty),
                new XAttribute("DistinguishedName", i.DistinguishedName ?? string.Empty)))).ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// The columns of security_read_identity's result set (as 059 binds them).
        /// </summary>
        private static class IdentityColumns
        {
            private static DatabaseColumnBinder Sid = new DatabaseColumnBinder("SID");
            private static DatabaseColumnBinder Type = new DatabaseColumnBinder("Type");
            private static DatabaseColumnBinder DisplayName = new DatabaseColumnBinder("DisplayName");
            private static DatabaseColumnBinder Description = new DatabaseColumnBinder("Description");
            private static DatabaseColumnBinder Domain = new DatabaseColumnBinder("Domain");
            private static DatabaseColumnBinder AccountName = new DatabaseColumnBinder("AccountName");
            private static DatabaseColumnBinder DistinguishedName = new DatabaseColumnBinder("DistinguishedName");
            private static DatabaseColumnBinder Deleted = new DatabaseColumnBinder("Deleted");

            public static Identity Bind(DatabaseDataReader reader)
            {
                return new Identity
                {
                    Sid = Sid.GetString(reader, false),
                    Type = (IdentityType)Type.GetByte(reader),
                    DisplayName = DisplayName.GetString(reader, false),
                    Description = Description.GetString(reader, true) ?? string.Empty,
                    Domain = Domain.GetString(reader, true) ?? string.Empty,
                    AccountName = AccountName.GetString(reader, false),
                    DistinguishedName = DistinguishedName.GetString(reader, false),
                    Deleted = Deleted.GetBoolean(reader)
                };
            }
        }

        private static class MembershipColumns
        {
            public static DatabaseColumnBinder Container = new DatabaseColumnBinder("Container");
            public static DatabaseColumnBinder MemberSid = new DatabaseColumnBinder("MemberSID");
        }
    }
}
