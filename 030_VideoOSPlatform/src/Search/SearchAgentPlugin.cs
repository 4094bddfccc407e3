using System;

namespace VideoOS.Platform.Search
{
    /// <summary>
    /// Base class for search agent plugins
    /// </summary>
    /// <remarks>
    /// Synchronization: Note that all methods could be called several times (many) from different threads at the same time, so everything in here needs to be thread safe.
    /// That is why most members are marked 'abstract' - to easy that developers of search agents don't "just" use one of the build-in plugin types without thinking
    /// about the multi-threaded circumstance.
    /// </remarks>
    public abstract class SearchAgentPlugin
    {
        #region Public members
        /// <summary>
        /// Gets/sets the search agent plugin id
        /// </summary>
        public abstract Guid Id { get; protected set; }
        /// <summary>
        /// Gets/sets the name of the search agent
        /// </summary>
        public abstract string Name { get; protected set; }
        /// <summary>
        /// Gets/sets the filter category that this search agent belong to
        /// </summary>
        public abstract SearchFilterCategory SearchFilterCategory { get; protected set; }

        /// <summary>
        /// Create a search definition. Create SearchFilter and do some preparation work in here...
        /// </summary>
        /// <returns>A search definition.</returns>
        public abstract SearchDefinition CreateSearchDefinition(SearchScope searchScope);
        /// <summary>
        /// Do any initialization for this search agent here. Some resources (like cameras) will be initialized in here.
        /// </summary>
        /// <remarks>You have to implement the Init() method. Failing to do so - will prevent your agent from starting. But it does not crash!</remarks>
        public virtual void Init(){}
        /// <summary>
        /// Do any cleanup for this search agent here.
        /// </summary>
        /// <remarks>You have to implement the Close() method.</remarks>
        public virtual void Close() { }
        #endregion
    }
}
