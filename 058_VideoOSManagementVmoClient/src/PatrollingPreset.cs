/*
 * Holds a preset ID that is checked once in the constructor and cannot be changed afterwards, so
 * each instance has a non-blank ID.
 */
using System;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Represents a camera's static preset
    /// </summary>
    public sealed class PatrollingPreset
    {
        public PatrollingPreset(string id)
        {
            if (id == null)
            {
                throw new ArgumentNullException("id");
            }
            // A whitespace-only ID such as "   " is refused, but a valid ID is stored untrimmed.
            if (id.Trim().Length == 0)
            {
                throw new ArgumentException("Id can not be an empty", "id");
            }
            // Only an ID whose text equals Guid.Empty's default string form, in any letter case,
            // is refused here.
            if (id.Equals(Guid.Empty.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Id can not be an empty guid", "id");
            }

            Id = id;
        }

        /// <summary>
        /// Gets the preset ID.
        /// </summary>
        public string Id { get; private set; }
    }
}
