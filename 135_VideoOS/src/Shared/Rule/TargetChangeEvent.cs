using System;

namespace VideoOS.Shared.Rule
{
	/// <summary>
	/// A target change event describes a change to a target object. Typically this will be an event to report that a new item should be started or that an existing target should be updated.
	/// </summary>
	[Serializable]
	public sealed class TargetChangeEvent
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="TargetChangeEvent"/> class.
        /// </summary>
        /// <param name="targetId">The Id of the target object that changed.</param>
        /// <param name="targetType">Type of the target changed.</param>
        /// <param name="targetChangeActionTypes">The action type for the change.</param>
        public TargetChangeEvent(Guid targetId, TargetChangeTargetTypes targetType, TargetChangeActionTypes targetChangeActionTypes)
		{
			this.targetId = targetId;
			this.targetType = targetType;
			this.actionType = targetChangeActionTypes;
		}

		/// <summary>
		/// Create a clone of this event.
		/// </summary>
		/// <returns></returns>
		public TargetChangeEvent Clone()
		{
			// All three fields are value types, so this new instance shares no state with the
			// original.
			return new TargetChangeEvent(targetId,targetType,actionType);
		}

        /// <summary>
        /// Contains the Id of the target that changed.
        /// </summary>
        public Guid TargetId
        {
            get { return targetId; }
            set { targetId = value; }
        }

        /// <summary>
        /// Type of the target that changed.
        /// </summary>
        public TargetChangeTargetTypes TargetType
        {
            get { return targetType; }
            set { targetType = value; }
        }
        
        /// <summary>
        /// Type of change applied to the target.
        /// </summary>
        public TargetChangeActionTypes ActionType
        {
            get { return actionType; }
            set { actionType=value; }
        }
        #region Private variables
        private Guid targetId;
        private TargetChangeTargetTypes targetType;
        private TargetChangeActionTypes actionType;
        #endregion
    }
}
