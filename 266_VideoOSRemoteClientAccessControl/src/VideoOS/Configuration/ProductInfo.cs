namespace VideoOS.Configuration
{
	/// <summary>
	/// Inherit to add version numbers, use VideoOS.Configuration.AssemblyInfo.* to get to these values.
	/// </summary>
	internal abstract class ProductInfo
	{
        // Edit product info here
        public const string Company = "";
        public const string Product = "VideoOS";
        public const string Copyright = "Copyright © Calbevia Systems A/S. All rights reserved";
        public const string Trademark = "";

        public const string Major   = "9";
        public const string Minor   = "0";
        public const string Build   = "984";
        public const string BuildDate = "2015-02-04T11:59:26+01:00";
        public const string Revision = "3";

        public const string ProductVersion = Major + "." + Minor + "." + Build + "." + Revision;
    }

	/// <summary>
	/// Inherit to add version numbers, use VideoOS.Configuration.AssemblyInfo.* to get to these values. 
	/// </summary>
	internal abstract class AssemblyInfo
	{
        // Edit assembly info here

        public const string MajorVersion = "1";
        public const string MinorVersion = "0";
        public const string BuildNumber  = "0";
        public const string Revision     = "0";

        public const string Version      = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision;
        public const string FileVersion  = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision;
        public const string Description     = "VideoOS.RemoteClient.AccessControl";
        public const string Comments        = "";

        #if (DEBUG)
        public const string Configuration = "Debug";
        #else
        public const string Configuration = "Release";
        #endif

        public const string FullDescription = Description + Comments + "";
        
	}
}
