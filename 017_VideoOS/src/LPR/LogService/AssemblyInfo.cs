namespace VideoOS.LPR.LogService
{
	/// <summary>
	/// AssemblyInfo offers easy access to version information.
	/// </summary>
	internal abstract class AssemblyInfo
	{
		/// <summary>Internal major version (shared build).</summary>
		internal const string Major = "1";
		/// <summary>Internal minor version (shared build).</summary>
		internal const string Minor = "0";
		/// <summary>Internal build version (shared build).</summary>
		internal const string Build = "213";
		/// <summary>Internal revision number - unique for a build with the same major, minor and build version.</summary>
		internal const string Revision = "3";
		/// <summary>Date and time stamp for the build.</summary>
		internal const string BuildDate = "11-09-2014 07:58:06";

		internal const string Version = "1.0.213.3";

		internal const string FileVersion = "1.0.213.3";

		internal const string AssemblyVersion = "1.0.0.0"; 

		internal const string CompanyName = "";

		internal const string Copyright = "Copyright © VelveVo A/S. All rights reserved";

		internal const string Trademark = "";

		internal const string ProductName = "VideoOS";

		internal const string Description = "Internal component";

		internal const string Comments = "";

		internal const string Configuration = "Release";

		internal const string FullDescription = "Internal component";

	}
}
