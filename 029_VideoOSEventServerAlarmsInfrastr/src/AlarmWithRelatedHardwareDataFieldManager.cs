/*
 * Defines the field catalogue for alarm queries: for each Target it registers the .NET value type
 * and the database table and column behind it. The base DataFieldManager constructor calls
 * CreateDescriptors, so both dictionaries are filled once Instance is first read. FilterConverter
 * later reads column names from these entries to build WHERE and ORDER BY text. Every target
 * except LocalId maps to the [Central].[Alarms] source, and LocalId maps to
 * [Central].[Alarm_T001].
 */
using System;
using VideoOS.EventServer.Common.Domain.Communication;

namespace VideoOS.EventServer.Alarms.Infrastructure
{
    public class AlarmWithRelatedHardwareDataFieldManager : DataFieldManager
    {
        /// <summary>
        /// Backing field for Instance, null until the first read.
        /// </summary>
        private static AlarmWithRelatedHardwareDataFieldManager _instance;
        /// <summary>
        /// Creates the manager on first access and returns that same object afterwards, so in the
        /// usual case the descriptor tables are built once.
        /// </summary>
        public static AlarmWithRelatedHardwareDataFieldManager Instance =>
            _instance ?? (_instance = new AlarmWithRelatedHardwareDataFieldManager());


