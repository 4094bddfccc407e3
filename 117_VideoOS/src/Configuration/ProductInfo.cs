namespace VideoOS.Configuration
{
	/// <summary>
	/// Product relevant information.
	/// </summary>
	/// <remarks>
	/// This file is generated automatically - any changes will be removed next time the wizard is run.
	/// </remarks>
	internal abstract class ProductInfo
	{
		/// <summary>
		/// Company name.
		/// </summary>
        public const string Company = "";

		/// <summary>
		/// Product name.
		/// </summary>
        public const string Product = "VideoOS";

		/// <summary>
		/// Copyright information.
		/// </summary>
        public const string Copyright = "Copyright © Fabrikam Corp. All rights reserved";

		/// <summary>
		/// Trademark information.
		/// </summary>
        public const string Trademark = "";

		/// <summary>
		/// Major version number (1.X.X.X).
		/// Used when an old version must normally be completely replaced with a new version.
		/// </summary>
		public const string Major = "9";

		/// <summary>
		/// Minor version number (X.1.X.X).
		/// Used when an old version may co-exist with a new version side by side.
		/// </summary>
		public const string Minor = "0";

		/// <summary>
		/// Build number (X.X.1.X).
		/// </summary>
		public const string Build = "983";

		/// <summary>
		/// Time the build was taken.
		/// </summary>
		public const string BuildDate = "2015-02-04T11:47:08+01:00";

		/// <summary>
		/// Revision (X.X.X.1).
		/// Arbitrary, not normally used for anything.
		/// </summary>
		public const string Revision = "3";

        /// <summary>
        /// Current version
        /// </summary>
        public const string ProductVersion = Major + "." + Minor + "." + Build + "." + Revision;
	}
}
