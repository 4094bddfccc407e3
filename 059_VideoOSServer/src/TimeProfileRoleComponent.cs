/*
 * Reads which roles reference a time profile, either as their default time profile or through
 * permissions that use it. Each static method creates the private component, runs one stored
 * procedure with the time profile id, and disposes the component when the call returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.ManagementServer;
using VideoOS.Utilities.Database;

namespace VideoOS.Server
{
    internal class TimeProfileRole
    {
        internal static Guid[] QueryRolesForDefaultTimeProfile(Guid timeProfileId)
        {
            // Each call gets its own component, and the using block disposes it even when the
            // query throws, so no component outlives one query.
            using (TimeProfileRoleComponent component = new TimeProfileRoleComponent())
            {
                return component.QueryRolesForDefaultTimeProfile(timeProfileId);
            }
        }
        
        internal static Guid[] QueryRolesForPermissionsWithTimeProfile(Guid timeProfileId)
        {
            using (TimeProfileRoleComponent component = new TimeProfileRoleComponent())
            {
                return component.QueryRolesForPermissionsWithTimeProfile(timeProfileId);
            }
        }

        private sealed class TimeProfileRoleComponent : VmoResourceComponent
        {
            internal Guid[] QueryRolesForDefaultTimeProfile(Guid timeProfileId)
            {
                return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("query_roles_for_default_time_profile");

                    BindGuidType("@IDTimeProfile ", timeProfileId);
                    // Rows come back in the order the procedure returns them. No rows yields an
                    // empty array, and duplicate role ids are kept.
                    var reader = ExecuteReader();
                    List<Guid> items = new List<Guid>();
                    while (reader.Read())
                    {
                        items.Add(RolesColumns.Bind(reader));
                    }

                    return items.ToArray();
                });
            }

            internal Guid[] QueryRolesForPermissionsWithTimeProfile(Guid timeProfileId)
            {
                return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("query_roles_for_permissions_with_time_profile");

                    BindGuidType("@IDTimeProfile ", timeProfileId);
                    var reader = ExecuteReader();
                    List<Guid> items = new List<Guid>();
                    while (reader.Read())
                    {
                        items.Add(RolesColumns.Bind(reader));
                    }

                    return items.ToArray();
                });
            }

            private static class RolesColumns
            {
                private static DatabaseColumnBinder RoleId = new DatabaseColumnBinder("IDRole");

                internal static Guid Bind(DatabaseDataReader reader)
                {
                    // Reads the IDRole column as a string and converts it to a Guid.
                    var result = RoleId.GetStringAsGuid(reader);

                    return result;
                }
            }
        }
    }
}
