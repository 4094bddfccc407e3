using System.Reflection;
using System.Configuration.Assemblies;
using System.Resources;


[assembly: AssemblyConfiguration(VideoOS.Configuration.AssemblyInfo.Configuration)]
[assembly: AssemblyProduct(VideoOS.Configuration.ProductInfo.Product)]
[assembly: AssemblyCompany(VideoOS.Configuration.ProductInfo.Company)]
[assembly: AssemblyCopyright(VideoOS.Configuration.ProductInfo.Copyright)]
[assembly: AssemblyTrademark(VideoOS.Configuration.ProductInfo.Trademark)]
[assembly: AssemblyCulture("")]
[assembly: AssemblyDescription(VideoOS.Configuration.AssemblyInfo.Description)] // For doxygen

//automatically generated during Rosetta build
namespace VideoOS.Configuration {
	abstract class ProductInfo {
		public const string Company = "Calbevia Systems A/S";
		public const string Product = "Common Components";
		public const string Copyright = "Copyright © Calbevia Systems A/S. All rights reserved";
		public const string Trademark = "";
		public const string Major = "7";
		public const string Minor = "0";
		public const string Build = "672";
		public const string BuildDate = "01-02-2013 12:10:41";
		public const string Revision = "3";
		public const string ProductVersion = "7.0.672.3";
	}
	
	abstract class AssemblyInfo : ProductInfo {
		public const string Description = "VideoOS EventServer Communication";
		public const string Comments = "";
		public const string Configuration = "Release";
		public const string FullDescription = "VideoOS EventServer Communication";
	}
} 
