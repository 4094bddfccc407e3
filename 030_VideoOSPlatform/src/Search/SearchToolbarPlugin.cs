using System;
using System.Collections.Generic;

namespace VideoOS.Platform.Search
{
    /// <summary>
    /// A plug-in that adds an action to the toolbar of the search results.
    /// </summary>
    public abstract class SearchToolbarPlugin
    {
        public abstract Guid Id { get; protected set; }

        public abstract string Name { get; protected set; }

        public abstract void Init();

        public abstract void Close();

        /// <summary>Creates the instance that runs the action for one search window.</summary>
        public abstract SearchToolbarPluginInstance GenerateSearchToolbarPluginInstance();
    }

    /// <summary>
    /// One instance of a search toolbar action.
    /// </summary>
    public abstract class SearchToolbarPluginInstance
    {
        public abstract void Init();

        public abstract void Close();

        /// <summary>Runs the action on the selected results.</summary>
        public abstract ActivateResult Activate(IEnumerable<SearchResultData> searchResults);
    }
}
