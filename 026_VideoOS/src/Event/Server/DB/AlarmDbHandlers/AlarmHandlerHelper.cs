/*
 * Turns the current row of a SqlDataReader into an AlarmLine. Both methods read the same columns
 * in the same way: each column is looked up by name, skipped when it holds DBNull so the AlarmLine
 * keeps its default, and otherwise copied, with small integer codes cast to ushort, id strings
 * parsed into Guid and date columns marked as UTC. The caller owns the reader and must have
 * advanced it with Read first; a null reader yields null.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using VideoOS.EventServer.DB;
using VideoOS.EventServer.Utils;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.Event.Server.WebService.Alarm;

namespace VideoOS.Event.Server.DB.AlarmDbHandlers
{
    /// <summary>
    /// Handles the incomming reader.
    /// </summary>
    public static class AlarmHandlerHelper
    {
        /// <summary>
        /// The suppression covers the long run of independent null checks, one per column, which
        /// drives up the complexity metric.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public static AlarmLine ReadAlarmLine(SqlDataReader reader)
        {
            // A null reader returns null rather than throwing, so callers need to check the
            // result.
            if (reader != null)
            {
                // A new AlarmLine per call; any field whose column is NULL stays at the default
                // AlarmLine gives it.
                var alarmLine = new AlarmLine();

                // Every column named in this method must exist in the result set: GetOrdinal
                // throws IndexOutOfRangeException for an unknown name, even where the value would
                // have been NULL.
                if (!reader.IsDBNull(reader.GetOrdinal("Alarm_T001_ID")))
                {
                    alarmLine.LocalId = reader.GetInt32(reader.GetOrdinal("Alarm_T001_ID"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("AssignedTo")))
                {
                    alarmLine.AssignedTo = reader.GetString(reader.GetOrdinal("AssignedTo"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("State")))
                {
                    // State, Category and Priority are read as Int16 and cast to ushort; values
                    // from 0 to 32767 carry over unchanged, so a stored 4 stays 4.
                    alarmLine.State = (ushort)reader.GetInt16(reader.GetOrdinal("State"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("StateName")))
                {
                    alarmLine.StateName = reader.GetString(reader.GetOrdinal("StateName"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("Category")))
                {
                    alarmLine.Category = (ushort)reader.GetInt16(reader.GetOrdinal("Category"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("CategoryName")))
                {
                    alarmLine.CategoryName = reader.GetString(reader.GetOrdinal("CategoryName"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("Location")))
                {
                    alarmLine.Location = reader.GetString(reader.GetOrdinal("Location"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("Description")))
                {
                    alarmLine.Description = reader.GetString(reader.GetOrdinal("Description"));
                }
                // Id, ObjectId, CameraId and MessageId are stored as strings; new Guid throws
                // FormatException for a string that is not a GUID, and that exception leaves this
                // method.
                if (!reader.IsDBNull(reader.GetOrdinal("Id")))
                {
                    alarmLine.Id = new Guid(reader.GetString(reader.GetOrdinal("Id")));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("Name")))
                {
                    alarmLine.Name = reader.GetString(reader.GetOrdinal("Name"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("Timestamp")))
                {
                    // SpecifyKind relabels the value as UTC without shifting it, so a stored 10:00
                    // stays 10:00 with Kind Utc; this relies on the stored values already being
                    // UTC.
                    var timestamp = reader.GetDateTime(reader.GetOrdinal("Timestamp"));
                    alarmLine.Timestamp = DateTime.SpecifyKind(timestamp, DateTimeKind.Utc);
                }
                if (!reader.IsDBNull(reader.GetOrdinal("Touched")))
                {
                    // Touched fills Modified, with the same UTC relabeling as Timestamp.
                    var touched = reader.GetDateTime(reader.GetOrdinal("Touched"));
                    alarmLine.Modified = DateTime.SpecifyKind(touched, DateTimeKind.Utc);
                }
                if (!reader.IsDBNull(reader.GetOrdinal("Type")))
                {
                    alarmLine.Type = reader.GetString(reader.GetOrdinal("Type"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("Priority")))
                {
                    alarmLine.Priority = (ushort)reader.GetInt16(reader.GetOrdinal("Priority"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("PriorityName")))
                {
                    alarmLine.PriorityName = reader.GetString(reader.GetOrdinal("PriorityName"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("Message")))
                {
                    alarmLine.Message = reader.GetString(reader.GetOrdinal("Message"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("CustomTag")))
                {
                    alarmLine.CustomTag = reader.GetString(reader.GetOrdinal("CustomTag"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("SourceName")))
                {
                    alarmLine.SourceName = reader.GetString(reader.GetOrdinal("SourceName"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("ObjectId")))
                {
                    // The ObjectId column fills SourceId.
                    alarmLine.SourceId = new Guid(reader.GetString(reader.GetOrdinal("ObjectId")));
                }

                if (!reader.IsDBNull(reader.GetOrdinal("VendorName")))
                {
                    alarmLine.VendorName = reader.GetString(reader.GetOrdinal("VendorName"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("RuleType")))
                {
                    alarmLine.RuleType = reader.GetString(reader.GetOrdinal("RuleType"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("ObjectValue")))
                {
                    alarmLine.ObjectValue = reader.GetString(reader.GetOrdinal("ObjectValue"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("CameraId")))
                {
                    alarmLine.CameraId = new Guid(reader.GetString(reader.GetOrdinal("CameraId")));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("MessageId")))
                {
                    alarmLine.MessageId = new Guid(reader.GetString(reader.GetOrdinal("MessageId")));
                }

                // Returned even when every column was NULL, so a non-null reader always produces
                // an AlarmLine.
                return alarmLine;
            }

            return null;
        }

        /// <summary>
        /// Reads the same columns with the same null checks, casts and UTC handling as
        /// ReadAlarmLine and gives the same AlarmLine for the same row, so the result set must hold
        /// all of those columns as well.
        /// </summary>
        public static AlarmLine ReadAlarmLineWithRelatedHardware(SqlDataReader reader)
        {
            if (reader != null)
            {
                var alarmLine = new AlarmLine();

                // As above, a column missing from the result set makes GetOrdinal throw here
                // rather than leaving the field empty.
                if (!reader.IsDBNull(reader.GetOrdinal("Alarm_T001_ID")))
                {
                    alarmLine.LocalId = reader.GetInt32(reader.GetOrdinal("Alarm_T001_ID"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("AssignedTo")))
                {
                    alarmLine.AssignedTo = reader.GetString(reader.GetOrdinal("AssignedTo"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("State")))
                {
                    // Int16 to ushort cast, same as in ReadAlarmLine.
                    alarmLine.State = (ushort)reader.GetInt16(reader.GetOrdinal("State"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("StateName")))
                {
                    alarmLine.StateName = reader.GetString(reader.GetOrdinal("StateName"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("Category")))
                {
                    alarmLine.Category = (ushort)reader.GetInt16(reader.GetOrdinal("Category"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("CategoryName")))
                {
                    alarmLine.CategoryName = reader.GetString(reader.GetOrdinal("CategoryName"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("Location")))
                {
                    alarmLine.Location = reader.GetString(reader.GetOrdinal("Location"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("Description")))
                {
                    alarmLine.Description = reader.GetString(reader.GetOrdinal("Description"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("Id")))
                {
                    // A non-GUID string here throws FormatException out of the method.
                    alarmLine.Id = new Guid(reader.GetString(reader.GetOrdinal("Id")));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("Name")))
                {
                    alarmLine.Name = reader.GetString(reader.GetOrdinal("Name"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("Timestamp")))
                {
                    // Relabeled as UTC without conversion, like Touched below.
                    var timestamp = reader.GetDateTime(reader.GetOrdinal("Timestamp"));
                    alarmLine.Timestamp = DateTime.SpecifyKind(timestamp, DateTimeKind.Utc);
                }
                if (!reader.IsDBNull(reader.GetOrdinal("Touched")))
                {
                    var touched = reader.GetDateTime(reader.GetOrdinal("Touched"));
                    alarmLine.Modified = DateTime.SpecifyKind(touched, DateTimeKind.Utc);
                }
                if (!reader.IsDBNull(reader.GetOrdinal("Type")))
                {
                    alarmLine.Type = reader.GetString(reader.GetOrdinal("Type"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("Priority")))
                {
                    alarmLine.Priority = (ushort)reader.GetInt16(reader.GetOrdinal("Priority"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("PriorityName")))
                {
                    alarmLine.PriorityName = reader.GetString(reader.GetOrdinal("PriorityName"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("Message")))
                {
                    alarmLine.Message = reader.GetString(reader.GetOrdinal("Message"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("CustomTag")))
                {
                    alarmLine.CustomTag = reader.GetString(reader.GetOrdinal("CustomTag"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("SourceName")))
                {
                    alarmLine.SourceName = reader.GetString(reader.GetOrdinal("SourceName"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("ObjectId")))
                {
                    // ObjectId again maps to SourceId.
                    alarmLine.SourceId = new Guid(reader.GetString(reader.GetOrdinal("ObjectId")));
                }

                if (!reader.IsDBNull(reader.GetOrdinal("VendorName")))
                {
                    alarmLine.VendorName = reader.GetString(reader.GetOrdinal("VendorName"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("RuleType")))
                {
                    alarmLine.RuleType = reader.GetString(reader.GetOrdinal("RuleType"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("ObjectValue")))
                {
                    alarmLine.ObjectValue = reader.GetString(reader.GetOrdinal("ObjectValue"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("CameraId")))
                {
                    alarmLine.CameraId = new Guid(reader.GetString(reader.GetOrdinal("CameraId")));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("MessageId")))
                {
                    alarmLine.MessageId = new Guid(reader.GetString(reader.GetOrdinal("MessageId")));
                }

                return alarmLine;
            }

            // Null only for a null reader.
            return null;
        }
    }
}
