namespace VideoOS.Configuration
{
    abstract class AssemblyInfo
    {
        #region Version information
        public const string MajorVersion = "1";
        public const string MinorVersion = "0";
        public const string BuildNumber = "0";
        public const string Revision = "0";
        public const string Version = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision;
        #endregion

        #region File information
        public const string FileVersion = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision;
        public const string Description = "Application Component"; // String that appears in windows explorer Properties/Details Description field for this file
        public const string Comments = "";
        public const string Configuration = "Release";
        public const string FullDescription = Description + Comments; // Description + comments for file
        #endregion
    }
}
