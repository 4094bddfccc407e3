namespace LPRPluginCustomUIWizardPage
{
	/// <summary>Common version number for all assemblies plus assembly specific info</summary>
	internal abstract class AssemblyInfo
	{
		internal const string Major = "23";
		internal const string Minor = "2";
		internal const string Build = "27";
		internal const string Revision = "1";

		internal const string BuildDate = "6/1/2023 11:25:13 PM";
		internal const string Version =
			Major + "." +
			Minor + "." +
			Build + "." +
			Revision;
		internal const string FileVersion =
			Major + "." +
			Minor + "." +
			Build + "." +
			Revision;
		internal const string AssemblyVersion = "1.0.0.0";

		internal const string CompanyName = "";
		internal const string Copyright = "Copyright © Sample Vendor Ltd. All rights reserved";
		internal const string Trademark = "";
		internal const string ProductName = "VideoOS"; 

		internal const string Description = "Internal component";
		internal const string Comments = "";
		internal const string Configuration = "Release";

		internal const string FullDescription = Description;
	}
}
