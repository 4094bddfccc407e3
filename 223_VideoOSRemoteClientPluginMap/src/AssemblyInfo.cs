using System.Reflection;
using System.Resources;


// General Information about an assembly is controlled through the following
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.

[assembly: AssemblyTitle(VideoOS.RemoteClient.Plugin.Map.AssemblyInfo.ProductName + " " + VideoOS.RemoteClient.Plugin.Map.AssemblyInfo.Description)]
[assembly: AssemblyDescription(VideoOS.RemoteClient.Plugin.Map.AssemblyInfo.ProductName + " " + VideoOS.RemoteClient.Plugin.Map.AssemblyInfo.Description)]
[assembly: AssemblyCompany("Example Vendor")]
[assembly: AssemblyProduct(VideoOS.RemoteClient.Plugin.Map.AssemblyInfo.ProductName + " " + VideoOS.RemoteClient.Plugin.Map.AssemblyInfo.Description)]
[assembly: AssemblyCopyright("Example Vendor")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

// resource file for internationalization
[assembly: NeutralResourcesLanguage("en-US")]
[assembly: AssemblyVersion(VideoOS.RemoteClient.Plugin.Map.AssemblyInfo.AssemblyVersion)]
[assembly: AssemblyFileVersion(VideoOS.RemoteClient.Plugin.Map.AssemblyInfo.AssemblyVersion)]
// The Smart Map plug-in imports a map of this plug-in as a layer through its content holder, overview and comm thread.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("VideoOS.RemoteClient.Plugin.GisMap")]
namespace VideoOS.RemoteClient.Plugin.Map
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
