#region Using directives


#endregion

namespace VideoOS.Central.Configuration
{
    /// <summary>
    /// Assembly Information
    /// </summary>
	internal class AssemblyInfo : AssemblyInfoServerBase
	{
		internal const string
			Title				= "MeltaLio Event Server Plug-in",
			Description			= "Smart Client and Management Client Plug-in for MeltaLio Event Server",
			FileVersion			= MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision,
			ProductVersion = MajorVersion + "." + MinorVersion + "." + "0" + "." + "1"
			;
	}

}
