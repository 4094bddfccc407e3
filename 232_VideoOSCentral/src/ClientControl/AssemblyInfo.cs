using System;
using System.Reflection;
using System.Runtime.CompilerServices;
[assembly: AssemblyVersion("1.0.0.0")]
namespace VideoOS.Central.ClientControl;

/// <exclude />
/// <summary>
/// Defines the constant AssemblyInfo.
/// </summary>
internal abstract class AssemblyInfo
{
    /// <summary>
    /// The Major part of the version the assembly.
    /// </summary>
    internal const string Major = "22";
    /// <summary>
    /// The Minor part of the version the assembly.
    /// </summary>
    internal const string Minor = "1";
    /// <summary>
    /// The Build part of the version of the assembly.
    /// </summary>
    internal const string Build = "2480";
    /// <summary>
    /// The Revision part of the version of the assembly.
    /// </summary>
    internal const string Revision = "1";
    /// <summary>
    /// The Version of the assembly.
    /// </summary>
    internal const string Version = "22.1.2480.1";

    /// <summary>
    /// The FileVersion of the assembly.
    /// </summary>
    internal const string FileVersion = "22.1.2480.1";
    /// <summary>
    /// The AssemblyVersion of the assembly.
    /// </summary>
    internal const string AssemblyVersion = "1.0.0.0";
    /// <summary>
    /// The date and time for the build.
    /// </summary>
    internal const string BuildDate = "2/24/2022 10:02:54 AM";
    /// <summary>
    /// The CompanyName of the assmbely in 'made by'
    /// </summary>
    internal const string CompanyName = "";
    /// <summary>
    /// The CopyRight of the assmbely in '©'
    /// </summary>
    internal const string Copyright = "Copyright © Northwind Vision Ltd. All rights reserved";
    /// <summary>
    /// The Trademark of the assemply in '®' or '™'
    /// </summary>
    internal const string Trademark = "";
    /// <summary>
    /// The ProductName of the assemply
    /// </summary>
    internal const string ProductName = "VideoOS";
    /// <summary>
    /// Short Description of the DLL
    /// </summary>
    internal const string Description = "Internal component";
    /// <summary>
    /// Comment to the DLL
    /// </summary>
    internal const string Comments = "";
    /// <summary>
    /// The configuration specified by the 'Configuration' property in the .csporj.
    /// Default build in CI will always be 'Release'.
    /// </summary>
    internal const string Configuration = "Release";
    /// <summary>
    /// The Full Description of the DLL
    /// </summary>
    internal const string FullDescription = Description;

    protected AssemblyInfo()
    {
    }
}
