using System;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Base of the entries that a recording server's status session reports (device, hardware, event
    /// and configuration changes): when the status arose and its number in the session, so that a
    /// client polling the session can order what it receives.
    /// </summary>
    public class StatusBase
    {
        /// <summary>
        /// The time (UTC) of the status.
        /// </summary>
        public DateTime Time { get; set; }

        /// <summary>
        /// The number of the status in its session, counting from 1.
        /// </summary>
        public int SequenceNo { get; set; }
    }
}
