using System;
using System.Reflection;

namespace VideoOS.Configuration
{
	/// <summary>
	/// General Information about an assembly is controlled through the following 
	/// set of attributes. Change these attribute values to modify the information
	/// associated with an assembly.
	/// </summary>
	abstract class AssemblyInfo
	{
		/// <summary>
		/// Major version
		/// </summary>
		public const string MajorVersion = "1";

		/// <summary>
		/// Minor version
		/// </summary>
		public const string MinorVersion = "0";

		/// <summary>
		/// Build number
		/// </summary>
		public const string BuildNumber = "0";

		/// <summary>
		/// Revision
		/// </summary>
		public const string Revision = "0";

		/// <summary>
		/// Assembly version
		/// </summary>
		public const string Version = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision;

		/// <summary>
		/// Assembly file version
		/// </summary>
		public const string FileVersion = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision;

		/// <summary>
		/// Assembly description - Used by tools to give a brief description of the assembly
		/// </summary>
		public const string Description = "Playback Time Control Component";

		
		/// <summary>
		/// Comments on this assembly - Optional comments to add about this assembly
		/// </summary>
		public const string Comments = "";

		/// <summary>
		/// Assembly configuration - Used by tools to give information about this build, for example "Debug" or "Release"
		/// </summary>
		public const string Configuration = "Release";

		/// <summary>
		/// Full compiled description
		/// </summary>
		public const string FullDescription = Description;
	}
}
