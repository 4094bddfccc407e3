using System;

using System.Resources;
using System.Windows;

using VideoOS.Common;

namespace VideoOS.Configuration
{
    /// <summary>
    /// Summary description for AssemblyInfo.
    /// </summary>
    abstract class AssemblyInfo
    {

        public const string MajorVersion = "1";
        public const string MinorVersion = "0";
        public const string BuildNumber = "0";
        public const string Revision = "0";
        public const string Version = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision;
        public const string FileVersion = Version;
        public const string Description = "StartScreen Component";
        public const string Comments = "";
        public const string Configuration =
#if DEBUG
            "Debug";
#else
            "Release";
#endif
        public const string FullDescription = Description;
    }
}
