namespace Calbevia.Build.Info_VideoOS.IM.Common.Dto {

    /// <summary>Build metadata for this build.</summary>
    internal static class BuildMetadata {
		
		/// <summary>First part of the <code>Version</code>.</summary>
		public const int VersionMajor = 23;
		
		/// <summary>Second part of the <code>Version</code>.</summary>
		public const int VersionMinor = 2;
		
		/// <summary>Fourth part of the <code>Version</code>.</summary>
		public const int VersionRevision = 1;
		
		/// <summary>Third part of the <code>Version</code>.</summary>
		public const int VersionBuildNumber = 23;
		
		/// <summary>String version of the VersionMajor number.</summary>
		public const string VersionMajorString = "23";
		
		/// <summary>String version of the VersionMinor number.</summary>
		public const string VersionMinorString = "2";
		
		/// <summary>String version of the VersionRevision number.</summary>
		public const string VersionRevisionString = "1";
		
		/// <summary>String version of the VersionBuildNumber number.</summary>
		public const string VersionBuildNumberString = "23";
		
		/// <summary>Name (VCS ref) for this build source revision in the VCS</summary>
		public const string CodeRevision = "$/XPCO/Release/v23.2/23.2.vNext|294385";
		
		/// <summary>Defines the VCS branch or stream</summary>
		public const string CodeBranch = "23.2.vNext";
		
		/// <summary>Name (ID) for the build system instance</summary>
		public const string BuildId = "140545335";
		
		/// <summary>URL of the build server generating these metadata.</summary>
		public const string BuildServer = "https://build.example";
		
		/// <summary>Assembly version for this build</summary>
		public const string AssemblyVersion = "23.2.0.0";
		
		/// <summary>Informational version for this assembly</summary>
		public const string AssemblyInformationalVersion = "23.2.23.1 [https://build.example-140545335]";
		
		/// <summary>File Version number for this assembly</summary>
		public const string AssemblyFileVersion = "23.2.23.1";
		
		/// <summary>Copyright statement for this build</summary>
		public const string AssemblyCopyright = "Copyright © Calbevia Systems A/S. All rights reserved";
		
		/// <summary>Build Version for runtime use, value will match
		///                                             <see cref="AssemblyFileVersion" />.</summary>
		public static readonly System.Version Version = new System.Version(VersionMajor, VersionMinor, VersionBuildNumber, VersionRevision);
	}
}
