using Path = System.IO.Path;

// The tests follow the Smart Map's DRARIVEL item fetch area through its update strategy.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("VideoOS.Tests")]

namespace VideoOS.RemoteClient.Plugin.GisMap
{
    internal abstract class AssemblyInfo
    {
        internal const string AssemblyVersion = "1.0.0.0";

        internal const string ProductName = @"VideoOS";
        internal const string Description = @"Client Component";
        internal const string Comments = @"";
        internal const string FullDescription = Description;
    }
}
