namespace Calbevia.Build.Info {
  using System;
  
  /// <summary>
  /// Provide access to build information.
  /// </summary>
  internal static class BuildMetadata {

    #region Version

    /// <summary>
    /// Gets Major .NET Assembly type version.
    /// </summary>
    public const int VersionMajor = 26;

    /// <summary>
    /// Gets Minor .NET Assembly type version.
    /// </summary>
    public const int VersionMinor = 1;

    /// <summary>
    /// Gets Revision .NET Assembly type version.
    /// </summary>
    public const int VersionRevision = 1;

    /// <summary>
    /// Gets Build Number .NET Assembly type version.
    /// </summary>
    public const int VersionBuildNumber = 20471;

    /// <summary>
    /// Gets Major .NET Assembly type version.
    /// </summary>
    public const string VersionMajorString = "26";

    /// <summary>
    /// Gets Minor .NET Assembly type version.
    /// </summary>
    public const string VersionMinorString = "1";

    /// <summary>
    /// Gets Revision .NET Assembly type version.
    /// </summary>
    public const string VersionRevisionString = "1";

    /// <summary>
    /// Gets Build Number .NET Assembly type version.
    /// </summary>
    public const string VersionBuildNumberString = "20471";

    /// <summary>
    /// Gets four-digit representation of the year in <see cref="BuildDate"/>.
    /// </summary>
    public const string VersionYear = "2026";

    /// <summary>
    /// Gets a <see cref="System.Version"/> object for this build.
    /// The Build field is guaranteed to fit into the sixteen-bit.
    /// <see cref="UInt16"/> limit of the corresponding file-version field.
    /// </summary>
    public static readonly Version Version = new Version(VersionMajor, VersionMinor, VersionBuildNumber, VersionRevision);

    #endregion

    #region Repository

    /// <summary>
    /// Gets a code revision identifier for this build.
    /// The revision should be uniquely identified for a <see cref="CodeBranch"/>,
    /// but may not be for other branches.
    /// </summary>
    public const string CodeRevision = @"";

    /// <summary>
    /// Gets a code branch information (TFS Collection Code Branch Path, Git Branch, SVN Branch).
    /// </summary>
    public const string CodeBranch = @"";

    #endregion

    #region Build Server

    /// <summary>
    /// Gets a build identifier for CI build server.
    /// </summary>
    public const string BuildId = @"";

    /// <summary>
    /// Gets a build server name.
    /// </summary>
    public const string BuildServer = @"";

    #endregion

    #region Generated Strings

    /// <summary>
    /// Gets a date and time string in the format below:
    /// 
    /// <para><code>yyyy.MM.dd HH:mm:ss</code></para>
    /// </summary>
    public const string BuildDate = @"2026.10.12 05:46:53";

    /// <summary>
    /// .NET Assembly <see cref="System.Reflection.AssemblyVersionAttribute.Version"/>.
    /// </summary>
    public const string AssemblyVersion = @"26.1.0.0";

    /// <summary>
    /// .NET Assembly <see cref="System.Reflection.AssemblyInformationalVersionAttribute.InformationalVersion"/>.
    /// </summary>
    public const string AssemblyInformationalVersion = @"26.1.20471.1 [" + "-" + "]";

    /// <summary>
    /// .NET Assembly <see cref="System.Reflection.AssemblyFileVersionAttribute.Version"/>.
    /// </summary>
    public const string AssemblyFileVersion = @"26.1.20471.1";

    /// <summary>
    /// .NET Assembly <see cref="System.Reflection.AssemblyCompanyAttribute.Company"/>.
    /// </summary>
    public const string AssemblyCompanyName = @"Calbevia Systems A/S";

    /// <summary>
    /// .NET Assembly <see cref="System.Reflection.AssemblyCopyrightAttribute.Copyright"/>.
    /// </summary>
    public const string AssemblyCopyright = @"Copyright © Calbevia Systems A/S. All rights reserved";

    #endregion
  }
}
