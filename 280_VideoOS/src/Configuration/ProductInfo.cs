#pragma warning disable 1591
#pragma warning disable 1570
#pragma warning disable 1572


namespace VideoOS.Configuration {
	
	
	/// <summary>
	/// General product information
	/// </summary>
	internal abstract class ProductInfo {
		
		public const string	Company              = "";
		/// <summary>
		/// Product name shared by the assembly metadata of this component; it is a compile-time
		/// constant.
		/// </summary>
		public const string	Product              = "VideoOS";
		public const string	Copyright            = "Copyright © Northwind Vision Corp. All rights reserved";
		public const string	Trademark            = "";
		/// <summary>
		/// File version major
		/// </summary>
		public const string	Major                = "21";
		/// <summary>
		/// File version minor
		/// </summary>
		public const string	Minor                = "1";
		/// <summary>
		/// File version build
		/// </summary>
		public const string	Build                = "3584";
		/// <summary>
		/// File version maintenance
		/// </summary>
		public const string	Revision             = "2";
		/// <summary>
		/// Kept by hand in step with Major, Minor, Build and Revision above, since nothing here
		/// derives it; "21", "1", "3584" and "2" give "21.1.3584.2", so a change to any part must
		/// be repeated here.
		/// </summary>
		public const string	ProductVersion       = "21.1.3584.2";
	}
}

#pragma warning restore 1591
#pragma warning restore 1570
#pragma warning restore 1572
