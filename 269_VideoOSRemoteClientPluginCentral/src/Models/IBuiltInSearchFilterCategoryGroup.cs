using System;
using VideoOS.Platform;
using VideoOS.Platform.Search;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models
{
    /// <summary>
    /// Object that is used when registering a built in group in Composite Search Agent.
    /// </summary>
    public interface IBuiltInSearchFilterCategoryGroup
    {
        /// <summary>
        /// Gets the type of the <see cref="SearchFilterCategory"/>.
        /// </summary>
        Type SearchFilterCategoryType { get; }

        /// <summary>
        /// Gets the search agent plugin id.
        /// </summary>
        Guid SearchAgentPluginId { get; }

        /// <summary>
        /// Gets the name of the group.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the icon source. 
        /// </summary>
        VideoOSIconSourceBase IconSource { get; }
    }
}
