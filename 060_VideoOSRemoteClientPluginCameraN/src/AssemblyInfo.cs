[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("VideoOS.Tests")]

namespace VideoOS.RemoteClient.Plugin.CameraNavigation
{
    internal abstract class AssemblyInfo
    {
        internal const string AssemblyVersion = "1.0.0.0";
        internal const string ProductName = "VideoOS";
        internal const string Description = "Client Component";
        internal const string Comments = "";
        internal const string FullDescription = "Client Component";
    }
}
