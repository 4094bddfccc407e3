namespace VideoOS.Configuration
{
	using System;

	abstract internal class AssemblyInfo
	{
		public const string MajorVersion = "1";
		public const string MinorVersion = "0";
		public const string BuildNumber = "0";
		public const string RevisionNumber ="0";
		public const string Version = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + RevisionNumber;

        public const string FileVersion = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + RevisionNumber;

        public const string Description = "Common WPF";

		public const string Comments = "";
		public const string Configuration = "Release";
		public const string FullDescription = Description;
	}
}
