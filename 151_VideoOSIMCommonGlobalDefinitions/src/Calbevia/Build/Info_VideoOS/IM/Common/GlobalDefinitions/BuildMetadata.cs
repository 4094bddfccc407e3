using System;

namespace Calbevia.Build.Info_VideoOS.IM.Common.GlobalDefinitions
{
	internal static class BuildMetadata
	{
		public const Int32 VersionMajor = 23;
		public const Int32 VersionMinor = 2;
		public const Int32 VersionRevision = 1;
		public const Int32 VersionBuildNumber = 23;

		/// <summary>
		/// These literals are separate from the numeric constants above, so a version change must
		/// update both sets.
		/// </summary>
		public const String VersionMajorString = "23";
		public const String VersionMinorString = "2";
		public const String VersionRevisionString = "1";
		public const String VersionBuildNumberString = "23";

		public const String CodeRevision = "$/XPCO/Release/v23.2/23.2.vNext|294385";
		public const String CodeBranch = "23.2.vNext";
		public const String BuildId = "140545335";
		public const String BuildServer = "https://buildserver.example";

		/// <summary>
		/// The Version constructor takes major, minor, build, revision, so VersionBuildNumber (23)
		/// is the third part and VersionRevision (1) the fourth, matching AssemblyFileVersion.
		/// </summary>
		public static readonly Version Version = new Version(23,2,23,1);
		public const String AssemblyVersion = "23.2.0.0";
		public const String AssemblyInformationalVersion = "23.2.23.1 [https://buildserver.example-140545335]";
		public const String AssemblyFileVersion = "23.2.23.1";
		public const String AssemblyCopyright = "Copyright © Fabrikam Vision Ltd. All rights reserved";
	}
}
