/*
 * Base for field catalogues keyed by Target. A subclass fills two dictionaries, one with value
 * types and one with database column mappings, and callers look entries up by target.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using VideoOS.EventServer.Common.Domain.Communication;

namespace VideoOS.EventServer.Alarms.Infrastructure
{
    public abstract class DataFieldManager
    {

        protected abstract void CreateDescriptors();
        protected Dictionary<Target, AlarmDataField> Descriptors { get; } = new Dictionary<Target, AlarmDataField>();
        protected Dictionary<Target, AlarmDbDataField> DbDescriptors { get; } = new Dictionary<Target, AlarmDbDataField>();

        protected DataFieldManager()
        {
            // Because the abstract method is called here, the subclass override runs before the
            // subclass constructor body.
            CreateDescriptors();
        }

        public AlarmDataField[] GetFields()
        {
            return Descriptors.Values.ToArray();
        }

        /// <summary>
        /// Returns null for a target that was never registered, and GetDbField and GetFieldType do
        /// the same, so callers must check for null.
        /// </summary>
        public AlarmDataField GetField(Target target)
        {
            if (Descriptors.TryGetValue(target, out AlarmDataField field))
            {
                return field;
            }
            return null;
        }
        public AlarmDbDataField GetDbField(Target target)
        {
            if (DbDescriptors.TryGetValue(target, out AlarmDbDataField field))
            {
                return field;
            }
            return null;
        }
        public Type GetFieldType(Target target)
        {
            if (Descriptors.TryGetValue(target, out AlarmDataField field))
            {
                return field.Type;
            }
            return null;
        }

    }
}
