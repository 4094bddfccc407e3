using VideoOS.Platform.Search.FilterConfigurations;

namespace VideoOS.SearchAgents.Shared
{
    /// <summary>
    /// This class configures how the SmartSearchFilter will behave.
    /// </summary>
    public sealed class SmartSearchFilterConfiguration : FilterConfigurationBase
    {
        /// <summary>
        /// Gets or sets the maximum allowed regions.
        /// </summary>
        /// <value>
        /// The maximum allowed regions.
        /// </value>
        public int MaximumRegionsAllowed { get; set; } = int.MaxValue;
    }
}
