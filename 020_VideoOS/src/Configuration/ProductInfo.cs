/*
 * Holds product-wide constant strings, with ProductVersion joining the four version parts into one
 * dotted string.
 */
namespace VideoOS.Configuration
{
	internal abstract class ProductInfo
	{
		public const string Company = "Contoso Video ApS";
		public const string Product = "Common Components";
		public const string Copyright = "Copyright © Contoso Video ApS. All rights reserved";
		public const string Trademark = "";

		public const string Major = "7";
		public const string Minor = "0";
		public const string Build = "369";
		public const string BuildDate = "24-08-2012 11:33:52";
		public const string Revision = "2";

		public const string ProductVersion = Major
			+ "." + Minor + "." + Build + "." + Revision;

	}
}
