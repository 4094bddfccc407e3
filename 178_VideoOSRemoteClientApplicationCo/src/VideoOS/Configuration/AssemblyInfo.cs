using VideoOS.Configuration;

namespace VideoOS.Configuration
{
    abstract class AssemblyInfo
    {
        public const string MajorVersion    = "1";
        public const string MinorVersion    = "0";
        public const string BuildNumber     = "0";
        public const string Revision        = "0";

        public const string Version         = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision;
        public const string FileVersion     = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision;

        public const string Description     = "Application Component";
        public const string Comments        = ""; 

        public const string Configuration   = "Release"; 
        /// <summary>
        /// Same text as Description. Comments is left empty.
        /// </summary>
        public const string FullDescription = Description;
    }
}
