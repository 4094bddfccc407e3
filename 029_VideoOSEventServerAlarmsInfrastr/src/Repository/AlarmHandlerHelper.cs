/*
 * Maps the current row of a database reader onto an AlarmLine domain object. Both public methods
 * take a reader already positioned on a row and return null when given no reader. They copy each
 * column into its matching property only when the column is not DB null, so absent values keep the
 * AlarmLine defaults. Text columns holding identifiers become Guids, time columns are tagged as
 * UTC, and the ZoneNames column is parsed from JSON.
 */
using System;
using VideoOS.EventServer.Alarms.Domain;
using VideoOS.Utilities.Database;
using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.Infrastructure.Repository
{
    /// <summary>
    /// Holds no state. Each call works only on the reader it is given and returns a new AlarmLine.
    /// </summary>
    public static class AlarmHandlerHelper
    {
        /// <summary>
        /// Reading alarm properties from DB.
        /// </summary>
        /// <param name="reader">Current position database data reader</param>
        /// <returns>AlarmLine object with properties from DB</returns>
        public static AlarmLine ReadAlarmLine(DatabaseDataReader reader)
        {
            // A null reader yields null rather than an exception, so callers must check the
            // result. The reader is not advanced here: the caller owns Read() and the reader's
            // lifetime.
            if (reader != null)
            {
                // Starts from a default AlarmLine. Every column below that is DB null leaves its
                // property at whatever AlarmLine sets by default.
                var row = new AlarmLine();

                // Each column is looked up by name on every access, so only the column names in
                // the query matter, not their order.
                if (!reader.IsDBNull(reader.GetOrdinal("Alarm_T001_ID")))
                    row.LocalId = reader.GetInt32(reader.GetOrdinal("Alarm_T001_ID"));
                if (!reader.IsDBNull(reader.GetOrdinal("AssignedTo")))
                    row.AssignedTo = reader.GetString(reader.GetOrdinal("AssignedTo"));
                if (!reader.IsDBNull(reader.GetOrdinal("State")))
                    row.State = (ushort) reader.GetInt16(reader.GetOrdinal("State"));
                if (!reader.IsDBNull(reader.GetOrdinal("StateName")))
                    row.StateName = reader.GetString(reader.GetOrdinal("StateName"));
                if (!reader.IsDBNull(reader.GetOrdinal("Category")))
                    row.Category = (ushort)reader.GetInt16(reader.GetOrdinal("Category"));
                if (!reader.IsDBNull(reader.GetOrdinal("CategoryName")))
                    row.CategoryName= reader.GetString(reader.GetOrdinal("CategoryName"));
                if (!reader.IsDBNull(reader.GetOrdinal("Location")))
                    row.Location = reader.GetString(reader.GetOrdinal("Location"));
                if (!reader.IsDBNull(reader.GetOrdinal("Description")))
                    row.Description = reader.GetString(reader.GetOrdinal("Description"));
                if (!reader.IsDBNull(reader.GetOrdinal("Id")))
                    row.Id = new Guid(reader.GetString(reader.GetOrdinal("Id")));
                if (!reader.IsDBNull(reader.GetOrdinal("Name")))
                    row.Name = reader.GetString(reader.GetOrdinal("Name"));
                if (!reader.IsDBNull(reader.GetOrdinal("Timestamp")))
                {
                    var time = reader.GetDateTime(reader.GetOrdinal("Timestamp"));
                    // SpecifyKind only relabels the value as UTC without shifting it. A stored
                    // 14:30 stays 14:30, now marked UTC, which relies on the column already
                    // holding UTC time.
                    row.Timestamp = DateTime.SpecifyKind(time, DateTimeKind.Utc);
                }

                if (!reader.IsDBNull(reader.GetOrdinal("Touched")))
                {
                    // The Touched column fills the Modified property, because the database and
                    // domain names differ here.
                    var time = reader.GetDateTime(reader.GetOrdinal("Touched"));
                    row.Modified = DateTime.SpecifyKind(time, DateTimeKind.Utc);
                }
                if (!reader.IsDBNull(reader.GetOrdinal("Type")))
                    row.Type = reader.GetString(reader.GetOrdinal("Type"));
                if (!reader.IsDBNull(reader.GetOrdinal("Priority")))
                    row.Priority = (ushort)reader.GetInt16(reader.GetOrdinal("Priority"));
                if (!reader.IsDBNull(reader.GetOrdinal("PriorityName")))
                    row.PriorityName = reader.GetString(reader.GetOrdinal("PriorityName"));
                if (!reader.IsDBNull(reader.GetOrdinal("Message")))
                    row.Message = reader.GetString(reader.GetOrdinal("Message"));
                if (!reader.IsDBNull(reader.GetOrdinal("CustomTag")))
                    row.CustomTag = reader.GetString(reader.GetOrdinal("CustomTag"));
                if (!reader.IsDBNull(reader.GetOrdinal("SourceName")))
                    row.SourceName = reader.GetString(reader.GetOrdinal("SourceName"));
                // The ObjectId column is what feeds SourceId.
                if (!reader.IsDBNull(reader.GetOrdinal("ObjectId")))
                    row.SourceId = new Guid(reader.GetString(reader.GetOrdinal("ObjectId")));
                if (!reader.IsDBNull(reader.GetOrdinal("VendorName")))
                    row.VendorName = reader.GetString(reader.GetOrdinal("VendorName"));
                if (!reader.IsDBNull(reader.GetOrdinal("RuleType")))
                    row.RuleType = reader.GetString(reader.GetOrdinal("RuleType"));
                if (!reader.IsDBNull(reader.GetOrdinal("RuleId")))
                    row.RuleId = new Guid(reader.GetString(reader.GetOrdinal("RuleId")));
                if (!reader.IsDBNull(reader.GetOrdinal("ObjectValue")))
                    row.ObjectValue = reader.GetString(reader.GetOrdinal("ObjectValue"));
                if (!reader.IsDBNull(reader.GetOrdinal("CameraId")))
                    row.CameraId = new Guid(reader.GetString(reader.GetOrdinal("CameraId")));
                if (!reader.IsDBNull(reader.GetOrdinal("MessageId")))
                    row.MessageId = new Guid(reader.GetString(reader.GetOrdinal("MessageId")));

                // ZoneNames holds a JSON array of strings, so ["Lobby","Gate"] becomes a sequence
                // of two names. A JSON literal null yields a null ZoneNames, and text that is not
                // valid JSON makes Json.NET throw.
                if (!reader.IsDBNull(reader.GetOrdinal("ZoneNames")))
                {
                    var zoneNamesJson = reader.GetString(reader.GetOrdinal("ZoneNames"));
                    row.ZoneNames = JsonConvert.DeserializeObject<System.Collections.Generic.IEnumerable<string>>(zoneNamesJson);
                }

                return row;
            }

            return null;
        }

        /// <summary>
        /// Reading alarm properties from DB.
        /// </summary>
        /// <param name="reader">Current position database data reader</param>
        /// <returns>AlarmLine object with properties from DB</returns>
        public static AlarmLine ReadAlarmLineWithRelatedHardware(DatabaseDataReader reader)
        {
            // Copies the same columns into the same properties as ReadAlarmLine, column for
            // column, including returning null for a null reader. A change to one column mapping
            // has to be made in both methods to keep them in step.
            if (reader != null)
            {
                var row = new AlarmLine();

                if (!reader.IsDBNull(reader.GetOrdinal("Alarm_T001_ID")))
                    row.LocalId = reader.GetInt32(reader.GetOrdinal("Alarm_T001_ID"));
                if (!reader.IsDBNull(reader.GetOrdinal("AssignedTo")))
                    row.AssignedTo = reader.GetString(reader.GetOrdinal("AssignedTo"));
                if (!reader.IsDBNull(reader.GetOrdinal("State")))
                    row.State = (ushort)reader.GetInt16(reader.GetOrdinal("State"));
                if (!reader.IsDBNull(reader.GetOrdinal("StateName")))
                    row.StateName = reader.GetString(reader.GetOrdinal("StateName"));
                if (!reader.IsDBNull(reader.GetOrdinal("Category")))
                    row.Category = (ushort)reader.GetInt16(reader.GetOrdinal("Category"));
                if (!reader.IsDBNull(reader.GetOrdinal("CategoryName")))
                    row.CategoryName = reader.GetString(reader.GetOrdinal("CategoryName"));
                if (!reader.IsDBNull(reader.GetOrdinal("Location")))
                    row.Location = reader.GetString(reader.GetOrdinal("Location"));
                if (!reader.IsDBNull(reader.GetOrdinal("Description")))
                    row.Description = reader.GetString(reader.GetOrdinal("Description"));
                if (!reader.IsDBNull(reader.GetOrdinal("Id")))
                    row.Id = new Guid(reader.GetString(reader.GetOrdinal("Id")));
                if (!reader.IsDBNull(reader.GetOrdinal("Name")))
                    row.Name = reader.GetString(reader.GetOrdinal("Name"));
                // As in ReadAlarmLine, Timestamp and Touched are relabeled as UTC without
                // converting the clock value.
                if (!reader.IsDBNull(reader.GetOrdinal("Timestamp")))
                {
                    var time = reader.GetDateTime(reader.GetOrdinal("Timestamp"));
                    row.Timestamp = DateTime.SpecifyKind(time, DateTimeKind.Utc);
                }

                if (!reader.IsDBNull(reader.GetOrdinal("Touched")))
                {
                    var time = reader.GetDateTime(reader.GetOrdinal("Touched"));
                    row.Modified = DateTime.SpecifyKind(time, DateTimeKind.Utc);
                }
                if (!reader.IsDBNull(reader.GetOrdinal("Type")))
                    row.Type = reader.GetString(reader.GetOrdinal("Type"));
                if (!reader.IsDBNull(reader.GetOrdinal("Priority")))
                    row.Priority = (ushort)reader.GetInt16(reader.GetOrdinal("Priority"));
                if (!reader.IsDBNull(reader.GetOrdinal("PriorityName")))
                    row.PriorityName = reader.GetString(reader.GetOrdinal("PriorityName"));
                if (!reader.IsDBNull(reader.GetOrdinal("Message")))
                    row.Message = reader.GetString(reader.GetOrdinal("Message"));
                if (!reader.IsDBNull(reader.GetOrdinal("CustomTag")))
                    row.CustomTag = reader.GetString(reader.GetOrdinal("CustomTag"));
                if (!reader.IsDBNull(reader.GetOrdinal("SourceName")))
                    row.SourceName = reader.GetString(reader.GetOrdinal("SourceName"));
                // The ObjectId column feeds SourceId, matching ReadAlarmLine.
                if (!reader.IsDBNull(reader.GetOrdinal("ObjectId")))
                    row.SourceId = new Guid(reader.GetString(reader.GetOrdinal("ObjectId")));
                if (!reader.IsDBNull(reader.GetOrdinal("VendorName")))
                    row.VendorName = reader.GetString(reader.GetOrdinal("VendorName"));
                if (!reader.IsDBNull(reader.GetOrdinal("RuleType")))
                    row.RuleType = reader.GetString(reader.GetOrdinal("RuleType"));
                if (!reader.IsDBNull(reader.GetOrdinal("RuleId")))
                    row.RuleId = new Guid(reader.GetString(reader.GetOrdinal("RuleId")));
                if (!reader.IsDBNull(reader.GetOrdinal("ObjectValue")))
                    row.ObjectValue = reader.GetString(reader.GetOrdinal("ObjectValue"));
                if (!reader.IsDBNull(reader.GetOrdinal("CameraId")))
                    row.CameraId = new Guid(reader.GetString(reader.GetOrdinal("CameraId")));
                if (!reader.IsDBNull(reader.GetOrdinal("MessageId")))
                    row.MessageId = new Guid(reader.GetString(reader.GetOrdinal("MessageId")));

                // The JSON array is parsed by Json.NET into a string sequence; a JSON null leaves
                // ZoneNames null.
                if (!reader.IsDBNull(reader.GetOrdinal("ZoneNames")))
                {
                    var zoneNamesJson = reader.GetString(reader.GetOrdinal("ZoneNames"));
                    row.ZoneNames = JsonConvert.DeserializeObject<System.Collections.Generic.IEnumerable<string>>(zoneNamesJson);
                }
                return row;
            }

            return null;
        }
    }
}
