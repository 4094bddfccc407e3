[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("VideoOS.Tests")]

namespace VideoOS.MetadataSearch.Plugin
{
    abstract class AssemblyInfo
    {
        internal const string Description = "Client plug-in responsible for metadata search.";
        internal const string FullDescription = "Client plug-in responsible for metadata search.";
    }
}
