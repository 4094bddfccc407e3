namespace VideoOS.Configuration
{
	abstract internal class ProductInfo
	{
		public const string Company = "";
		public const string Product = "VideoOS";
        public const string Copyright = "Copyright © Example Vendor. All rights reserved";
		public const string Trademark = "";
		public const string Major = "21";
		public const string Minor = "1";
		public const string Build = "3624";
		public const string Revision = "2";
		/// <summary>
		/// Written as a literal rather than built from the four parts above, so changing one of
		/// them leaves this string unchanged.
		/// </summary>
		public const string ProductVersion = "21.1.3624.2";
	}
}
