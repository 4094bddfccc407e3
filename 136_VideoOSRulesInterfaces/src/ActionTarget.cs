using System;
using System.Collections.Generic;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    ///     A list of settings for the target of a <see cref="IRuleAction">rule action</see>
    /// </summary>
    [Serializable]
    public class ActionTarget
    {
        private ActionTargetType targetType;
        /// <summary>
        /// The list instances are created once and only exposed through getters, so callers fill
        /// them in place and cannot replace them.
        /// </summary>
        private List<Guid> targetItems = new List<Guid>();
        private List<Guid> targetGroups = new List<Guid>();

        /// <summary>
        ///     Initializes a new Action target
        /// </summary>
        public ActionTarget()
        {
            // A new target starts as Unspecified until a type is set through the property.
            targetType = ActionTargetType.Unspecified;
        }

        /// <summary>
        ///     Initializes a new Action target
        /// </summary>
        /// <param name="targetType">The type of target</param>
        public ActionTarget(ActionTargetType targetType)
        {
            this.targetType = targetType;
        }

        /// <summary>
        ///     The type of target for the rule action
        /// </summary>
        public ActionTargetType TargetType
        {
            get { return targetType; }
            set { targetType = value; }
        }

        /// <summary>
        ///     The items that are target for the action
        /// </summary>
        public List<Guid> TargetItems
        {
            get { return targetItems; }
        }

        /// <summary>
        ///     The groups that are target for the action
        /// </summary>
        public List<Guid> TargetGroups
        {
            get { return targetGroups; }
        }
    }

    /// <summary>
    /// A collection of <see cref="ActionTarget"/>
    /// </summary>
    [Serializable]
    public class ActionTargetCollection : System.Collections.ObjectModel.Collection<ActionTarget>
    {
        /// <summary>
        /// Instantiate new instance 
        /// </summary>
        public ActionTargetCollection()
        {
        }
    }
}
