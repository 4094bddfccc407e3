using System;
using System.Resources;
using System.Reflection;
using System.Runtime.CompilerServices;

// General Information about an assembly is controlled through the following 
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
[assembly: AssemblyTitle("")]
[assembly: AssemblyDescription("Internal component")]
[assembly: AssemblyConfiguration("Release")]
[assembly: AssemblyCompany("")]
[assembly: AssemblyProduct("VideoOS")]
[assembly: AssemblyCopyright("Copyright © Example Vision Ltd. All rights reserved")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

[assembly: AssemblyVersion("26.1.0.0")]
[assembly: AssemblyFileVersion("0.0.0.1")]
[assembly: NeutralResourcesLanguage("en-US")]

namespace VideoOS.Common.Integration
{
	/// <summary>
	/// Build specific constants.
	/// </summary>
	/// <remarks>
	/// Make internal as we want to discourage third parties relying on this
	/// implementation detail.
	/// </remarks>
	internal abstract class AssemblyInfo
	{
		/// <summary>Major version number</summary>
		internal const string Major = "0";
		/// <summary>Minor version number</summary>
		internal const string Minor = "0";
		/// <summary>Build number</summary>
		internal const string Build = "0";
		/// <summary>Revision number</summary>
		internal const string Revision = "1";
		
		/// <summary>
		/// Compilation date, or empty if the file was compiled outside the build system.
		/// </summary>
		internal const string BuildDate = "";

		/// <summary>Version</summary>
		internal const string Version = Major + "." + Minor + "." + Build + "." + Revision;

		/// <summary>File version</summary>
		internal const string FileVersion = Major + "." +
            Minor + "." +
            Build + "." +
            Revision + BuildDate;

		/// <summary>Assembly version used with strong names</summary>
        internal const string AssemblyVersion = "1.0.0.0";

		/// <summary>Company name</summary>
		internal const string CompanyName = "";
		/// <summary>Copyright</summary>
		internal const string Copyright = "Copyright © Example Vision Ltd. All rights reserved";
		/// <summary>Trademark</summary>
		internal const string Trademark = "";
		/// <summary>Product name</summary>
		internal const string ProductName = "VideoOS";
		/// <summary>Description</summary>
		internal const string Description = "Internal component";
		/// <summary>Comments</summary>
		internal const string Comments = "";

		/// <summary>Configuration (Debug/Release)</summary>
		internal const string Configuration =
			#if DEBUG
				"Debug";
			#else
				"Release";
			#endif

		/// <summary>Description</summary>
		internal const string FullDescription = Description;

	}
}
