#pragma warning disable 1591
using System.Reflection;

namespace VideoOS.Configuration
{
	#region Internal classes

	/// <summary>
	/// Assembly description of assembly VideoOS.RemoteClient.Plugin.AdvKeyControl
	/// </summary>
	internal abstract class AssemblyInfo
	{
		public const string MajorVersion = "1";
		public const string MinorVersion = "0";
		public const string BuildNumber = "0";
		public const string Revision = "0";
		public const string Version = "1.0.0.0";
		public const string FileVersion = "1.0.0.0";
		public const string Description = "Advanced Keyboard Control Plugin Component";
		public const string Comments = "";
#if DEBUG
		public const string Configuration = "Debug";
#else
		public const string Configuration = "Release";
#endif
		public const string FullDescription = "Advanced Keyboard Control Plugin Component";
	}

	/// <summary>
	/// Generated product description of assembly VideoOS.RemoteClient.Plugin.AdvKeyControl
	/// </summary>
	internal abstract class ProductInfo
	{
		public const string Company = "Northwind Video A/S";
		public const string Product = "Common Components";
		public const string Copyright = "Copyright © Northwind Video A/S. All rights reserved";
		public const string Trademark = "";
		public const string Major = "8";
		public const string Minor = "0";
		public const string Build = "1305";
		public const string BuildDate = "2013-05-13T16:44:07+02:00";
		public const string Revision = "1";
		public const string ProductVersion = "8.0.1305.1";
	}
	#endregion
}
#pragma warning restore 1591
