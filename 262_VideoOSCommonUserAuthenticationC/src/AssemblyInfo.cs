namespace VideoOS.Common.UserAuthenticationCache {
	internal abstract class AssemblyInfo {
		internal const string Major = "1";
		internal const string Minor = "0";
		internal const string Build = "0";
		internal const string Revision = "1";
		internal const string BuildDate = "";
		internal const string Version = Major + "." + Minor + "." + Build + "." + Revision;
		internal const string FileVersion = Major + "." + Minor + "." + Build + "." + Revision;
		internal const string AssemblyVersion = Major + "." + Minor + "." + Build + "." + "0";
		internal const string CompanyName = "";
		internal const string Copyright = "Copyright © Northwind Software. All rights reserved";
		internal const string Trademark = "";
		internal const string ProductName = "VideoOS";
		internal const string Description = "User authentication cache component";
		internal const string Comments = "";
		internal const string Configuration = "Release";
		internal const string FullDescription = Description;
	}
}
