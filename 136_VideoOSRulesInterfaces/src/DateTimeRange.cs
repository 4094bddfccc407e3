using System;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Telemetry;
using System.Xml.XPath;
using System.Globalization;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// Defines a format for storing a <see cref="DateTime"/> range.  
    /// This is used to define a range of times or dates that a certain action should be performed.
    /// It acts as a simple container for holding a <see cref="DateTime"/> value for a start and end time applicable to a day.
    /// </summary>
    public class DateTimeRange
    {
        /// <summary>
        /// The start time in the range.
        /// </summary>
        public DateTime StartTime { get; set; }
        /// <summary>
        /// The end time in the range.
        /// </summary>
        public DateTime EndTime { get; set; }

        /// <summary>
        /// Converts the range to a human comprehensible string based on the Invariant culture.
        /// Note that there is no guarantee that <see cref="DateTime.ToString(IFormatProvider)"/> will parse correctly.
        /// This method is only for UI presentation.
        /// </summary>
        /// <returns>A string representing this time range instance.</returns>
        public override string ToString()
        {
            // The "t" short time pattern under the invariant culture gives e.g. "14:30,16:00" for
            // a range from 14:30 to 16:00; no date part is written.
            return StartTime.ToString("t", CultureInfo.InvariantCulture) + "," + EndTime.ToString("t", CultureInfo.InvariantCulture);
        }

    }
}
