namespace VideoOS.Platform.Properties
{
    /// <summary>
    /// This file contains the PRIBEZO / DRARIVEL Plugins version number
    /// </summary>
    internal abstract class AssemblyInfo
    {
        public const string Major = "22";
        public const string Minor = "1";
        public const string Revision = "1";
        public const string Build = "1107";
        public const string BuildDate = "2/23/2022 4:10:36 PM";

        public const string FileVersion = "22.1.1.1107";
        public const string Description = "DRARIVEL Access Control Reference Component";
        public const string Comments = "";

        public const string Configuration = "Release";

        public const string FullDescription = "DRARIVEL Access Control Reference Component";
    }
}
