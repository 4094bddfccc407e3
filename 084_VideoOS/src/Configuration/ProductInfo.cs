using VideoOS.Configuration;
using VideoOS.Log;

namespace VideoOS.Configuration
{
    /// <summary>
    /// Class holding product information.
    /// </summary>
	internal abstract class ProductInfo
	{
		/// <summary>
		/// <para>Company name.</para>
		/// </summary>
		public const string Company = "Calbevia Systems A/S";
		/// <summary>
		/// <para>Product name.</para>
		/// </summary>
		public const string Product = "Common Components";
		/// <summary>
		/// <para>Copyright.</para>
		/// </summary>
		public const string Copyright = "Copyright © Calbevia Systems A/S. All rights reserved";
		/// <summary>
		/// <para>Trade Mark.</para>
		/// </summary>
		public const string Trademark = "";

		/// <summary>
		/// <para>Company short name.</para>
		/// </summary>
		public const string ShortCompanyName = "Calbevia";
		/// <summary>
		/// <para>Product short name.</para>
		/// </summary>
		public const string ShortProductName = "MeltaLio LPR";

		/// <summary>
		/// <para>Long product name.</para>
		/// </summary>
		public const string LongProductName = "MeltaLio License Plate Recognition";		
		
		/// <summary>
		/// <para>Major version.</para>
		/// </summary>
        public const string Major = "1";
		/// <summary>
		/// <para>Minor version.</para>
		/// </summary>
		public const string Minor = "0";
		/// <summary>
		/// <para>Build version.</para>
		/// </summary>
        public const string Build = "560";
		/// <summary>
		/// <para>Build date.</para>
		/// </summary>
		public const string BuildDate = "2013-05-08T12:14:51+02:00";		
		/// <summary>
		/// <para>Revision version.</para>
		/// </summary>
		public const string Revision = "2";
		/// <summary>
		/// <para>Product version.</para>
		/// </summary>
		public const string ProductVersion = Major + "." + Minor + "." + Build + "." + Revision;
	}
}
