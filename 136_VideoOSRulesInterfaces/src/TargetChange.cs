using System;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// The types of targets that a TargetChange can designate
    /// </summary>
    [Serializable]
    public enum TargetChangeTargetTypes
    {
        /// <summary>
        /// A device is the target
        /// </summary>
        Device = 1,

        ///<summary>
        /// A hardware device is the target
        /// </summary>
        Hardware = 2,

        ///<summary>
        /// A recording server is the target
        ///</summary>
        Recorder = 3
    }

    /// <summary>
    /// The types of actions that a TargetChange can designate
    /// </summary>
    [Serializable]
    public enum TargetChangeActionTypes
    {
        ///<summary>
        /// The action is to activate a target
        ///</summary>
        Activated = 1,

        /// <summary>
        /// The action is to deactivate a target
        /// </summary>
        Deactivated = 2
    }
}
