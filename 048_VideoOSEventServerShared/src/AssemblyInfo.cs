using System;

namespace VideoOS.EventServer.Shared
{
	/// <summary>
	/// This AssemblyInfo files is shared by all custom assemblies for the product
	/// </summary>
	abstract class AssemblyInfo
	{
		#region VideoOS Version constants

		// VideoOS product version
		internal const string Major = "3";
		internal const string Minor = "3";
		internal const string Build = "172";
		internal const string Revision = "2";

		internal const string BuildDate = "10-09-2014 10:25:36";

		internal const string Version = Major + "." + Minor + "." + Build + "." + Revision;

		#endregion VideoOS Version constants

		#region Assembly attribute constants

		internal const string FileVersion = Version;
		internal const string AssemblyVersion = "1.0.0.0";
		internal const string Description = "Internal component";	// Do not translate!
		internal const string Comments = "";
		internal const string Configuration = "Release";
		internal const string FullDescription = Description;

		#endregion Assembly attribute constants
	}
}
