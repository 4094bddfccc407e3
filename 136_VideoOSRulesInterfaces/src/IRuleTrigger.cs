using System;
using System.Collections.Generic;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// An interface that represents the trigger of a SubRule.
    /// </summary>
    public interface IRuleTrigger
    {
        /// <summary>
        /// The EventTypeID of this Trigger
        /// </summary>
        Guid EventTypeId { get; }

        /// <summary>
        /// Gets an ItemList of source ids defined for this SubRule.
        /// If this SubRule requires a source, then this list should contain at least one source.
        /// </summary>
        /// <returns>The source ids defined in the SubRule trigger.</returns>
        List<Guid> GetSources();

        /// <summary>
        /// Gets an ItemList of source group ids defined for this SubRule.
        /// </summary>
        /// <returns>The source group ids defined in the SubRule trigger.</returns>
        List<Guid> GetSourceTargetGroupIds();
    }
}
