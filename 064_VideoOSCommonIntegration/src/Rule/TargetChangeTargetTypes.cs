using System;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Enumeration of target types used in change target operation
    /// </summary>
    [Serializable]
    public enum TargetChangeTargetTypes
    {
        /// <summary>
        /// identifies device
        /// </summary>
        Device = 1,

        /// <summary>
        /// Identified Hardware
        /// </summary>
        Hardware = 2,
        /// <summary>
        /// identifies recorder
        /// </summary>
        Recorder = 3,
    }
}
