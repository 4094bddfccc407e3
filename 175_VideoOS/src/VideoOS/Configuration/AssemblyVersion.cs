/*
 * Defines product-wide and assembly-level metadata as string constants in two abstract classes;
 * being consts, they are copied into each referencing assembly at compile time, so changes need
 * those callers rebuilt.
 */
using System;

namespace VideoOS.Configuration
{
	abstract class ProductInfo
	{
		public const string Company = "";
		public const string Product = "VideoOS";

		public const string Copyright = "Copyright © Northwind Vision Ltd. All rights reserved";

		public const string Trademark = "";

		public const string Major = "9";
		public const string Minor = "0";
		public const string Build = "984";
		public const string BuildDate = "2015-02-04T11:59:26+01:00";
		public const string Revision = "3";

		/// <summary>
		/// Literal join of Major, Minor, Build and Revision with dots; edit it whenever any part
		/// changes.
		/// </summary>
		public const string ProductVersion = "9.0.984.3";

		protected ProductInfo()
		{
		}
	}

	abstract class AssemblyInfo
	{
		public const string MajorVersion = "1";
		public const string MinorVersion = "0";
		public const string BuildNumber = "0";
		public const string Revision = "0";

		/// <summary>
		/// Same four-part dotted join of the fields above.
		/// </summary>
		public const string Version = "1.0.0.0";
		public const string FileVersion = "1.0.0.0";

		public const string Description = "Common UI Component";
		public const string Comments = "";

		public const string Configuration = "Release";
		public const string FullDescription = "Common UI Component";

		protected AssemblyInfo()
		{
		}
	}
}
