/*
 * Groups the plugin's assembly metadata, including version, product name and description, as
 * string constants in an abstract internal class.
 */
using System.Reflection;

namespace VideoOS.RemoteClient.Plugin.Carrousel
{
	internal abstract class AssemblyInfo
    {
        internal const string AssemblyVersion = "1.0.0.0";
        internal const string ProductName = "VideoOS";
        internal const string Description = "Client Component";
        internal const string Comments = "";
        internal const string FullDescription = "Client Component";

        protected AssemblyInfo()
        {
        }
    }
}
