namespace VideoOS.Configuration
{
	/// <summary>Information about the product.</summary>
	internal abstract class ProductInfo
	{
		public const string Company = "Contoso Vision ApS";
		public const string Product = "Common Components";
		public const string Copyright = "Copyright © Contoso Vision ApS. All rights reserved";
		public const string Trademark = "";
		public const string Major = "7";
		public const string Minor = "0";
		public const string Build = "671";
		public const string BuildDate = "01-02-2013 11:50:55";
		public const string Revision = "3";
		public const string ProductVersion = "7.0.671.3";
	}
}
