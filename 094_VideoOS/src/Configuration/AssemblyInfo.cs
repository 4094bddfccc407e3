namespace VideoOS.Configuration
{
    /// <summary>
    /// Information about the component.
    /// </summary>
    internal abstract class AssemblyInfo
    {
        public const string MajorVersion = "1";
        public const string MinorVersion = "1";
        public const string BuildNumber = "0";
        public const string Revision = "0";
        public const string Version = "1.1.0.0";
        public const string FileVersion = "1.1.0.0";
        public const string Description = "Common Utilities";
        public const string Comments = "";
        public const string Configuration = "Release";
        public const string FullDescription = "Common Utilities";
    }
}