        /// <summary>
        /// Runs from the base constructor, before any constructor body of this class, so it should
        /// rely only on the inherited dictionaries. Dictionary.Add throws on a repeated Target, so
        /// registering a target twice makes building Instance fail.
        /// </summary>
        protected override void CreateDescriptors()
        {
            Descriptors.Add(Target.LocalId, new AlarmDataField(Target.LocalId, typeof(Int32)));
            // The last three arguments are identical in every entry, so whichever of them supplies
            // the filter name or the order name, queries use the same bracketed column. For
            // LocalId that column is [Alarm_T001_ID] in a separate table.
            DbDescriptors.Add(Target.LocalId, new AlarmDbDataField("[Central].[Alarm_T001]", "[Alarm_T001_ID]", "[Alarm_T001_ID]", "[Alarm_T001_ID]"));
            Descriptors.Add(Target.AssignedTo, new AlarmDataField(Target.AssignedTo, typeof(String)));
            DbDescriptors.Add(Target.AssignedTo, new AlarmDbDataField("[Central].[Alarms]", "[AssignedTo]", "[AssignedTo]", "[AssignedTo]"));
            Descriptors.Add(Target.State, new AlarmDataField(Target.State, typeof(Int32)));
            DbDescriptors.Add(Target.State, new AlarmDbDataField("[Central].[Alarms]", "[State]", "[State]", "[State]"));
            Descriptors.Add(Target.StateName, new AlarmDataField(Target.StateName, typeof(String)));
            DbDescriptors.Add(Target.StateName, new AlarmDbDataField("[Central].[Alarms]", "[StateName]", "[StateName]", "[StateName]"));
            Descriptors.Add(Target.Category, new AlarmDataField(Target.Category, typeof(Int32)));
            DbDescriptors.Add(Target.Category, new AlarmDbDataField("[Central].[Alarms]", "[Category]", "[Category]", "[Category]"));
            Descriptors.Add(Target.CategoryName, new AlarmDataField(Target.CategoryName, typeof(String)));
            DbDescriptors.Add(Target.CategoryName, new AlarmDbDataField("[Central].[Alarms]", "[CategoryName]", "[CategoryName]", "[CategoryName]"));
            Descriptors.Add(Target.Location, new AlarmDataField(Target.Location, typeof(String)));
            DbDescriptors.Add(Target.Location, new AlarmDbDataField("[Central].[Alarms]", "[Location]", "[Location]", "[Location]"));
            Descriptors.Add(Target.Description, new AlarmDataField(Target.Description, typeof(String)));
            DbDescriptors.Add(Target.Description, new AlarmDbDataField("[Central].[Alarms]", "[Description]", "[Description]", "[Description]"));
            Descriptors.Add(Target.Name, new AlarmDataField(Target.Name, typeof(String)));
            DbDescriptors.Add(Target.Name, new AlarmDbDataField("[Central].[Alarms]", "[Name]", "[Name]", "[Name]"));
            // When no sort order is given, FilterConverter.ConvertOrder sorts by this target's
            // column, [Timestamp], descending, so removing this pair breaks the default ordering.
            Descriptors.Add(Target.TimeStamp, new AlarmDataField(Target.TimeStamp, typeof(DateTime)));
            DbDescriptors.Add(Target.TimeStamp, new AlarmDbDataField("[Central].[Alarms]", "[Timestamp]", "[Timestamp]", "[Timestamp]"));
            Descriptors.Add(Target.Type, new AlarmDataField(Target.Type, typeof(String)));
            DbDescriptors.Add(Target.Type, new AlarmDbDataField("[Central].[Alarms]", "[Type]", "[Type]", "[Type]"));
            Descriptors.Add(Target.Priority, new AlarmDataField(Target.Priority, typeof(Int32)));
            DbDescriptors.Add(Target.Priority, new AlarmDbDataField("[Central].[Alarms]", "[Priority]", "[Priority]", "[Priority]"));
            Descriptors.Add(Target.PriorityName, new AlarmDataField(Target.PriorityName, typeof(String)));
            DbDescriptors.Add(Target.PriorityName, new AlarmDbDataField("[Central].[Alarms]", "[PriorityName]", "[PriorityName]", "[PriorityName]"));
            Descriptors.Add(Target.Message, new AlarmDataField(Target.Message, typeof(String)));
            DbDescriptors.Add(Target.Message, new AlarmDbDataField("[Central].[Alarms]", "[Message]", "[Message]", "[Message]"));
            Descriptors.Add(Target.CustomTag, new AlarmDataField(Target.CustomTag, typeof(String)));
            DbDescriptors.Add(Target.CustomTag, new AlarmDbDataField("[Central].[Alarms]", "[CustomTag]", "[CustomTag]", "[CustomTag]"));
            Descriptors.Add(Target.RuleType, new AlarmDataField(Target.RuleType, typeof(String)));
            DbDescriptors.Add(Target.RuleType, new AlarmDbDataField("[Central].[Alarms]", "[RuleType]", "[RuleType]", "[RuleType]"));
            Descriptors.Add(Target.ObjectId, new AlarmDataField(Target.ObjectId, typeof(String)));
            // The ObjectId target reads the [ObjectValue] column, not [ObjectId].
            DbDescriptors.Add(Target.ObjectId, new AlarmDbDataField("[Central].[Alarms]", "[ObjectValue]", "[ObjectValue]", "[ObjectValue]"));
            Descriptors.Add(Target.SourceName, new AlarmDataField(Target.SourceName, typeof(String)));
            DbDescriptors.Add(Target.SourceName, new AlarmDbDataField("[Central].[Alarms]", "[SourceName]", "[SourceName]", "[SourceName]"));
            Descriptors.Add(Target.VendorName, new AlarmDataField(Target.VendorName, typeof(String)));
            DbDescriptors.Add(Target.VendorName, new AlarmDbDataField("[Central].[Alarms]", "[VendorName]", "[VendorName]", "[VendorName]"));
            Descriptors.Add(Target.CameraId, new AlarmDataField(Target.CameraId, typeof(String)));
            DbDescriptors.Add(Target.CameraId, new AlarmDbDataField("[Central].[Alarms]", "[CameraId]", "[CameraId]", "[CameraId]"));
            Descriptors.Add(Target.RelatedHardwareId, new AlarmDataField(Target.RelatedHardwareId, typeof(String)));
            // RelatedHardwareId is the target backed by the [ObjectId] column.
            DbDescriptors.Add(Target.RelatedHardwareId, new AlarmDbDataField("[Central].[Alarms]", "[ObjectId]", "[ObjectId]", "[ObjectId]"));
            Descriptors.Add(Target.Touched, new AlarmDataField(Target.Touched, typeof(DateTime)));
            DbDescriptors.Add(Target.Touched, new AlarmDbDataField("[Central].[Alarms]", "[Touched]", "[Touched]", "[Touched]"));
            // Id is a String field over the [Id] column, kept apart from the integer LocalId.
            Descriptors.Add(Target.Id, new AlarmDataField(Target.Id, typeof(String)));
            DbDescriptors.Add(Target.Id, new AlarmDbDataField("[Central].[Alarms]", "[Id]", "[Id]", "[Id]"));
        }
    }
}
