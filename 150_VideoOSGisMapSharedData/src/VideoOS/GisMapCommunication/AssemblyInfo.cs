using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace VideoOS.GisMapCommunication
{
	/// <summary>
	/// This class defines some version constants for the assembly.
	/// <para>This class has the following properties:
	/// <list type="table">
	///   <item>
	///      <term>Major</term>
	///      <description>Major version property</description>
	///   </item>
	///   <item>
	///      <term>Minor</term>
	///      <description>Minor version property</description>
	///   </item>
	///   <item>
	///      <term>Build</term>
	///      <description>Build version property</description>
	///   </item>
	///   <item>
	///      <term>Revision</term>
	///      <description>Revision version property</description>
	///   </item>
	///   <item>
	///      <term>BuildDate</term>
	///      <description>Time stamp of the build</description>
	///   </item>
	///   <item>
	///      <term>Version</term>
	///      <description>String representation Major.Minor.Build.Revision ("23.2.10.1")</description>
	///   </item>
	///   <item>
	///      <term>FileVersion</term>
	///      <description>Same as Version</description>
	///   </item>
	///   <item>
	///      <term>AssemblyVersion</term>
	///      <description>Currently 1.0.0.0 always</description>
	///   </item>
	///   <item>
	///      <term>Description</term>
	///      <description>Internal component</description>
	///   </item>
	///   <item>
	///      <term>Comments</term>
	///      <description>Additional variant description</description>
	///   </item>
	///   <item>
	///      <term>Configuration</term>
	///      <description>Release or Debug</description>
	///   </item>
	///   <item>
	///      <term>FullDescription</term>
	///      <description>Internal component</description>
	///   </item>
	/// </list>
	/// </para>
	/// </summary>
	abstract internal class AssemblyInfo
	{
		#region Public Constants
		/// <summary>
		/// Major version constant
		/// </summary>
		internal const string Major = "23";
		/// <summary>
		/// Minor version constant
		/// </summary>
		internal const string Minor = "2";
		/// <summary>
		/// Build version constant
		/// </summary>
		internal const string Build = "10";
		/// <summary>
		/// Revision version constant
		/// </summary>
		internal const string Revision = "1";
		/// <summary>
		/// Time stamp for the build
		/// </summary>
		internal const string BuildDate = "5/24/2023 10:05:55 AM";
		/// <summary>
		/// String representation Major.Minor.Build.Revision
		/// </summary>
		internal const string Version = "23.2.10.1";
		/// <summary>
		/// Same as Version
		/// </summary>
		internal const string FileVersion = "23.2.10.1";
		/// <summary>
		/// Currently 1.0.0.0
		/// </summary>
		internal const string AssemblyVersion = "1.0.0.0";

		/// <summary>
		/// Internal component
		/// </summary>
		internal const string Description = @"Internal component";

		/// <summary>
		/// The variant is an additional description
		/// </summary>
		internal const string Comments = "";

		/// <summary>
		/// Configuration is Release or Debug
		/// </summary>
		internal const string Configuration = @"Release";

		/// <summary>
		/// Full description
		/// </summary>
		internal const string FullDescription = @"Internal component";

		#endregion Public Constants
	}
}
