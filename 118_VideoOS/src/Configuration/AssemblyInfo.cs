using System.Reflection;
using VideoOS.RemoteClient.Plugin.HtmlViewItem;

[assembly: AssemblyTitle("HTML View Item Plugin Component")]

namespace VideoOS.Configuration
{
	/// <summary>Information about the assembly.</summary>
	/// <remarks>
	/// <para><c>MajorVersion</c> value must be a decimal number 1-65534 and is a constant that must be recompiled if changed.</para>
	/// <para><c>MinorVersion</c> value must be a decimal number 0-65534 and is a constant that must be recompiled if changed.</para>
	/// <para><c>BuildNumber</c> value must be a decimal number 0-65534. For released versions the value may be a constant that must be recompiled if changed. Each daily build increments the build number. Increment to zero when major or minor changes.</para>
	/// <para><c>Revision</c> for released versions the value may be a constant that must be recompiled if changed. Used to identify builds. Likely to be the TFS Changeset number.</para>
	/// </remarks>
	internal abstract class AssemblyInfo
	{
		/// <summary>
		/// Version and FileVersion below spell these four parts out in order as 1.0.0.0. They are
		/// separate literals, so changing a part here does not update them.
		/// </summary>
		public const string MajorVersion = "1";
		public const string MinorVersion = "0";
		public const string BuildNumber = "0";
		public const string Revision = "0";

		/// <summary>Static version number used to validate plugin assemblies.</summary>
		public const string Version = "1.0.0.0";

		/// <summary>Static version number used to mark files.</summary>
		public const string FileVersion = "1.0.0.0"; // used to mark files

		/// <summary>Description.</summary>
		public const string Description = "HTML View Item Plugin Component";

		/// <summary>Comments.</summary>
		public const string Comments = "";

		/// <summary>Release. Used to verify plugins are Release assemblies. Debug assemblies only used locally on developer machine.</summary>
		public const string Configuration = "Release";

        /// <summary>The full description will be used in PluginInfo window in the Customer Dashboard</summary>
        public const string FullDescription = "HTML View Item Plugin Component";
	}
}
