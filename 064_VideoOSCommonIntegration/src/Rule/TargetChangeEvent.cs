using System;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Provides the information about a target change event. A target change event occurs when a monitored
    /// group changes (member added or deleted) or when device private properties are changed.
    /// </summary>
    [Serializable]
    public sealed class TargetChangeEvent
    {
        /// <summary>
        /// Every field is settable and Clone copies all three, so a clone and its source can then
        /// be changed independently.
        /// </summary>
        private Guid targetId;
        private TargetChangeTargetTypes targetType;
        private TargetChangeActionTypes actionType;

        /// <summary>
        /// Initializes a new instance of the TargetChangeEvent class. 
        /// </summary>
        /// <param name="targetId">Identifies the group id for which the private device property changed or the group
        /// deleted or added. Read more at TargetType</param>
        /// <param name="targetType">Identifies the target type for the target change event. This determines the 
        /// details of the targetId.</param>
        /// <param name="targetChangeActionTypes">Identifies the type of action that occurred on the target (eg. delete)</param>
        public TargetChangeEvent(Guid targetId, TargetChangeTargetTypes targetType, TargetChangeActionTypes targetChangeActionTypes)
        {
            this.targetId = targetId;
            this.targetType = targetType;
            this.actionType = targetChangeActionTypes;
        }

        /// <summary>
        /// Clones the current target change event
        /// </summary>
        /// <returns>A new TargetChangeEvent that is a clone of the current event.</returns>
        public TargetChangeEvent Clone()
        {
            return new TargetChangeEvent(targetId, targetType, actionType);
        }

        /// <summary>
        /// Gets the TargetId that has changed. Read more at TargetType
        /// </summary>
        public Guid TargetId
        {
            get { return targetId; }
            set { targetId = value; }
        }

        /// <summary>
        /// Gets the type of target that has caused a target change event.
        /// </summary>
        /// <remarks>The meaning of the various properties and event args depends on this.
        /// For instance, the TargetId will identify either a group (GroupMember, GroupAdd, GroupDelete) or a specific device.
        /// The TargetChangeActionTypes identifies the nature of the change action that occurred on the target.
        /// </remarks>
        public TargetChangeTargetTypes TargetType
        {
            get { return targetType; }
            set { targetType = value; }
        }

        /// <summary>
        /// Gets the nature of the change action that occurred on the target.
        /// </summary>
        public TargetChangeActionTypes ActionType
        {
            get { return actionType; }
            set { actionType = value; }
        }
    }
}
