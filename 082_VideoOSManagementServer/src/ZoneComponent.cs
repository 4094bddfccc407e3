/*
 * Stores and reads zones (id, name, location, custom data and last-modified time) through stored
 * procedures. Each call is wrapped in a delegate passed to ExecuteRetryable, so preparation and
 * binding run again on every run. Query results go through ZoneColumns.Bind, and a further result
 * set after the rows raises DatabaseConfigExtraRowsException. Unlike the view layout lookup, a
 * zone id with no row gives null rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    internal class ZoneComponent : GeminiResourceComponent, IZoneComponent
    {
        public Zone[] QueryZones(IGeminiRequestContext requestContext)
        {
            return Connection.ExecuteRetryable(
                () =>
                    {
                        PrepareStoredProcedure("query_zones");

                        DatabaseDataReader reader = ExecuteReader();

                        List<Zone> zones = new List<Zone>();
                        // Every row of the first result set becomes one Zone; with no rows, the
                        // result is an empty array.
                        while (reader.Read())
                        {
                            zones.Add(ZoneColumns.Bind(reader));
                        }

                        if (reader.NextResult())
                        {
                            throw new DatabaseConfigExtraRowsException();
                        }

                        return zones.ToArray();
                    });
        }

        public Zone QueryZone(IGeminiRequestContext requestContext, Guid zoneId)
        {
            return Connection.ExecuteRetryable(
                () =>
                    {
                        PrepareStoredProcedure("query_zone");

                        // Here the zone id is bound with true as the third argument, while the
                        // add, update and remove calls pass false.
                        BindGuidType("@zoneId", zoneId, true);

                        DatabaseDataReader reader = ExecuteReader();

                        if (!reader.Read())
                        {
                            // An unknown zone id yields null, so callers must check the result.
                            return null;
                        }

                        Zone zone = ZoneColumns.Bind(reader);

                        // Only the first row is bound. More rows in the same result set are not
                        // checked; only a further result set raises the exception.
                        if (reader.NextResult())
                        {
                            throw new DatabaseConfigExtraRowsException();
                        }

                        return zone;
                    });
        }

        public void AddZone(IGeminiRequestContext requestContext, Guid zoneId, string name, string location, string customData)
        {
            Connection.ExecuteRetryable(
                () =>
                    {
                        PrepareStoredProcedure("add_zone");

                        BindGuidType("@zoneId", zoneId, false);
                        // Name is bound only on add; UpdateZone binds just the id, location and
                        // custom data.
                        BindNameType("@name", name, false);
                        // Location and custom data go through the max-length string binder with
                        // true as the last argument, just as their readers in ZoneColumns also
                        // pass true.
                        BindStringMax("@location", location, true);
                        BindStringMax("@customData", customData, true);

                        ExecuteNonQuery();
                    });
        }

        public void UpdateZone(IGeminiRequestContext requestContext, Guid zoneId, string location, string customData)
        {
            Connection.ExecuteRetryable(
                () =>
                    {
                        PrepareStoredProcedure("update_zone");

                        BindGuidType("@zoneId", zoneId, false);
                        BindStringMax("@location", location, true);
                        BindStringMax("@customData", customData, true);

                        ExecuteNonQuery();
                    });
        }

        public void RemoveZone(IGeminiRequestContext requestContext, Guid zoneId)
        {
            Connection.ExecuteRetryable(
                () =>
                    {
                        PrepareStoredProcedure("remove_zone");

                        // Removal binds only the zone id, and nothing is read back from the
                        // procedure.
                        BindGuidType("@zoneId", zoneId, false);

                        ExecuteNonQuery();
                    });
        }

        private static class ZoneColumns
        {
            private static DatabaseColumnBinder ZoneId = new DatabaseColumnBinder("ZoneId");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static DatabaseColumnBinder Location = new DatabaseColumnBinder("Location");
            private static DatabaseColumnBinder CustomData = new DatabaseColumnBinder("CustomData");
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");

            public static Zone Bind(DatabaseDataReader reader)
            {
                // The zone id is read with GetGuid2. Each value is read into a local in column
                // order before the Zone is built.
                Guid zoneId = ZoneId.GetGuid2(reader);
                string name = Name.GetString(reader);
                string location = Location.GetString(reader, true);
                string customData = CustomData.GetString(reader, true);
                DateTime lastModified = LastModified.GetDateTime(reader);

                return new Zone
                           {
                               ZoneId = zoneId,
                               Name = name,
                               Location = location,
                               CustomData = customData,
                               LastModified = lastModified
                           };
            }
        }
    }
}
