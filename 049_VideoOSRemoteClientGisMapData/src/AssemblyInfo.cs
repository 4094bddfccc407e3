using System.Reflection;
using VideoOS.RemoteClient.GisMapData;

[assembly: AssemblyVersion(AssemblyInfo.AssemblyVersion)]
[assembly: AssemblyProduct(AssemblyInfo.ProductName)]
[assembly: AssemblyTitle(AssemblyInfo.Description)]
[assembly: AssemblyDescription(AssemblyInfo.Comments)]

namespace VideoOS.RemoteClient.GisMapData
{
    abstract class AssemblyInfo
    {
        internal const string AssemblyVersion = "1.0.0.0";
        internal const string ProductName = "VideoOS";
        
        internal const string Description = "Client Component";
        internal const string Comments = "";

        internal const string FullDescription = Description;
    }
}
