using System;
using System.Diagnostics;

namespace VideoOS.Common.SharedTimeProfile
{
    /// <summary>
    /// Encapsulates a appointment within time profile
    /// </summary>
    [DebuggerDisplay("Start {StartDateTime}, End {EndDateTime}")]
    public class TimeProfileAppointment
    {
        /// <summary>
        /// Constructs a TimeProfileAppointment with specified Start and End times. 
        /// </summary>
        /// <param name="startTime">Start time</param>
        /// <param name="endTime">End time</param>
        public TimeProfileAppointment(DateTime startTime, DateTime endTime)
        {
            // No ordering check; start may be at or after end, and callers treat that as empty.
            StartDateTime = startTime;
            EndDateTime = endTime;
        }

        /// <summary>
        /// Gets Start time
        /// </summary>
        public DateTime StartDateTime { get; private set; }

        /// <summary>
        /// Gets End time
        /// </summary>
        public DateTime EndDateTime { get; private set; }
    }
}
