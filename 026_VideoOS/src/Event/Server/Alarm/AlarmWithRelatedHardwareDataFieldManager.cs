/*
 * Registers the alarm fields this manager exposes. For each Target it adds an AlarmDataField
 * carrying the value's .NET type and an AlarmDbDataField naming a table and column, keyed by the
 * same Target in both dictionaries. The base constructor calls CreateDescriptors, so both maps are
 * complete by the time Instance returns, and callers look fields up through the base class
 * getters.
 */
using VideoOS.Event.Server.WebService.Alarm;

namespace VideoOS.Event.Server.Alarm
{
    public class AlarmWithRelatedHardwareDataFieldManager : DataFieldManager
    {
        /// <summary>
        /// Holds the single object that Instance creates on first read and returns on every later
        /// read.
        /// </summary>
        private static AlarmWithRelatedHardwareDataFieldManager _instance;

        public static AlarmWithRelatedHardwareDataFieldManager Instance
        {
            get
            {
                // The first read builds the instance, which fills the descriptors through the base
                // constructor; later reads skip construction.
                if (_instance == null)
                    _instance = new AlarmWithRelatedHardwareDataFieldManager();
                return _instance;
            }
        }

        /// <summary>
        /// Each Target is added once to each dictionary. Dictionary.Add throws ArgumentException on
        /// a repeated key, so adding a Target twice would make construction, and therefore
        /// Instance, fail.
        /// </summary>
        protected override void CreateDescriptors()
        {
            // LocalId is typed int, while Id further down is typed string, so GetFieldType returns
            // different types for the two identifiers.
            _descriptors.Add(Target.LocalId,
                             new AlarmDataField(Target.LocalId, typeof(int)));

            // LocalId is the only field mapped to the [Central].[Alarm_T001] table; every other
            // entry below points at [Central].[Alarms].
            _dbDescriptors.Add(Target.LocalId, new AlarmDbDataField("[Central].[Alarm_T001]", "[Alarm_T001_ID]", "[Alarm_T001_ID]"));

            _descriptors.Add(Target.AssignedTo,
                             new AlarmDataField(Target.AssignedTo,
                                                typeof(string)));

            // Apart from LocalId and Modified, both column arguments repeat the Target's own name
            // in brackets, for example AssignedTo maps to [AssignedTo] twice.
            _dbDescriptors.Add(Target.AssignedTo, new AlarmDbDataField("[Central].[Alarms]", "[AssignedTo]", "[AssignedTo]"));

            // The numeric State pairs with the string StateName added next; Category and Priority
            // follow the same pattern of an int value plus a string name.
            _descriptors.Add(Target.State,
                             new AlarmDataField(Target.State,
                                                typeof(int)));

            _dbDescriptors.Add(Target.State, new AlarmDbDataField("[Central].[Alarms]", "[State]", "[State]"));

            _descriptors.Add(Target.StateName,
                             new AlarmDataField(Target.StateName,
                                                typeof(string)));

            _dbDescriptors.Add(Target.StateName, new AlarmDbDataField("[Central].[Alarms]", "[StateName]", "[StateName]"));

            _descriptors.Add(Target.Category,
                             new AlarmDataField(Target.Category,
                                                typeof(int)));

            _dbDescriptors.Add(Target.Category, new AlarmDbDataField("[Central].[Alarms]", "[Category]", "[Category]"));

            _descriptors.Add(Target.CategoryName,
                             new AlarmDataField(Target.CategoryName,
                                                typeof(string)));

            _dbDescriptors.Add(Target.CategoryName,
                               new AlarmDbDataField("[Central].[Alarms]", "[CategoryName]", "[CategoryName]"));

            _descriptors.Add(Target.Location,
                             new AlarmDataField(Target.Location,
                                                typeof(string)));

            _dbDescriptors.Add(Target.Location, new AlarmDbDataField("[Central].[Alarms]", "[Location]", "[Location]"));

            _descriptors.Add(Target.Description,
                             new AlarmDataField(Target.Description,
                                                typeof(string)));

            _dbDescriptors.Add(Target.Description,
                               new AlarmDbDataField("[Central].[Alarms]", "[Description]", "[Description]"));

            _descriptors.Add(Target.Name,
                             new AlarmDataField(Target.Name,
                                                typeof(string)));

            _dbDescriptors.Add(Target.Name,
                               new AlarmDbDataField("[Central].[Alarms]", "[Name]", "[Name]"));

            // Timestamp is one of only two DateTime fields here, the other being Modified.
            _descriptors.Add(Target.Timestamp,
                             new AlarmDataField(Target.Timestamp,
                                                typeof(System.DateTime)));

            _dbDescriptors.Add(Target.Timestamp,
                               new AlarmDbDataField("[Central].[Alarms]", "[Timestamp]", "[Timestamp]"));

            _descriptors.Add(Target.Type,
                             new AlarmDataField(Target.Type,
                                                typeof(string)));

            _dbDescriptors.Add(Target.Type, new AlarmDbDataField("[Central].[Alarms]", "[Type]", "[Type]"));

            // GetFieldType(Target.Priority) returns int, while PriorityName, added next, returns
            // string.
            _descriptors.Add(Target.Priority,
                             new AlarmDataField(Target.Priority,
                                                typeof(int)));

            _dbDescriptors.Add(Target.Priority, new AlarmDbDataField("[Central].[Alarms]", "[Priority]", "[Priority]"));

            _descriptors.Add(Target.PriorityName,
                             new AlarmDataField(Target.PriorityName,
                                                typeof(string)));

            _dbDescriptors.Add(Target.PriorityName,
                               new AlarmDbDataField("[Central].[Alarms]", "[PriorityName]", "[PriorityName]"));


            // From Message down to ObjectId every field is typed string, including CameraId and
            // ObjectId, and each maps to a column of the same name.
            _descriptors.Add(Target.Message,
                             new AlarmDataField(Target.Message,
                                                typeof(string)));

            _dbDescriptors.Add(Target.Message, new AlarmDbDataField("[Central].[Alarms]", "[Message]", "[Message]"));

            _descriptors.Add(Target.CustomTag,
                             new AlarmDataField(Target.CustomTag,
                                                typeof(string)));

            _dbDescriptors.Add(Target.CustomTag,
                               new AlarmDbDataField("[Central].[Alarms]", "[CustomTag]", "[CustomTag]"));

            _descriptors.Add(Target.RuleType,
                             new AlarmDataField(Target.RuleType,
                                                typeof(string)));
            _dbDescriptors.Add(Target.RuleType,
                               new AlarmDbDataField("[Central].[Alarms]", "[RuleType]", "[RuleType]"));

            _descriptors.Add(Target.ObjectValue,
                             new AlarmDataField(Target.ObjectValue,
                                                typeof(string)));

            _dbDescriptors.Add(Target.ObjectValue,
                               new AlarmDbDataField("[Central].[Alarms]", "[ObjectValue]", "[ObjectValue]"));

            _descriptors.Add(Target.SourceName,
                             new AlarmDataField(Target.SourceName,
                                                typeof(string)));

            _dbDescriptors.Add(Target.SourceName,
                               new AlarmDbDataField("[Central].[Alarms]", "[SourceName]", "[SourceName]"));

            _descriptors.Add(Target.VendorName,
                             new AlarmDataField(Target.VendorName,
                                                typeof(string)));

            _dbDescriptors.Add(Target.VendorName,
                               new AlarmDbDataField("[Central].[Alarms]", "[VendorName]", "[VendorName]"));

            _descriptors.Add(Target.CameraId,
                             new AlarmDataField(Target.CameraId,
                                                typeof(string)));
            _dbDescriptors.Add(Target.CameraId,
                               new AlarmDbDataField("[Central].[Alarms]", "[CameraId]", "[CameraId]"));

            _descriptors.Add(Target.ObjectId,
                             new AlarmDataField(Target.ObjectId,
                                                typeof(string)));

            _dbDescriptors.Add(Target.ObjectId,
                               new AlarmDbDataField("[Central].[Alarms]", "[ObjectId]", "[ObjectId]"));

            _descriptors.Add(Target.Modified,
                             new AlarmDataField(Target.Modified,
                                                typeof(System.DateTime)));

            // Modified is the one field whose column name differs from its Target:
            // GetDbField(Target.Modified) returns the [Central].[Alarms] table with column
            // [Touched].
            _dbDescriptors.Add(Target.Modified,
                               new AlarmDbDataField("[Central].[Alarms]", "[Touched]", "[Touched]"));

            _descriptors.Add(Target.Id,
                             new AlarmDataField(Target.Id,
                                                typeof(string)));

            // With Id the method has added 23 Targets to each dictionary, so GetFields returns 23
            // descriptors.
            _dbDescriptors.Add(Target.Id,
                               new AlarmDbDataField("[Central].[Alarms]", "[Id]", "[Id]"));
        }
    }
}
