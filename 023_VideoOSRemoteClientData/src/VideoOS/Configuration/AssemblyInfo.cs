using System;

namespace VideoOS.Configuration
{
	/// <summary>
	/// The class holds all assembly information.
	/// </summary>
	internal abstract class AssemblyInfo
	{
		/// <summary>
		/// Major version number
		/// </summary>
		public const string MajorVersion = "1";

		/// <summary>
		/// Minor version number
		/// </summary>
		public const string MinorVersion = "0";

		/// <summary>
		/// Build version number
		/// </summary>
		public const string BuildNumber = "0";

		/// <summary>
		/// Revision number
		/// </summary>
		public const string Revision = "0";

		/// <summary>
		/// Assembly version
		/// </summary>
		public const string Version = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision;

		/// <summary>
		/// File version number (same as Version)
		/// </summary>
		public const string FileVersion = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision;

		/// <summary>
		/// Description property
		/// </summary>
		public const string Description = "Data Component";

		/// <summary>
		/// Comments to include
		/// </summary>
		public const string Comments = "";

		/// <summary>
		/// The assembly configuration
		/// </summary>
		public const string Configuration = "Release";

		/// <summary>
		/// Full description property
		/// </summary>
		public const string FullDescription = Description;
	}

}
