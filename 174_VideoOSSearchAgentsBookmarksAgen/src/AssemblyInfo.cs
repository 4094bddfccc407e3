using System.Reflection;

[assembly: AssemblyVersion(VideoOS.SearchAgents.BookmarksAgent.AssemblyInfo.AssemblyVersion)]

namespace VideoOS.SearchAgents.BookmarksAgent
{
    abstract class AssemblyInfo
    {
        internal const string AssemblyVersion = "1.0.0.0";
        internal const string ProductName = "VideoOS";
        internal const string Description = "Component";
        internal const string Comments = "";
        internal const string FullDescription = "Component";
    }
}
