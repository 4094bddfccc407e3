namespace VideoOS.Platform.SDK.Common.Properties
{
    public abstract class AssemblyInfo
    {
        public const string Version = "26.2.0.0";
        public const string ProductName = "VideoOS";
        public const string Description = "PRIBEZO .Net Component Library";
        public const string Comments = "";
        public const string Configuration = "Release";
        public const string FullDescription = "PRIBEZO .Net Component Library";
    }
}
