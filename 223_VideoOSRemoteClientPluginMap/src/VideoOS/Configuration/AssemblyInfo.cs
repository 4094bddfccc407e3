using System.Runtime.CompilerServices;

namespace VideoOS.Configuration
{
    internal abstract class AssemblyInfo
    {
        public const string MajorVersion = "1";
        public const string MinorVersion = "0";
        public const string BuildNumber = "0";
        public const string Revision = "0";
        public const string Version = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision;
        public const string FileVersion = Version;
        public const string Description = "Map View Item Plugin Component";
        public const string Comments = "";

#if DEBUG
        public const string Configuration = "Debug";
#else
        public const string Configuration = "Release";
#endif
        public const string FullDescription = "Map View Item Plugin Component";

    }
}
