using System;
using System.Collections.Generic;
using VideoOS.EventServer.Common.Domain.Communication;

namespace VideoOS.EventServer.Events.Domain.Repository
{
    /// <summary>
    /// Manages the mapping between Event table enum values to corresponding db fields.
    /// </summary>
    public class EventDataFieldManager
    {
        /// <summary>
        /// Each Target maps to at most one column; a Target not added here has no column.
        /// </summary>
        private readonly Dictionary<Target, string> _dbFields = new Dictionary<Target, string>();
        private static EventDataFieldManager _instance;

        //Singleton pattern, no locking applied as it won't matter we create two instances if called at set the same time once.
        public static EventDataFieldManager Instance
        {
            get
            {
                // Unsynchronized lazy init: two threads racing here may each build an instance,
                // but both hold identical mappings.
                if(_instance == null)
                {
                    _instance = new EventDataFieldManager();
                }

                return _instance;
            }
        }

        public EventDataFieldManager()
        {
            _dbFields.Add(Target.UniqueId, "UniqueId");
            _dbFields.Add(Target.CustomTag, "CustomTag");
            _dbFields.Add(Target.Id, "Id");
            _dbFields.Add(Target.Message, "Message");
            _dbFields.Add(Target.Name, "Name");
            _dbFields.Add(Target.ObjectId, "ObjectId");
            _dbFields.Add(Target.ObjectValue, "ObjectValue");
            _dbFields.Add(Target.ObjectData, "ObjectData");
            _dbFields.Add(Target.RuleType, "RuleType");
            _dbFields.Add(Target.SourceName, "SourceName");
            _dbFields.Add(Target.UtcCreated, "UtcCreated");
            _dbFields.Add(Target.Type, "Type");
            _dbFields.Add(Target.TypeId, "TypeId");
            _dbFields.Add(Target.VendorName, "VendorName");
        }

        /// <summary>
        /// Get the event DB column corresponding to an Target sent via fetch
        /// </summary>
        /// <param name="target">Target</param>
        public string GetDbField(Target target)
        {
            // Returns null for a Target with no column, so callers must handle null rather than
            // expect an exception.
            _dbFields.TryGetValue(target, out var returnValue);
            return returnValue;
        }
    }
}
