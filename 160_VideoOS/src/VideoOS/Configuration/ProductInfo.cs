namespace VideoOS.Configuration
{
	/// <summary>
	/// Product information.
	/// </summary>
	abstract class ProductInfo
	{
		/// <summary>
		/// Manufacturing company
		/// </summary>
		public const string Company = "Fabrikam Corporation";


		/// <summary>
		/// Product name
		/// </summary>
		public const string Product = "Common Components";


		/// <summary>
		/// Copyright information
		/// </summary>
		public const string Copyright = "Copyright © Fabrikam Corporation. All rights reserved";


		/// <summary>
		/// Trademarks
		/// </summary>
        public const string Trademark = "";


		/// <summary>
		/// Short company name.
		/// </summary>
		public const string ShortCompanyName = "Fabrikam";

		/// <summary>
		/// Short product name.
		/// </summary>
		public const string ShortProductName = "MeltaLio LPR";

		/// <summary>
		/// Long product name.
		/// </summary>
		public const string LongProductName = "MeltaLio License Plate Recognition";

		/// <summary>
		/// Major product version
		/// </summary>
		public const string Major = "1";

		/// <summary>
		/// Minor product version
		/// </summary>
		public const string Minor = "0";

		/// <summary>
		/// Build version
		/// </summary>
		public const string Build = "560";

		/// <summary>
		/// Build date
		/// </summary>
		public const string BuildDate = "2013-05-08T12:14:51+02:00";

		/// <summary>
		/// Normally not shown to customers
		/// </summary>
		public const string Revision = "2";

		/// <summary>
		/// Product version as shown by .exe or .dll
		/// </summary>
		public const string ProductVersion = Major + "." + Minor + "." + Build + "." + Revision;
	}
}
