#define CODE_ANALYSIS
using System;

#if CODE_ANALYSIS
using System.Diagnostics.CodeAnalysis;
#endif

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("VideoOS.Tests")]

namespace VideoOS.LogViewer {
abstract class AssemblyInfo {
	internal const string Major = "22";
	internal const string Minor = "2";
	internal const string Build = "16";
	internal const string Revision = "1";
	internal const string BuildDate = "5/3/2022 2:38:03 PM";
	internal const string Version = "22.2.16.1";
	internal const string FileVersion = "22.2.16.1";
	internal const string AssemblyVersion = "1.0.0.0";
	internal const string CompanyName = "";
	internal const string Copyright = "Copyright © Contoso Ltd. All rights reserved";
	internal const string Trademark = "";
	internal const string ProductName = "VideoOS";
    internal const string Description = "Log viewer component";
	internal const string Comments = "";
	internal const string Configuration = "Release";
	internal const string FullDescription = "Log viewer component";
}
}
