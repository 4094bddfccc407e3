using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Properties
{
	/// <summary>
	/// General Information about an assembly is controlled through the following 
	/// set of attributes. Change these attribute values to modify the information
	/// associated with an assembly.
	/// </summary>

	abstract class AssemblyInfo
	{
		// ***** WARNING ***** AssemblyInfo.cs is automatically generated from VersionInfo.Template.cs.   *****
		// ***** WARNING ***** Edit the aforementioned file instead, otherwise changes might be lost.     *****

        internal const string Major = "23";
        internal const string Minor = "2";
        internal const string Build = "30";
        internal const string Revision = "1";
        internal const string BuildDate = "6/2/2023 4:52:14 PM";

		internal const string Version = Major + "." + Minor + "." + Build + "." + Revision;

		internal const string FileVersion = Version;

		internal const string AssemblyVersion = "1.0.0.0";		// We fix AssemblyVersion to avoid problems for clients that runs older version
        internal const string CompareVersion = Major + "." + Minor + ".0." + Revision;

		internal const string CompanyName = "";
		internal const string Copyright = "Copyright © Northwind Video Ltd. All rights reserved";
		internal const string Trademark = "";
		internal const string ProductName = "VideoOS";
		internal const string Description = "Component for providing Event and Status subscription";
		internal const string Comments = "";

		internal const string Configuration =
#if DEBUG
			"Debug";
#else
			"Release";
#endif

		internal const string FullDescription = @Description;
	}
}
