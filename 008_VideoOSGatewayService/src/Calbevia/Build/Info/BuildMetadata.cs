/*
 * Holds this build's version and source-control details as compile-time constants, giving each
 * version part as both an int and a string, plus the assembly version strings built from those
 * parts.
 */
using System;

namespace Calbevia.Build.Info
{
	// ReSharper disable once UnusedType.Global
	internal static class BuildMetadata
	{
		public const int VersionMajor = 23;
		public const int VersionMinor = 2;
		public const int VersionRevision = 1;
		public const int VersionBuildNumber = 26;
		public const string VersionMajorString = "23";
		public const string VersionMinorString = "2";
		public const string VersionRevisionString = "1";
		public const string VersionBuildNumberString = "26";
		public const string CodeRevision = "295087";
		public const string CodeBranch = "23.2.vNext";
		public const string BuildId = "140607701";
		public const string BuildServer = "tc";

		public const string AssemblyVersion = "23.2.0.0";
		public const string AssemblyInformationalVersion = "23.2.26.1 [tc-140607701]";
		public const string AssemblyFileVersion = "23.2.26.1";
		public const string AssemblyCopyright = "Copyright © Calbevia Systems A/S. All rights reserved";
		public static readonly Version Version = new Version(23, 2, 26, 1);
	}
}
