using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace VideoOS.Event.Server.Alarm
{
    /// <summary>
    /// Enum describing the results from the line fetch action.
    /// </summary>
    public enum LineFetchUpdateType
    {
        /// <summary>
        /// The line was updated.
        /// </summary>
        Updated = 0,
        /// <summary>
        /// The line was inserted.
        /// </summary>
        Inserted = 1,
        /// <summary>
        /// The line was deleted.
        /// </summary>
        Deleted = 2,
        /// <summary>
        /// No changes.
        /// </summary>
        Non = 3
    }
}
