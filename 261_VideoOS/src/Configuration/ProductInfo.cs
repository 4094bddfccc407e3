namespace VideoOS.Configuration
{
    internal abstract class ProductInfo
    {
		public const string Company = "";
		public const string Product = "VideoOS";
		public const string Copyright = "Copyright © Northwind Corp. All rights reserved";
		public const string Trademark = "";	
		public const string Major = "21";
		public const string Minor = "1";
		public const string Build = "3584";
		public const string Revision = "2";
		/// <summary>
		/// This is a literal, so it must be kept in step by hand with Major, Minor, Build and
		/// Revision joined by dots.
		/// </summary>
		public const string ProductVersion = "21.1.3584.2";
    }
}
