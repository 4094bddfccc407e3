using System;

namespace VideoOS.Configuration
{
	/// <summary>
	/// Product version of assembly.
	/// </summary>
	abstract class ProductInfo
	{
		// Product name
		/// <summary>
		/// Company empty
		/// </summary>
		public const string Company = "";
		/// <summary>
		/// Product text
		/// </summary>
		public const string Product = "Common Components";
		
		// Copyright.
		/// <summary>
		/// Copyright empty
		/// </summary>
		public const string Copyright = "";
		/// <summary>
		/// Trademark empty 
		/// </summary>
		public const string Trademark = "";


		// The product version is used on the distributed file sets.
		/// <summary>
		/// Major version
		/// </summary>
		public const string Major = "1";
		/// <summary>
		/// Minor version
		/// </summary>
		public const string Minor = "0";
		/// <summary>
		/// Build number
		/// </summary>
		public const string Build = "0";
		/// <summary>
		/// Revision
		/// </summary>
		public const string Revision = "0";

		// Assembly product version
		/// <summary>
		/// Version 
		/// </summary>
		public const string ProductVersion = Major + "." + Minor + "." + Build + "." + Revision;
	}
}
