using System;

namespace VideoOS.Utilities.Database
{
	/// <summary>
	/// API for obtaining the OEM specific names used to locate registry and install paths.
	/// </summary>
	[CLSCompliant(true)]
	public interface ISqlRegistryPathResources
	{
		/// <summary>
		/// The short OEM company name that can be used as a registry node name.
		/// </summary>
		string OemCompanyNameShort { get; }

		/// <summary>
		/// The OEM install directory.
		/// Needed to be able to support OEMs with slightly different branding than core
		/// </summary>
		string OemInstallDir { get; }
	}
}
