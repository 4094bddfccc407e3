using System;

namespace VideoOS.Platform.Util
{
    /// <summary>
    /// </summary>
    public class SequenceEntry
    {
        /// <summary>
        /// The time this sequence becomes valid
        /// </summary>
        public DateTime TimeBeginField;

        /// <summary>
        /// The time a motion alert will be raised, can be same as TimeBeginField
        /// </summary>
        public DateTime TimeTriggedField;

        /// <summary>
        /// The time this alert is no longer valid, can be same as TimeBeginField
        /// </summary>
        public DateTime TimeEndField;
    }
}
