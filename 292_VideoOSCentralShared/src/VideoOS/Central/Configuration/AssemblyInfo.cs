/////////////////////////////////////////////////////////////////////////////
// Automatically created on 29.03.2012 11:50:47
/////////////////////////////////////////////////////////////////////////////
using System;

namespace VideoOS.Central.Configuration
{
	/// <summary>
	/// Assembly information for this component.
	/// </summary>
	internal class AssemblyInfo : AssemblyInfoServerBase
	{
		internal const string Title = "MeltaLio Central Component";
        internal const string Description = "MeltaLio Central Server Component";

        internal const string MajorVersion = "3";
		internal const string MinorVersion = "7";
		internal const string BuildNumber = "0";
		internal const string Revision = "0";

        internal const string Product = "MeltaLio Central Server";
        internal const string Version = "3.7.0.0";
        internal const string FileVersion = "3.7.0.0";
    }
}
