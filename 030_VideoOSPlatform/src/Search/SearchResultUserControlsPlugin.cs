using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.Search
{
    /// <summary>
    /// Provide an instance of a class that derives from the <see cref="SearchResultUserControl"/>.
    /// It is the responsibility of this class to provide mappings from <see cref="SearchResultType"/> to
    /// instances of class that implements the <see cref="SearchResultUserControl"/>.
    /// </summary>
    public abstract class SearchResultUserControlsPlugin
    {
        /// <summary>
        /// ID of the plugin
        /// </summary>
        public abstract Guid Id { get; }

        /// <summary>
        /// Name of the plugin.
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Resolve the <see cref="SearchResultUserControl"/> instance for the given <see cref="SearchResultType"/>.
        /// Create a new <see cref="SearchResultUserControl"/> instance.
        /// </summary>
        /// <param name="searchResultType">Given search result type to create an instance of.</param>
        /// <returns>Instance of a <see cref="SearchResultUserControl"/> type.</returns>
        public virtual SearchResultUserControl CreateSearchResultUserControl(Guid searchResultType)
        {
            // The base implementation returns null for every type. The resolver treats null as a
            // failure, logs it, and falls back to a built-in control, so overriders should return
            // a new instance for each type they list in SearchResultTypes.
            return null;
        }

        /// <summary>
        /// All <see cref="System.Guid"/> search result types.
        /// </summary>
        public abstract IEnumerable<Guid> SearchResultTypes { get; }

        /// <summary>
        /// The method call Init() will be called after the construction of the 
        /// class SearchResultUserControlsPlugin.
        /// </summary>
        public virtual void Init()
        {}

        /// <summary>
        /// The method call Close() will be called when the SearchResultUserControlsPlugin
        /// is closed and all resources should be deallocated. This method should be used 
        /// to do the close/resource deallocation needed.
        /// </summary>
        public virtual void Close()
        {}
    }
}
