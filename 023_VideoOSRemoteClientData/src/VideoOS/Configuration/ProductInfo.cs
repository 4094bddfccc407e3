using System;

namespace VideoOS.Configuration
{
	/// <summary>
	/// This class holds all product information.
	/// </summary>
	internal abstract class ProductInfo
	{
		/// <summary>Zero or several lines with information of the company that owns copyright to the product.  New lines are allowed in the string.</summary>
		public const string Company = "Calbevia Systems A/S";

		/// <summary>Name of the product.</summary>
		public const string Product = "VideoOS";

		/// <summary>Zero or several lines with information of the copyright.  New lines are allowed in the string.</summary>
		public const string Copyright = "Copyright © Calbevia Systems A/S. All rights reserved";

		/// <summary>Zero or several lines with information of trademarks, etc. related to the product.  New lines are allowed in the string.</summary>
		public const string Trademark = "";

		/// <summary>Major version</summary>
		public const string Major = "9";

		/// <summary>Minor version</summary>
		public const string Minor = "0";

		/// <summary>Build number</summary>
		public const string Build = "764";

		/// <summary>Date and time of build</summary>
		public const string BuildDate = "2014-09-12T09:10:50+02:00";

		/// <summary>Repository revision number</summary>
		public const string Revision = "2";

		/// <summary>Version of product as a string</summary>
		public const string ProductVersion = Major + "." + Minor + "." + Build + "." + Revision;

	}

}
