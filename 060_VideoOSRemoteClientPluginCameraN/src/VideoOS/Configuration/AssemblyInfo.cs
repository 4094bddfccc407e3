namespace VideoOS.Configuration
{
	abstract class AssemblyInfo
	{
        public const string MajorVersion = "1";

        public const string MinorVersion = "0";

        public const string BuildNumber = "0";

        public const string Revision = "0";

        public const string Version = "1.0.0.0";

        public const string FileVersion = "1.0.0.0";

        public const string Description = "CameraNavigation View Item Plugin Component";

        public const string Comments = "";

        public const string Configuration = "Release";

        public const string FullDescription = Description;
	}
}
