/*
 * Maps alarm filter targets to the database column names used for events, through one shared
 * instance created on first use.
 */
using System.Collections.Generic;
using VideoOS.Event.Server.WebService.Alarm;

namespace VideoOS.Event.Server.Alarm
{
    public class EventDataFieldManager
    {
        private static EventDataFieldManager _instance;
        /// <summary>
        /// Filled once in the constructor. Target.Id maps to UniqueId while Target.LocalId maps to
        /// Id, so the two must not be confused.
        /// </summary>
        private Dictionary<Target, string> _dbFields = new Dictionary<Target, string>();

        public EventDataFieldManager()
        {
            _dbFields.Add(Target.Id, "UniqueId");
            _dbFields.Add(Target.CustomTag, "CustomTag");
            _dbFields.Add(Target.LocalId, "Id");
            _dbFields.Add(Target.Message, "Message");
            _dbFields.Add(Target.Name, "Name");
            _dbFields.Add(Target.ObjectId, "ObjectId");
            _dbFields.Add(Target.ObjectValue, "ObjectValue");
            _dbFields.Add(Target.RuleType, "RuleType");
            _dbFields.Add(Target.SourceName, "SourceName");
            _dbFields.Add(Target.Timestamp, "UtcCreated");
            _dbFields.Add(Target.Type, "Type");
            _dbFields.Add(Target.VendorName, "VendorName");
        }

        public static EventDataFieldManager Instance
        {
            get
            {
                // The instance is created on first access and reused after that.
                if (_instance == null)
                {
                    _instance = new EventDataFieldManager();
                }
                return _instance;
            }
        }

        public string GetDbField(Target target)
        {
            if (_dbFields.ContainsKey(target))
            {
                return _dbFields[target];
            }
            // Targets without a mapping give null rather than throwing, so callers must check for
            // it.
            return null;
        }
    }
}
