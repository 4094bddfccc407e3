/*
 * Builds the alarm field catalog: for each Target it registers a serializable descriptor giving
 * the field's value type and a database descriptor giving the table, column, filter expression and
 * order name behind it. Both collections come from DataFieldManager and are keyed by the same
 * Target, so fields are registered in pairs, and a field added to one map needs a matching entry
 * in the other. Fields come from the alarm table, the event header table, several joined tables
 * (rule, object, source, vendor, zone) and the [Central].[Alarms] table.
 */
using System;
using VideoOS.EventServer.Common.Domain.Communication;

namespace VideoOS.EventServer.Alarms.Infrastructure
{
    public class AlarmDataFieldManager : DataFieldManager
    {
        /// <summary>
        /// Adds the entries one Target at a time. Each pair uses the same Target value as its key,
        /// and the descriptor also stores it as its own Target, so all three must stay in step when
        /// a field is added or renamed.
        /// </summary>
        protected override void CreateDescriptors()
        {
            Descriptors.Add(Target.AlarmId, new AlarmDataField(Target.AlarmId, typeof(int)));
            // The arguments are table, column, filter expression and order name: AlarmId is
            // filtered as CA.[Alarm_T001_ID] and ordered by the bare [Alarm_T001_ID], and the
            // descriptor above types it as int.
            DbDescriptors.Add(Target.AlarmId, new AlarmDbDataField("[Central].[Alarm_T001]", "[Alarm_T001_ID]", "CA.[Alarm_T001_ID]", "[Alarm_T001_ID]"));

            Descriptors.Add(Target.AlarmAssignedTo, new AlarmDataField(Target.AlarmAssignedTo, typeof(string)));
            DbDescriptors.Add(
                Target.AlarmAssignedTo,
                new AlarmDbDataField("[Central].[Alarm_T001]", "[AssignedTo]", "CA.[AssignedTo]", "[AssignedTo]"));

            Descriptors.Add(Target.AlarmState, new AlarmDataField(Target.AlarmState, typeof(int)));
            DbDescriptors.Add(Target.AlarmState, new AlarmDbDataField("[Central].[Alarm_T001]", "[State]", "CA.[State]", "[State]"));

            Descriptors.Add(Target.AlarmStateName, new AlarmDataField(Target.AlarmStateName, typeof(string)));
            DbDescriptors.Add(
                Target.AlarmStateName,
                new AlarmDbDataField("[Central].[Alarm_T001]", "[StateName]", "CA.[StateName]", "[StateName]"));

            Descriptors.Add(Target.AlarmCategory, new AlarmDataField(Target.AlarmCategory, typeof(int)));
            DbDescriptors.Add(
                Target.AlarmCategory,
                new AlarmDbDataField("[Central].[Alarm_T001]", "[Category]", "CA.[Category]", "[Category]"));

            Descriptors.Add(Target.AlarmCategoryName, new AlarmDataField(Target.AlarmCategoryName, typeof(string)));
            DbDescriptors.Add(
                Target.AlarmCategoryName,
                new AlarmDbDataField(
                    "[Central].[Alarm_T001]",
                    "[CategoryName]",
                    "CA.[CategoryName]",
                    "[CategoryName]"));

            Descriptors.Add(Target.AlarmLocation, new AlarmDataField(Target.AlarmLocation, typeof(string)));
            DbDescriptors.Add(
                Target.AlarmLocation,
                new AlarmDbDataField("[Central].[Alarm_T001]", "[Location]", "CA.[Location]", "[Location]"));

            Descriptors.Add(Target.AlarmDescription, new AlarmDataField(Target.AlarmDescription, typeof(string)));
            DbDescriptors.Add(
                Target.AlarmDescription,
                new AlarmDbDataField("[Central].[Alarm_T001]", "[Description]", "CA.[Description]", "[Description]"));

            // From here the fields come from the event header table; EventHeader maps to its
            // [Name] column, not to a column called EventHeader.
            Descriptors.Add(Target.EventHeader, new AlarmDataField(Target.EventHeader, typeof(string)));
            DbDescriptors.Add(
                Target.EventHeader,
                new AlarmDbDataField(
                    "[Central].[T001_EventHeader_T002]",
                    "[Name]",
                    "CA.[Name]",
                    "[Name]"));

            // The descriptor type is DateTime, matching the [Timestamp] column; AlarmTouched
            // further down is the only other DateTime field.
            Descriptors.Add(Target.EventHeaderTimestamp, new AlarmDataField(Target.EventHeaderTimestamp, typeof(DateTime)));
            DbDescriptors.Add(
                Target.EventHeaderTimestamp,
                new AlarmDbDataField(
                    "[Central].[T001_EventHeader_T002]",
                    "[Timestamp]",
                    "CA.[Timestamp]",
                    "[Timestamp]"));

            Descriptors.Add(Target.EventHeaderType, new AlarmDataField(Target.EventHeaderType, typeof(string)));
            // The filter expression wraps the column in COALESCE, so a NULL Type is filtered as an
            // empty string, e.g. a comparison with '' matches rows whose Type is NULL; ordering
            // still uses the plain [Type] column.
            DbDescriptors.Add(
                Target.EventHeaderType,
                new AlarmDbDataField(
                    "[Central].[T001_EventHeader_T002]",
                    "[Type]",
                    "  COALESCE( CA.[Type], '') ",
                    "[Type]"));

            Descriptors.Add(Target.EventHeaderPriority, new AlarmDataField(Target.EventHeaderPriority, typeof(int)));
            DbDescriptors.Add(
                Target.EventHeaderPriority,
                new AlarmDbDataField("[Central].[T001_EventHeader_T002]", "[Priority]", "CA.[Priority]", "[Priority]"));

            Descriptors.Add(Target.EventHeaderPriorityName, new AlarmDataField(Target.EventHeaderPriorityName, typeof(string)));
            DbDescriptors.Add(
                Target.EventHeaderPriorityName,
                new AlarmDbDataField(
                    "[Central].[T001_EventHeader_T002]",
                    "[PriorityName]",
                    "CA.[PriorityName]",
                    "[PriorityName]"));

            Descriptors.Add(Target.EventHeaderMessage, new AlarmDataField(Target.EventHeaderMessage, typeof(string)));
            // Same NULL-to-empty-string handling as for Type, applied to [Message].
            DbDescriptors.Add(
                Target.EventHeaderMessage,
                new AlarmDbDataField(
                    "[Central].[T001_EventHeader_T002]",
                    "[Message]",
                    " COALESCE( CA.[Message], '') ",
                    "[Message]"));

            Descriptors.Add(Target.EventHeaderCustomTag, new AlarmDataField(Target.EventHeaderCustomTag, typeof(string)));
            DbDescriptors.Add(
                Target.EventHeaderCustomTag,
                new AlarmDbDataField(
                    "[Central].[T001_EventHeader_T002]",
                    "[CustomTag]",
                    "CA.[CustomTag]",
                    "[CustomTag]"));

            Descriptors.Add(Target.EventHeaderRuleType, new AlarmDataField(Target.EventHeaderRuleType, typeof(string)));
            // The table column is [Type], but the filter and order names use RuleType, so the row
            // source reached through CA exposes this column under a different name; COALESCE again
            // turns NULL into ''.
            DbDescriptors.Add(
                Target.EventHeaderRuleType,
                new AlarmDbDataField("[Central].[T006_Rule_T007]", "[Type]", " COALESCE( CA.[RuleType], '')", "[RuleType]"));

            Descriptors.Add(Target.EventHeaderObjectValue, new AlarmDataField(Target.EventHeaderObjectValue, typeof(string)));
            // As with the rule type, the column [Value] is referenced as ObjectValue for filtering
            // and ordering; the source and vendor [Name] columns below become SourceName and
            // VendorName the same way.
            DbDescriptors.Add(
                Target.EventHeaderObjectValue,
                new AlarmDbDataField("[Central].[T014_Object_T015]", "[Value]", "CA.[ObjectValue]", "[ObjectValue]"));

            Descriptors.Add(Target.EventHeaderSource, new AlarmDataField(Target.EventHeaderSource, typeof(string)));
            DbDescriptors.Add(
                Target.EventHeaderSource,
                new AlarmDbDataField("[Central].[T002_Source_T003]", "[Name]", "CA.[SourceName]", "[SourceName]"));

            Descriptors.Add(Target.EventHeaderVendorName, new AlarmDataField(Target.EventHeaderVendorName, typeof(string)));
            DbDescriptors.Add(
                Target.EventHeaderVendorName,
                new AlarmDbDataField("[Central].[T001_Vendor_T033]", "[Name]", "CA.[VendorName]", "[VendorName]"));

            // Alarms

            Descriptors.Add(Target.AlarmObjectId, new AlarmDataField(Target.AlarmObjectId, typeof(string)));
            DbDescriptors.Add(
                Target.AlarmObjectId,
                new AlarmDbDataField("[Central].[Alarms]", "[ObjectId]", "CA.[ObjectId]", "[ObjectId]"));

            Descriptors.Add(Target.AlarmTouched, new AlarmDataField(Target.AlarmTouched, typeof(DateTime)));
            DbDescriptors.Add(Target.AlarmTouched, new AlarmDbDataField("[Central].[Alarms]", "[Touched]", "CA.[Touched]", "[Touched]"));

            Descriptors.Add(Target.AlarmIdString, new AlarmDataField(Target.AlarmIdString, typeof(string)));
            // AlarmIdString is distinct from the int AlarmId at the top: it reads the string [Id]
            // column of [Central].[Alarms].
            DbDescriptors.Add(Target.AlarmIdString, new AlarmDbDataField("[Central].[Alarms]", "[Id]", "CA.[Id]", "[Id]"));

            Descriptors.Add(Target.AlarmZoneNames, new AlarmDataField(Target.AlarmZoneNames, typeof(string)));
            // This is the only field filtered through the CZ alias instead of CA, and its order
            // name [ZoneNames] is plural while the column is [ZoneName].
            DbDescriptors.Add(Target.AlarmZoneNames, new AlarmDbDataField("[Central].[T036_Zone_T037]", "[ZoneName]", "CZ.[ZoneName]", "[ZoneNames]"));
        }
    }
}
