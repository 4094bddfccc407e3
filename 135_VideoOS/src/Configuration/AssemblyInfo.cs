using System;

namespace VideoOS.Configuration
{
	internal abstract class AssemblyInfo
	{
        public const string MajorVersion = "1";
        public const string MinorVersion = "0";
        public const string BuildNumber = "0";
        public const string Revision = "0";

		// ShortDescription is used by .NET in the Version tab in Windows Explorer properties dialog
		public const string Description = "Shared Component";

		// Comments is used by .NET in the Version tab in Windows Explorer properties dialog
		public const string Comments = "";

		public const string Configuration = "Release";

		///////////////////////////////////////////////////////////////////////////

		// Specific for version info resource
		protected AssemblyInfo() {}
		public const string Version = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision;
		public const string FileVersion = Version;
		public const string FullDescription = Description;
	}
}
