using System;

namespace VideoOS.Common.Integration.Media
{
    /// <summary>
    /// Represents a data block which is to be written to storage.
    /// </summary>
    public interface IDbRecord 
    {
        /// <summary>
        /// Gets the contained Unmanaged genericvideobytedatablock.
        /// </summary>
        /// <returns>IUnmanagedData</returns>
        IUnmanagedData GetUnmanagedData();

        /// <summary>
        /// Start time for the clip of Video.
        /// </summary>
        System.DateTime BeginTimestamp
        {
            // Together with EndTimestamp this gives the time span the record covers.
            get;
        }

        /// <summary>
        /// End time for the clip of Video.
        /// </summary>
        System.DateTime EndTimestamp
        {
            get;
        }
    }
}
