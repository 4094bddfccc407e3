using System;
using System.Xml;

namespace VideoOS.Common.SharedComponent.ClientProfile
{
    /// <summary>
    /// The client profile warning trigger specification is used to specify the trigger rules of a setting warning icon.
    /// </summary>
    public class ClientProfileWarningTriggerSpecification
    {
        internal ClientProfileWarningTriggerSpecification(XmlNode warningTriggerNode)
        {
            // ID is required; a missing attribute makes SelectSingleNode return null and this line
            // throw NullReferenceException.
            this.ID = warningTriggerNode.SelectSingleNode("@ID").Value;
            // Missing or unparsable booleans leave the flag at its default of false rather than
            // failing.
            if (warningTriggerNode.SelectSingleNode("@TriggerUnlocked") != null && Boolean.TryParse(warningTriggerNode.SelectSingleNode("@TriggerUnlocked").Value, out var triggerUnlocked))
            {
                TriggerUnlocked = triggerUnlocked;
            }
            if (warningTriggerNode.SelectSingleNode("@TriggerLocked") != null && Boolean.TryParse(warningTriggerNode.SelectSingleNode("@TriggerLocked").Value, out var triggerLocked))
            {
                TriggerLocked = triggerLocked;
            }
            if (warningTriggerNode.SelectSingleNode("@TriggerOnNonDefaultValue") != null && Boolean.TryParse(warningTriggerNode.SelectSingleNode("@TriggerOnNonDefaultValue").Value, out var triggerOnNonDefaultValue))
            {
                TriggerOnNonDefaultValue = triggerOnNonDefaultValue;
            }
        }

        /// <summary>
        /// The ID of the client profile warning trigger.
        /// </summary>
        public string ID { get; }

        /// <summary>
        /// Whether to trigger warning, if the unlocked symbol is selected.
        /// </summary>
        public bool TriggerUnlocked { get; }
        
        /// <summary>
        /// Whether to trigger warning, if the locked symbol is selected.
        /// </summary>
        public bool TriggerLocked { get; }
        
        /// <summary>
        /// Whether to trigger warning, if the value is different from the default.
        /// </summary>
        public bool TriggerOnNonDefaultValue { get; }
    }
}
