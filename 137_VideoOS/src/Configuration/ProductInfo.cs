namespace VideoOS.Configuration
{
	using System;
	using System.CodeDom.Compiler;
	using System.Xml.Serialization;
	using System.Runtime.CompilerServices;
	/*----------------
	BUILD STAMP
	----------------
	V	9
	M	0
	B	983
	C	2015-02-04T11:47:08+01:00
	R	3
	----------------*/
	internal abstract class ProductInfo
	{
		public const string Company = ""; 		/// <summary>Company name</summary>
		public const string Product = "VideoOS";		/// <summary>Product name</summary>
		public const string Copyright = "Copyright © Calbevia Systems A/S. All rights reserved"; 		/// <summary>Copyright string</summary>
		public const string Trademark = ""; 		/// <summary>Trademark string</summary>
		/// <summary>
		/// The version parts are strings so they can be joined into the constant ProductVersion.
		/// </summary>
		public const string Major = "9"; 		/// <summary>Version</summary>
		public const string Minor = "0"; 		/// <summary>Version</summary>
		public const string Build = "983"; 		/// <summary>Version</summary>
		public const string BuildDate = "2015-02-04T11:47:08+01:00"; 		/// <summary>Version</summary>
		public const string Revision = "3"; 		/// <summary>Version</summary>
		public const string ProductVersion = Major + "." + Minor + "." + Build + "." + Revision; 		/// <summary>Version</summary>
	}
}
