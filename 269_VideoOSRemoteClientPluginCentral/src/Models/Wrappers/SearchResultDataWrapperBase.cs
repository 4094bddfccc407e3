using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;

using VideoOS.Platform.Util;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers
{
    /// <summary>
    /// Base class for <see cref="ISearchResultDataWrapper" /> implementations.
    /// </summary>
    [DebuggerDisplay("id: {Id}")]
    public abstract class SearchResultDataWrapperBase
    {
        /// <summary>
        /// Called if data has changed.
        /// </summary>
        public event EventHandler DataChanged;

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public Guid Id { get; }

        /// <summary>
        /// Gets a value that determines whether the result is partial. Partial results are typically indicated with a * at the timeline results panel e.g. the design for motion-detection results, which are continious, e.g. when making a move across multiple cameras, the tile is shown with a *
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is partial result; otherwise, <c>false</c>.
        /// </value>
        public bool IsPartialResult { get; }

        /// <summary>
        /// The id must be deterministic for the same inputs, because equality and hashing rely on
        /// it alone.
        /// </summary>
        protected SearchResultDataWrapperBase(Guid id, bool isPartialResult)
        {
            Id = id;
            IsPartialResult = isPartialResult;
        }

        /// <summary>
        /// Call this if the search result data has changed. It will raise the event DataChanged.
        /// </summary>
        /// <param name="clearCachedData">Determines whether cached data should be cleared for the underlying SearchResultData object.</param>
        public virtual void SearchResultDataHasChanged(bool clearCachedData) => DataChanged?.Invoke(this, EventArgs.Empty);

        /// <inheritdoc />
        public override int GetHashCode() => Id.GetHashCode();

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // Two wrappers with the same id are equal even if their types differ, such as a single
            // and a combined wrapper.
            SearchResultDataWrapperBase otherResult = obj as SearchResultDataWrapperBase;

            return otherResult != null && Equals(Id, otherResult.Id);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected static Guid MakeId(IEnumerable<string> resultIdDefinitionIdStrings)
        {
            // Sorting makes the hash independent of input order. For example, {"b","a"} and
            // {"a","b"} give the same Guid.
            string[] toHash = resultIdDefinitionIdStrings.OrderBy(x => x).ToArray();
            // The id is derived from the sorted strings under a fixed empty namespace, so equal
            // inputs always give equal ids.
            return GuidUtil.Create(Guid.Empty, toHash);
        }
    }
}
