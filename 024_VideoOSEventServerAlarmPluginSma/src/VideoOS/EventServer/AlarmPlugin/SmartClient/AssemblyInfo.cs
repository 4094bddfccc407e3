using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Security;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient {
	internal abstract class AssemblyInfo {
		internal const string Major = "22";
		internal const string Minor = "3";
		internal const string Build = "67";
		internal const string Revision = "3";
		internal const string BuildDate = "8/6/2024 12:53:43 PM";
		internal const string Version = "22.3.67.3";
		internal const string FileVersion = "22.3.67.3";
		internal const string AssemblyVersion = "1.0.0.0";
		internal const string CompanyName = "";
		internal const string Copyright = "Copyright © Example Corp. All rights reserved";
		internal const string Trademark = "";
		internal const string ProductName = "VideoOS";
		internal const string Description = "Client plug-in for alarm management";
		internal const string Comments = "";
		internal const string Configuration = "Release";
		internal const string FullDescription = "Client plug-in for alarm management";
	}
}
