using System.Reflection;

[assembly: AssemblyVersion(VideoOS.SearchAgents.AlarmsAgent.AssemblyInfo.AssemblyVersion)]
[assembly: AssemblyProduct(VideoOS.SearchAgents.AlarmsAgent.AssemblyInfo.ProductName)]
[assembly: AssemblyDescription(VideoOS.SearchAgents.AlarmsAgent.AssemblyInfo.FullDescription)]

namespace VideoOS.SearchAgents.AlarmsAgent
{
    using System.Collections.Concurrent;
    using VideoOS.Platform.Search;
    using VideoOS.Platform.Search.FilterConfigurations;
    using VideoOS.Platform.Search.FilterValues;
    using VideoOS.SearchAgents.AlarmsAgent.Properties;

    /// <summary>
    /// Constants feed the assembly attributes above, so they must stay compile-time constants.
    /// </summary>
    abstract class AssemblyInfo
    {
        internal const string AssemblyVersion = "1.0.0.0";
        internal const string ProductName = "VideoOS";
        internal const string Description = "Component";
        internal const string Comments = "";
        /// <summary>
        /// The description always carries the Debug suffix, whatever the build configuration.
        /// </summary>
        internal const string FullDescription = Description + " (Debug)";
    }
}
