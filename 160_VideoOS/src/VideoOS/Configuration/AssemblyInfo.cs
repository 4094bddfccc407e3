using System;
using System.Reflection;
[assembly: CLSCompliant(true)]

namespace VideoOS.Configuration
{
	/// <summary>
	/// Application information.
	/// </summary>
	abstract class AssemblyInfo
	{
		/// <summary>
		/// Major application version
		/// </summary>
		public const string MajorVersion = "1";

		/// <summary>
		/// Minor application version
		/// </summary>
		public const string MinorVersion = "0";

		/// <summary>
		/// Build version
		/// </summary>
		public const string BuildNumber = "0";

		/// <summary>
		/// Internal revision number
		/// </summary>
		public const string Revision = "0";

		/// <summary>
		/// Assembly version number
		/// </summary>
		public const string Version = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision;

		/// <summary>
		/// Application version number
		/// </summary>
		public const string FileVersion = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision;

		/// <summary>
		/// Assembly description.
		/// </summary>
        public const string Description = "Application Component";

		/// <summary>
		/// Assembly comments.
		/// </summary>
        public const string Comments = "";

		/// <summary>
		/// Build configuration
		/// </summary>
		public const string Configuration = "Release";

		/// <summary>
		/// Assembly description. Normally not shown.
		/// </summary>
        public const string FullDescription = "Application Component";
	}
}
