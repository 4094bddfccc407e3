/*
 * Maps each alarm field, identified by a Target value, to a .NET value type and to the database
 * table and column it is read from, and exposes one shared instance of that map. Instance builds
 * the manager on first access and returns the same object afterwards. CreateDescriptors fills two
 * inherited tables, _descriptors for the field's value type and _dbDescriptors for its storage
 * location. Every Target added to one table is added to the other under the same key.
 */
using System;
using VideoOS.Event.Server.WebService;
using VideoOS.Event.Server.WebService.Alarm;

namespace VideoOS.Event.Server.Alarm
{
    /// <summary>
    /// Supplies the alarm-specific field set to DataFieldManager by overriding CreateDescriptors;
    /// all other lookup behaviour comes from the base class.
    /// </summary>
    public class AlarmDataFieldManager : DataFieldManager
    {
        /// <summary>
        /// Holds the shared instance; it stays null until Instance is first read.
        /// </summary>
        static AlarmDataFieldManager _instance;

        /// <summary>
        /// Creates the manager lazily on the first read, so later reads return that same object and
        /// its descriptor tables.
        /// </summary>
        public static AlarmDataFieldManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new AlarmDataFieldManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Adds 22 field pairs: 8 from [Central].[Alarm_T001], 7 from
        /// [Central].[T001_EventHeader_T002], 1 each from the rule, object, source and vendor
        /// tables, and 3 from [Central].[Alarms]. The third AlarmDbDataField argument repeats the
        /// column name except in the four entries at 72, 75, 78 and 81.
        /// </summary>
        protected override void CreateDescriptors()
        {
            // The Int32 key column [Alarm_T001_ID] backs LocalId, while the text Id at 89 comes
            // from a different table.
            _descriptors.Add(Target.LocalId, new AlarmDataField(Target.LocalId, typeof(Int32)));
            _dbDescriptors.Add(Target.LocalId, new AlarmDbDataField("[Central].[Alarm_T001]", "[Alarm_T001_ID]", "[Alarm_T001_ID]"));

            _descriptors.Add(Target.AssignedTo, new AlarmDataField(Target.AssignedTo, typeof(String)));
            _dbDescriptors.Add(Target.AssignedTo, new AlarmDbDataField("[Central].[Alarm_T001]", "[AssignedTo]", "[AssignedTo]"));
            
            _descriptors.Add(Target.State, new AlarmDataField(Target.State, typeof(Int32)));
            _dbDescriptors.Add(Target.State, new AlarmDbDataField("[Central].[Alarm_T001]", "[State]", "[State]"));
            
            _descriptors.Add(Target.StateName, new AlarmDataField(Target.StateName, typeof(String)));
            _dbDescriptors.Add(Target.StateName, new AlarmDbDataField("[Central].[Alarm_T001]", "[StateName]", "[StateName]"));

            _descriptors.Add(Target.Category, new AlarmDataField(Target.Category, typeof(Int32)));
            _dbDescriptors.Add(Target.Category, new AlarmDbDataField("[Central].[Alarm_T001]", "[Category]", "[Category]"));
            
            _descriptors.Add(Target.CategoryName, new AlarmDataField(Target.CategoryName, typeof(String)));
            _dbDescriptors.Add(Target.CategoryName, new AlarmDbDataField("[Central].[Alarm_T001]", "[CategoryName]", "[CategoryName]"));

            _descriptors.Add(Target.Location, new AlarmDataField(Target.Location, typeof(String)));
            _dbDescriptors.Add(Target.Location, new AlarmDbDataField("[Central].[Alarm_T001]", "[Location]", "[Location]"));

            _descriptors.Add(Target.Description, new AlarmDataField(Target.Description, typeof(String)));
            _dbDescriptors.Add(Target.Description, new AlarmDbDataField("[Central].[Alarm_T001]", "[Description]", "[Description]"));
            
            _descriptors.Add(Target.Name, new AlarmDataField(Target.Name, typeof(String)));
            // [Name] here is the event header's name; the source and vendor tables also have a
            // [Name] column, and those entries rename it as [SourceName] and [VendorName].
            _dbDescriptors.Add(Target.Name, new AlarmDbDataField("[Central].[T001_EventHeader_T002]", "[Name]", "[Name]"));
            
            _descriptors.Add(Target.Timestamp, new AlarmDataField(Target.Timestamp, typeof(DateTime)));
            _dbDescriptors.Add(Target.Timestamp, new AlarmDbDataField("[Central].[T001_EventHeader_T002]", "[Timestamp]", "[Timestamp]"));

            _descriptors.Add(Target.Type, new AlarmDataField(Target.Type, typeof(String)));
            _dbDescriptors.Add(Target.Type, new AlarmDbDataField("[Central].[T001_EventHeader_T002]", "[Type]", "[Type]"));

            _descriptors.Add(Target.Priority, new AlarmDataField(Target.Priority, typeof(Int32)));
            _dbDescriptors.Add(Target.Priority, new AlarmDbDataField("[Central].[T001_EventHeader_T002]", "[Priority]", "[Priority]"));

            _descriptors.Add(Target.PriorityName, new AlarmDataField(Target.PriorityName, typeof(String)));
            _dbDescriptors.Add(Target.PriorityName, new AlarmDbDataField("[Central].[T001_EventHeader_T002]", "[PriorityName]", "[PriorityName]"));
            
            _descriptors.Add(Target.Message, new AlarmDataField(Target.Message, typeof(String)));
            _dbDescriptors.Add(Target.Message, new AlarmDbDataField("[Central].[T001_EventHeader_T002]", "[Message]", "[Message]"));
            
            _descriptors.Add(Target.CustomTag, new AlarmDataField(Target.CustomTag, typeof(String)));
            _dbDescriptors.Add(Target.CustomTag, new AlarmDbDataField("[Central].[T001_EventHeader_T002]", "[CustomTag]", "[CustomTag]"));

            _descriptors.Add(Target.RuleType, new AlarmDataField(Target.RuleType, typeof(String)));
            // The rule table's [Type] column carries the third argument [RuleType], which keeps it
            // apart from the event header's [Type] added at 57.
            _dbDescriptors.Add(Target.RuleType, new AlarmDbDataField("[Central].[T006_Rule_T007]", "[Type]", "[RuleType]"));

            _descriptors.Add(Target.ObjectValue, new AlarmDataField(Target.ObjectValue, typeof(String)));
            // The object table's generic [Value] column gets the third argument [ObjectValue].
            _dbDescriptors.Add(Target.ObjectValue, new AlarmDbDataField("[Central].[T014_Object_T015]", "[Value]", "[ObjectValue]"));
            
            _descriptors.Add(Target.SourceName, new AlarmDataField(Target.SourceName, typeof(String)));
            _dbDescriptors.Add(Target.SourceName, new AlarmDbDataField("[Central].[T002_Source_T003]", "[Name]", "[SourceName]"));

            _descriptors.Add(Target.VendorName, new AlarmDataField(Target.VendorName, typeof(String)));
            _dbDescriptors.Add(Target.VendorName, new AlarmDbDataField("[Central].[T001_Vendor_T033]", "[Name]", "[VendorName]"));

            _descriptors.Add(Target.ObjectId, new AlarmDataField(Target.ObjectId, typeof(String)));
            // ObjectId and Id from [Central].[Alarms] are typed String, unlike the Int32 LocalId.
            _dbDescriptors.Add(Target.ObjectId, new AlarmDbDataField("[Central].[Alarms]", "[ObjectId]", "[ObjectId]"));
            
            _descriptors.Add(Target.Modified, new AlarmDataField(Target.Modified, typeof(DateTime)));
            // Modified is backed by the [Touched] column and typed DateTime.
            _dbDescriptors.Add(Target.Modified, new AlarmDbDataField("[Central].[Alarms]", "[Touched]", "[Touched]"));
            
            _descriptors.Add(Target.Id, new AlarmDataField(Target.Id, typeof(String)));
            _dbDescriptors.Add(Target.Id, new AlarmDbDataField("[Central].[Alarms]", "[Id]", "[Id]"));
        }
    }
}
