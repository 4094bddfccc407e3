/*
 * Holds compile-time version, source-control and build-server constants, with one runtime
 * System.Version built from the numeric parts.
 */
namespace Calbevia.Build.Info;

internal static class BuildMetadata
{
    public const int VersionMajor = 23;
    public const int VersionMinor = 2;
    public const int VersionRevision = 1;
    public const int VersionBuildNumber = 53;

    public const string VersionMajorString = "23";
    public const string VersionMinorString = "2";
    public const string VersionRevisionString = "1";
    public const string VersionBuildNumberString = "53";

    public const string CodeRevision = "$/XPCO/Release/v23.2/23.2.vNext|294385";
    public const string CodeBranch = "23.2.vNext";

    public const string BuildId = "167085778";
    public const string BuildServer = "https://build.example";

    /// <summary>
    /// Keeps build and revision at zero, unlike the file version.
    /// </summary>
    public const string AssemblyVersion = "23.2.0.0";
    public const string AssemblyInformationalVersion = "23.2.53.1 [https://build.example-167085778]";
    public const string AssemblyFileVersion = "23.2.53.1";
    public const string AssemblyCopyright = "Copyright © Calbevia Systems A/S. All rights reserved";

    public static readonly System.Version Version = new(VersionMajor, VersionMinor, VersionBuildNumber, VersionRevision);
}
