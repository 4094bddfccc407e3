/*
 * Holds the list of access control rules, which is either rebuilt from serialized XML or replaced
 * as a whole, and turns it back into serialization data. Every access after construction locks on
 * the instance.
 */
using VideoOS.Platform.AccessControl.Internal.Data.Rule;
using VideoOS.Platform.AccessControl.Internal.InternalSerializationClasses;

namespace VideoOS.Platform.AccessControl.Internal.AccessControlSystem
{
    using System.Collections.Generic;
    using System.Linq;

    internal class AccessControlRuleConfiguration
    {
        List<AccessControlRule> _accessControlRules = new List<AccessControlRule>();

        internal AccessControlRuleConfiguration()
        {
        }

        internal AccessControlRuleConfiguration(string serializedXml)
        {
            _accessControlRules.Clear();
            // When deserialization returns null the list stays empty, so empty or unreadable input
            // gives a configuration with no rules.
            var deserializedData = RuleConfigurationSerializeData.Deserialize(serializedXml);
            if (deserializedData != null)
            {
                foreach (var accessControlRuleData in deserializedData.AccessControlRules)
                {
                    _accessControlRules.Add(new AccessControlRule(accessControlRuleData));
                }
            }
        }

        internal RuleConfigurationSerializeData SerializeData()
        {
            lock (this)
            {
                var serializePart = new RuleConfigurationSerializeData();
                foreach (var accessControlRule in _accessControlRules)
                {
                    // Each rule's data object is cast to the rule data type; if ToDataClass
                    // returns any other type, the cast throws InvalidCastException.
                    serializePart.AccessControlRules.Add((RuleConfigurationSerializeData.AccessControlRuleData)accessControlRule.ToDataClass());
                }

                return serializePart;
            }
        }

        internal IEnumerable<AccessControlRule> GetAccessControlRules()
        {
            lock (this)
            {
                // Returns a copy, so callers can iterate or change it without holding the lock.
                return _accessControlRules.ToList();
            }
        }

        internal void SetAccessControlRules(IEnumerable<AccessControlRule> accessControlRules)
        {
            lock (this)
            {
                // Stores a copy of the given sequence, so later changes to the caller's collection
                // are not seen here.
                _accessControlRules = accessControlRules.ToList();
            }
        }
    }
}
