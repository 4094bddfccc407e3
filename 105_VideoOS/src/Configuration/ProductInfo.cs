namespace VideoOS.Configuration
{
	using System;
	
	internal abstract class ProductInfo
	{
		public const String Company = "";
		public const String Product = "VideoOS";
		public const String Copyright = "Copyright © Example Video Corp. All rights reserved";
		public const String Trademark = "";
		public const String Major = "10";
		public const String Minor = "1";
		public const String Build = "1127";
		public const String Revision = "1";
		/// <summary>
		/// The full version is a separate literal, not built from the four parts above, so edit it
		/// whenever they change.
		/// </summary>
		public const String ProductVersion = "10.1.1127.1";
		
		protected ProductInfo()
		{
		}
	}
}
