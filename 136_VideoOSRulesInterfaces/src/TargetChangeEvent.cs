using System;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// Used to communicate event target (device) changes.
    /// If a change occur and the event properties are not changed,
    /// there no need to pass the event around the ruleengine.
    /// </summary>
    [Serializable]
    public sealed class TargetChangeEvent
    {
        private Guid targetId;
        private TargetChangeTargetTypes targetType;
        private TargetChangeActionTypes actionType;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="targetId">Unique id for the target.</param>
        /// <param name="targetType">What type of object is the target.</param>
        /// <param name="targetChangeActionTypes">How did it move.</param>
        public TargetChangeEvent(Guid targetId, TargetChangeTargetTypes targetType, TargetChangeActionTypes targetChangeActionTypes)
        {
            this.targetId = targetId;
            this.targetType = targetType;
            this.actionType = targetChangeActionTypes;
        }

        /// <summary>
        /// Create a Clone
        /// </summary>
        /// <returns>a clone instance</returns>
        public TargetChangeEvent Clone()
        {
            // All three fields are value types, so the clone shares no state with the original.
            return new TargetChangeEvent(this.targetId, this.targetType, this.actionType);
        }

        /// <summary>
        /// Unique id for the target.
        /// </summary>
        public Guid TargetId { get { return targetId; } set { targetId = value; } }

        /// <summary>
        /// What kind of target is this event refered to.
        /// </summary>
        public TargetChangeTargetTypes TargetType { get { return targetType; } set { targetType = value; } }

        /// <summary>
        /// What action was performed on target.
        /// </summary>
        public TargetChangeActionTypes ActionType { get { return actionType; } set { actionType = value; } }
    }
}
