using System;
using System.Runtime.CompilerServices;

namespace VideoOS.Configuration {
	abstract class ProductInfo {
		internal const string Company   = "";
		internal const string Product   = "VideoOS";
		internal const string Copyright = "Copyright © Example Vision Ltd. All rights reserved";
		internal const string Trademark = "";

		internal const String Major = "21";
		internal const String Minor = "1";
		internal const String Build = "3584";
		internal const String Revision = "2";
		internal const String ProductVersion = "21.1.3584.2";
	}
	
	abstract class AssemblyInfo {
		internal const String MajorVersion = "1";
		internal const String MinorVersion = "0";
		internal const String BuildNumber = "0";
		internal const String RevisionNumber = "0";	
		internal const String Version = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + RevisionNumber;
		internal const String FileVersion = Version;

		internal const String Description = "Common Login Component";
		internal const String Comments = "";

		internal const String Configuration = 
#if DEBUG
			"Debug";
#else
			"Release";
#endif
        internal const String FullDescription = Description;
	}
	
}
