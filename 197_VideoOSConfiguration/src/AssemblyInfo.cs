#pragma warning disable 1591

namespace VideoOS.Configuration
{
    #region ProductInfo internal class

    internal abstract class ProductInfo
    {
        public const string Company = "";
        public const string Product = "VideoOS";
        public const string Copyright = "Copyright © Example Vendor Ltd. All rights reserved";
        public const string Trademark = "";
        public const string Major = "21";
        public const string Minor = "1";
        public const string Build = "3584";
        public const string Revision = "2";
        public const string ProductVersion = "21.1.3584.2";

		//make sure no one can create instance of this class, but still allow inheritance
		protected ProductInfo()
		{}
    }
    #endregion

    #region AssemblyInfo internal class

    internal abstract class AssemblyInfo
    {
        public const string MajorVersion = "1";
        public const string MinorVersion = "0";
        public const string BuildNumber = "0";
        public const string RevisionNumber = "0";
        public const string Version = "1.0.0.0";
        public const string FileVersion = "1.0.0.0";

        public const string Description = "Common Definition Component";

        public const string Comments = "";            // Useful comments

        public const string Configuration = "Release";

        public const string FullDescription= Description + Comments;

        //make sure no one can create instance of this class, but still allow inheritance
		protected AssemblyInfo()
		{}
    }
	#endregion
}
