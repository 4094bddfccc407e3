/*
 * Collects the naming strings that differ between OEM builds: company names, the shared
 * program-data folder, the Windows service name, the Windows event log name and source, and
 * edition display names. Every value is fixed text except the data folder path, which is built
 * when it is read.
 */
using System;
using System.IO;

namespace VideoOS.EventServer.Shared
{
	/// <summary>
	/// Handles strings that may differ from OEM to OEM
	/// </summary>
	internal static class OEMConstants
	{
		internal const string LongCompanyName = "Calbevia Systems A/S";

		/// <summary>
		/// Used as the middle folder of DataDirectory, so changing it also changes where the data
		/// folder is resolved.
		/// </summary>
		internal static string ShortCompanyName { get { return "Calbevia"; } }

		/// <summary> OEM specific</summary>
		internal static string DataDirectory { get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ShortCompanyName, "MeltaLio Event Server"); } }
		/// <summary> OEM specific</summary>
		internal static string ServiceName { get { return "CalbeviaEventServerService"; } }
		/// <summary> OEM specific</summary>
		internal static string WindowsEventLogName { get { return "Calbevia Event Server"; } }
		/// <summary> OEM specific</summary>
		internal static string WindowsEventLogSource { get { return "Calbevia MeltaLio Event Server"; } }


		/// <summary>
		/// Display names of the product editions, one read-only property per edition.
		/// </summary>
		internal static string MeltaLioCorporate { get { return "MeltaLio Corporate"; } }
		internal static string MeltaLioEnterprise { get { return "MeltaLio Enterprise"; } }
		internal static string MeltaLioProfessional { get { return "MeltaLio Professional"; } }
		internal static string MeltaLioEssential { get { return "MeltaLio Essential"; } }
		internal static string MeltaLioGO { get { return "MeltaLio GO"; } }
	}
}
