using System;
using VideoOS.Common.Interfaces.Licensing;

namespace VideoOS.Common.Integration.LicenseInfo.Internal
{
    /// <summary>
    /// Represents recorder node in an update license information to server, or part of the recorder
    /// node used to update local recorder store.
    ///
    /// Mostly used internally to track updates on server or local recorder store.
    /// </summary>
    internal sealed class RecorderLicenseInfo : IRecorderLicenseInfo
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id">recorder identifier</param>
        /// <param name="lastModified">Last modified time for recorder</param>
        public RecorderLicenseInfo(Guid id, DateTime lastModified)
        {
            // Both checks run before any assignment, so a rejected instance never exists.
            if (id.Equals(Guid.Empty))
                throw new ArgumentException("guid can not be empty", nameof(id));
            if (lastModified.Kind != DateTimeKind.Utc)
                throw new ArgumentException("date must be Utc", nameof(lastModified));

            Id = id;
            LastModified = lastModified;
            UpdateType = LicenseUpdateAction.None;
        }

        /// <summary>
        /// Used to cache time when recorder was last updated on the server.
        /// </summary>
        public DateTime LastModified { get; private set; }

        /// <summary>
        /// Unique identifier, link to the Recorder element in the Configuration API
        /// </summary>
        public Guid Id { get; private set; }

        /// <summary>
        /// Flag to indicate if recorder is being updated or removed.
        /// </summary>
        public LicenseUpdateAction UpdateType { get; set; }
    }
}
