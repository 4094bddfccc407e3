/*
 * Holds fixed version and build identifiers as compile-time constants, repeating the numeric parts
 * as strings and combining them into assembly version texts.
 */
using System;

namespace Calbevia.Build.Info
{
	internal static class BuildMetadata
	{
		public const int VersionMajor = 23;

		public const int VersionMinor = 2;

		public const int VersionRevision = 1;

		public const int VersionBuildNumber = 22;

		/// <summary>
		/// These string constants mirror the integers above, so they work where constant
		/// expressions are required, such as attribute arguments.
		/// </summary>
		public const string VersionMajorString = "23";

		public const string VersionMinorString = "2";

		public const string VersionRevisionString = "1";

		public const string VersionBuildNumberString = "22";

		public const string CodeRevision = "$/XPCO/Release/v23.2/23.2.vNext|294385";

		public const string CodeBranch = "23.2.vNext";

		public const string BuildId = "140545307";

		public const string BuildServer = "tc";

		public const string AssemblyVersion = "23.2.0.0";

		public const string AssemblyInformationalVersion = "23.2.22.1 [tc-140545307]";

		public const string AssemblyFileVersion = "23.2.22.1";

		public const string AssemblyCopyright = "Copyright © Calbevia Systems A/S. All rights reserved";

		/// <summary>
		/// This is static readonly rather than const because Version is a class; its parts run
		/// major, minor, build number, revision.
		/// </summary>
		public static readonly Version Version = new Version(23, 2, 22, 1);
	}
}
