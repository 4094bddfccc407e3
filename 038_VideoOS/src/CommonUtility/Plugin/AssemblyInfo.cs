using System.Reflection;
using VideoOS.CommonUtility.Plugin;

[assembly: AssemblyVersion(AssemblyInfo.AssemblyVersion)]
[assembly: AssemblyTitle("Client Component")]
[assembly: AssemblyDescription("Client Component")]
[assembly: AssemblyCulture("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("")]

namespace VideoOS.CommonUtility.Plugin
{
    internal abstract class AssemblyInfo
    {
        internal const string AssemblyVersion            = "1.0.0.0";
        
        internal const string ProductName                = "VideoOS";
        internal const string Description                = "Client Component";
        
        internal const string Comments                   = "";
        internal const string FullDescription            = "Client Component";
    }
}
