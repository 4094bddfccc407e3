/*
 * Base for alarm field catalogs. The constructor fills two Target-keyed dictionaries by calling
 * the subclass's CreateDescriptors, and the getters afterwards only read them, returning null when
 * a Target was never registered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Event.Server.WebService.Alarm;

namespace VideoOS.Event.Server.Alarm
{
    /* -----------------------------------------------------------------
     * Field descriptors for different versions of Alarm Manager
     * ----------------------------------------------------------------- */

    public abstract class DataFieldManager
    {
        protected readonly Dictionary<Target, AlarmDataField> _descriptors = new Dictionary<Target, AlarmDataField>();
        protected readonly Dictionary<Target, AlarmDbDataField> _dbDescriptors = new Dictionary<Target, AlarmDbDataField>();

        protected DataFieldManager()
        {
            // CreateDescriptors runs before the subclass constructor body, so it may use only
            // these dictionaries and not state the subclass sets in its own constructor.
            CreateDescriptors();
        }

        /// <summary>extend with all fields that should be created for each version</summary>
        protected abstract void CreateDescriptors();

        public AlarmDataField[] GetFields()
        {
            // ToArray copies the values, so changes to the returned array do not touch the
            // dictionary.
            return _descriptors.Values.ToArray();
        }

        public AlarmDataField GetField(Target target)
        {
            return _descriptors.ContainsKey(target) ? _descriptors[target] : null;
        }
        public AlarmDbDataField GetDbField(Target name)
        {
            return _dbDescriptors.ContainsKey(name) ? _dbDescriptors[name] : null;
        }

        public Type GetFieldType(Target target)
        {
            return _descriptors.ContainsKey(target) ? _descriptors[target].Type : null;
        }
    }
}
