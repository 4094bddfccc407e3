namespace VideoOS.Configuration
{
	/// <summary>
	/// Base class for AssemblyInfo file... Holds the version no. and other relevant info for the assemblies.
	/// </summary>
	// Define information about the assembly in a shipped assembly
	internal abstract class AssemblyInfoClientBase
	{
		/// <summary>
		/// Holds the version no. and other relevant info for the assemblies.
		/// </summary>
        public const string Title = "";
        public const string Description = "MeltaLio Central Client";

        public const string Company = "Example Vendor";
        public const string Product = "MeltaLio Central Client";

        public const string Copyright  = "Copyright © 2005-2010 Example Vendor. All rights reserved";
        public const string Trademark  = "";
        /// <summary>
        /// The version parts are joined with dots into the assembly version string, so each must
        /// stay a plain number for the attribute to accept it.
        /// </summary>
        public const string MajorVersion  = "3";
        public const string MinorVersion  = "7";
        public const string BuildNumber   = "0";
        public const string Revision      = "0";
        public const string Culture    = "";
        public const bool   DelaySign  = false;
        /// <summary>
        /// The key file settings take effect only in non-DEBUG builds, where the assembly is signed
        /// with the key file.
        /// </summary>
        public const string	KeyFileDirectory = "c:\\VideoOS\\Common";
        public const string KeyFileName = "videoos.snk";
	}
}
