using System;

namespace VideoOS.Platform
{
    /// <summary>
    /// Shared information about data from a source.
    /// </summary>
    public interface ISourceData
    {
        /// <summary>
        /// Time of the data.
        /// </summary>
        DateTime DateTime { get; set; }

        /// <summary>
        /// Whether next data is available.
        /// </summary>
        bool IsNextAvailable { get; set; }

        /// <summary>
        /// Time of the next data.
        /// </summary>
        DateTime NextDateTime { get; set; }

        /// <summary>
        /// Whether previous data is available.
        /// </summary>
        bool IsPreviousAvailable { get; set; }

        /// <summary>
        /// Time of the previous data.
        /// </summary>
        DateTime PreviousDateTime { get; set; }
    }
}
