using System.Diagnostics;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Contains the driver updated list information.
    /// </summary>
    internal sealed class GetDriverUpdateChangesResponse : ResponseBase
    {
        private ConfigurationDatasetHolder.DriverUpdateChanges changes;

        /// <summary>
        /// Driver updated list.
        /// </summary>
        public ConfigurationDatasetHolder.DriverUpdateChanges Changes { [DebuggerStepThrough] get { return changes; } }

        /// <summary>
        /// Constructor for the driver updated list response.
        /// </summary>
        /// <param name="changes">The list of updated hardware.</param>
        public GetDriverUpdateChangesResponse(ConfigurationDatasetHolder.DriverUpdateChanges changes)
        {
            // The changes object is stored as given, with no null check, and read-only after
            // construction.
            this.changes = changes;
        }
    }
}
