namespace Calbevia.Build.Info
{
	/// <summary>
	/// Build time generated constants based on what product branch the program was built.
	/// </summary>
	internal static class BuildMetadata
	{
		/// <summary>
		/// The Major version number of the produced build.
		/// </summary>
		public const int VersionMajor = 23;

		/// <summary>
		/// The Minor version number of the produced build.
		/// </summary>
		public const int VersionMinor = 3;

		/// <summary>
		/// The Revision version number of the produced build.
		/// </summary>
		public const int VersionRevision = 1;

		/// <summary>
		/// The Build part of the version number of the produced build.
		/// </summary>
		public const int VersionBuildNumber = 54;

		/// <summary>
		/// Same as <see cref="VersionMajor"/>, but it is represented as a <see cref="System.String"/>.
		/// </summary>
		public const string VersionMajorString = "23";

		/// <summary>
		/// Same as <see cref="VersionMinor"/>, but it is represented as a <see cref="System.String"/>.
		/// </summary>
		public const string VersionMinorString = "3";

		/// <summary>
		/// Same as <see cref="VersionRevision"/>, but it is represented as a <see cref="System.String"/>.
		/// </summary>
		public const string VersionRevisionString = "1";

		/// <summary>
		/// Same as <see cref="VersionBuildNumber"/>, but it is represented as a <see cref="System.String"/>.
		/// </summary>
		public const string VersionBuildNumberString = "54";

		/// <summary>
		/// Version control-system revision represented as a <see cref="System.String"/>.
		/// </summary>
		public const string CodeRevision = "317916";

		/// <summary>
		/// Version control-system branch represented as a <see cref="System.String"/>.
		/// </summary>
		public const string CodeBranch = "23.3.vNext";

		/// <summary>
		/// The unique number that relates a produced execution binary to the build process that made it. This value is represented as a <see cref="System.String"/>.
		/// </summary>
		public const string BuildId = "167087001";

		/// <summary>
		/// The name of the build server that produced the build.
		/// </summary>
		public const string BuildServer = "tc";

		/// <summary>
		/// The assembly version number of the build. Represented as a <see cref="System.String"/>.
		/// </summary>
		public const string AssemblyVersion = "23.3.0.0";
		
		/// <summary>
		/// Informational version of the build, combining the file version with the build server and build id.
		/// </summary>
		public const string AssemblyInformationalVersion = "23.3.54.1 [tc-167087001]";

		/// <summary>
		/// The file version of the build typically <see cref="VersionMajor"/>.<see cref="VersionMinor"/>.<see cref="VersionBuildNumber"/>.<see cref="VersionRevision"/>.
		/// </summary>
		public const string AssemblyFileVersion = "23.3.54.1";

		/// <summary>
		/// The <see cref="System.String"/> representation of the copyright text for files
		/// </summary>
		public const string AssemblyCopyright = "Copyright © Calbevia Systems A/S. All rights reserved";

		/// <summary>
		/// The <see cref="System.Version"/> number represented as such.
		/// </summary>
		public static readonly System.Version Version = new System.Version(VersionMajor, VersionMinor, VersionBuildNumber, VersionRevision);
	}
}
