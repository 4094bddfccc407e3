using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.Search
{
    /// <summary>
    /// The result of an activate in a search agent.
    /// </summary>
    public sealed class ActivateResult
    {
        /// <summary>
        /// Gets the default activation result. Which is something you should return if nothing was changed!
        /// </summary>
        public static ActivateResult Default { get; } = new ActivateResult();

        /// <summary>
        /// Returns the default <see cref="ActivateResult"/>. That means: No changes.
        /// </summary>
        public ActivateResult()
        {
            // Starts with no restart and empty, non-null sequences, so consumers can enumerate the
            // results without null checks.
            RestartSearch = false;
            ModifiedResults = Enumerable.Empty<SearchResultData>();
            DeletedResults = Enumerable.Empty<SearchResultData>();
        }

        /// <summary>
        /// Should we restart the search?
        /// </summary>
        public bool RestartSearch { get; set; }

        /// <summary>
        /// The search results that are modified by the activate method on the search agent.
        /// </summary>
        public IEnumerable<SearchResultData> ModifiedResults { get; set; }

        /// <summary>
        /// The search results that are deleted by the activate method on the search agent.
        /// </summary>
        public IEnumerable<SearchResultData> DeletedResults { get; set; }
    }
}
