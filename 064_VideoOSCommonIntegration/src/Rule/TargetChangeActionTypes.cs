using System;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Enumeration of action types for a change operation.
    /// </summary>
    [Serializable]
    public enum TargetChangeActionTypes
    {
        /// <summary>
        /// Start the operation
        /// </summary>
        Activated = 1,

        /// <summary>
        /// Stop the operation
        /// </summary>
        Deactivated = 2
    }
}
