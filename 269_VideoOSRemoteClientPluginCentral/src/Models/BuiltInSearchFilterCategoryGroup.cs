/*
 * Immutable description of a built-in search filter category group: the category type, the owning
 * search agent plugin's id, a display name and an icon. These are set once in the constructor and
 * exposed read-only through IBuiltInSearchFilterCategoryGroup.
 */
using System;

using VideoOS.Platform.UI.Controls;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models
{
    internal class BuiltInSearchFilterCategoryGroup : IBuiltInSearchFilterCategoryGroup
    {
        /// <summary>
        /// Stores every argument as given, with no null or Guid.Empty checks.
        /// </summary>
        public BuiltInSearchFilterCategoryGroup(
            Type searchFilterCategoryType,
            Guid searchAgentPluginId,
            string name,
            VideoOSIconSourceBase iconSource)
        {
            SearchFilterCategoryType = searchFilterCategoryType;
            SearchAgentPluginId = searchAgentPluginId;
            Name = name;
            IconSource = iconSource;
        }

        #region IBuiltInSearchFilterCategoryGroup Members

        public Type SearchFilterCategoryType { get; }

        public Guid SearchAgentPluginId { get; }

        public string Name { get; }

        public VideoOSIconSourceBase IconSource { get; }

        #endregion
    }
}
