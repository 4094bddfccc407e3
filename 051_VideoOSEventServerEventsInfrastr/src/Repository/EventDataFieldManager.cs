/*
 * Maps query Target values to database column names through one lazily created shared instance.
 * GetDbField returns null for any target not registered in the constructor, and EventFilter treats
 * null as a signal to skip that target.
 */
using System.Collections.Generic;
using VideoOS.EventServer.Common.Domain.Communication;

namespace VideoOS.EventServer.Events.Infrastructure.Repository
{
    public class EventDataFieldManager
    {
        private readonly Dictionary<Target, string> _dbFields = new Dictionary<Target, string>();
        private static EventDataFieldManager _instance;

        public EventDataFieldManager()
        {
            _dbFields.Add(Target.Guid, "UniqueId");
            _dbFields.Add(Target.Tag, "CustomTag");
            _dbFields.Add(Target.Id, "Id");
            _dbFields.Add(Target.Message, "Message");
            _dbFields.Add(Target.Name, "Name");
            _dbFields.Add(Target.ObjectId, "ObjectId");
            _dbFields.Add(Target.ObjectValue, "ObjectValue");
            _dbFields.Add(Target.RuleType, "RuleType");
            _dbFields.Add(Target.SourceName, "SourceName");
            // Time maps to UtcCreated, which EventFilter also uses as its default sort column.
            _dbFields.Add(Target.Time, "UtcCreated");
            _dbFields.Add(Target.Type, "Type");
            _dbFields.Add(Target.VendorName, "VendorName");
        }

        /// <summary>
        /// The instance is created on first access, and later calls reuse it and its dictionary.
        /// </summary>
        public static EventDataFieldManager Instance => _instance ?? (_instance = new EventDataFieldManager());

        public string GetDbField(Target target)
        {
            return _dbFields.TryGetValue(target, out var result) ? result : null;
        }
    }
}
