using System;

[assembly: System.Reflection.AssemblyConfiguration("Release")]
[assembly: System.Reflection.AssemblyProduct(VideoOS.Configuration.ProductInfo.Product)]
[assembly: System.Reflection.AssemblyCompany(VideoOS.Configuration.ProductInfo.Company)]
[assembly: System.Reflection.AssemblyCopyright(VideoOS.Configuration.ProductInfo.Copyright)]
[assembly: System.Reflection.AssemblyTrademark(VideoOS.Configuration.ProductInfo.Trademark)]
[assembly: System.Reflection.AssemblyVersion(VideoOS.Configuration.AssemblyInfo.Version)]
[assembly: System.Reflection.AssemblyFileVersion(VideoOS.Configuration.AssemblyInfo.FileVersion)]
[assembly: System.Reflection.AssemblyInformationalVersion(VideoOS.Configuration.AssemblyInfo.Version)]
[assembly: System.Reflection.AssemblyDescription(VideoOS.Configuration.AssemblyInfo.Description)]
[assembly: System.Reflection.AssemblyTitle(VideoOS.Configuration.AssemblyInfo.FullDescription)]
namespace VideoOS.Configuration {
	/// <summary>
	/// Provides assembly attributes with version information.
	/// </summary>
    abstract class AssemblyInfo {
		/// <summary>
		/// must match the one(s) in all of the binary files
		/// </summary>
		public const string MajorVersion							= "1";
		/// <summary>
		/// must match the one(s) in all of the binary files
		/// </summary>
		public const string MinorVersion							= "0";
		public const string BuildNumber								= "0";
		/// <summary>
		/// must match the one(s) in all of the binary files
		/// </summary>
		public const string Revision								= "0";
		/// <summary>
		/// must match the one(s) in all of the binary files
		/// </summary>
		public const string Version									= "1.0.0.0";
		/// <summary>
		/// must match the one(s) in all of the binary files
		/// </summary>
		public const string FileVersion								= "1.0.0.0";

        public const string Description                             = "Keyboard Support Plugin Component";

        public const string Comments                                = "";

        public const string Configuration                           = "Release";

        public const string FullDescription                         = Description;
    }
}
