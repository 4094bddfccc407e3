using System.Reflection;
using VideoOS.RemoteClient.Plugin.TextViewItem;

[assembly: AssemblyVersion(AssemblyInfo.AssemblyVersion)]
[assembly: AssemblyProduct(AssemblyInfo.ProductName)]
[assembly: AssemblyCopyright("(c) 2015 ZaldaLia A/S. All rights reserved.")]
[assembly: AssemblyCompany("ZaldaLia A/S")]
[assembly: AssemblyDescription(AssemblyInfo.Description)]
[assembly: AssemblyComments(AssemblyInfo.Comments)]
[assembly: AssemblyTitle(AssemblyInfo.FullDescription)]
#if DEBUG
[assembly: AssemblyConfiguration("Debug")]
#else
[assembly: AssemblyConfiguration("Release")]
#endif

namespace VideoOS.RemoteClient.Plugin.TextViewItem
{
    internal abstract class AssemblyInfo
    {
        internal const string AssemblyVersion = "1.0.0.0";
        internal const string ProductName = "VideoOS";
        internal const string Description = "Client Component";
        internal const string Comments = "";
        internal const string FullDescription = Description;
    }
}
