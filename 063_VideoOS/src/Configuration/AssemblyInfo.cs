using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;


namespace VideoOS.Configuration
{
    /// <summary>
    /// This contains constants taken from the assembly info
    /// </summary>
    internal abstract class AssemblyInfo
    {
#pragma warning disable 1591
        public const string MajorVersion = "1";
        public const string MinorVersion = "0";
        public const string BuildNumber = "0";
        public const string Revision = "0";
        public const string Version = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision;
        public const string FileVersion = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision;
        public const string Description = "VideoOS.RemoteClient.AccessControl";
        public const string Comments = "";
        public const string Configuration = "Release";
        public const string FullDescription = Description;
#pragma warning restore 1591
    }
}
