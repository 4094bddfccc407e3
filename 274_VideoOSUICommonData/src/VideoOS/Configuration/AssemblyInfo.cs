using System;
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
        public const string FileVersion = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision;
        public const string Description = "Common Data";
        public const string Comments = "";
        public const string Configuration = "Release";
        public const string FullDescription = AssemblyInfo.Description;
    }
}
