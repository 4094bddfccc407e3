using System.Reflection;
using System.Runtime.CompilerServices;

namespace VideoOS.RemoteClient.Plugin.KeyboardSupport
{
    #region Assembly Version and Description
    internal abstract class AssemblyInfo
    {
        internal const string AssemblyVersion = "1.0.0.0";
        internal const string ProductName = "VideoOS";
        internal const string Description = "Client Component";
        internal const string Comments = "";
        internal const string FullDescription = "Client Component";
    }
    #endregion
}
