namespace VideoOS.Configuration
{
    /// <summary>
    /// Provides information that should be used in the Assembly tag of .Net assemblies created from this product solution.
    /// GENERATED CODE - bulk changes to this file will quickly result in errors at buildtime - don't do this!
    /// </summary>
    internal abstract class AssemblyInfo
    {
		/// <summary>
		/// Major Product Version
		/// </summary>
        public const string MajorVersion = "1";
		/// <summary>
		/// Minor Product Version
		/// </summary>
        public const string MinorVersion = "0";
		/// <summary>
		/// Product build number
		/// </summary>
        public const string BuildNumber = "0";
		/// <summary>
		/// Product revision number
		/// </summary>
        public const string Revision = "0";
        /// <summary>
        /// Version value for Version attribute
        /// </summary>
        public const string Version = "1.0.0.0";
        /// <summary>
        /// Version value for FileVersion attribute
        /// </summary>
        public const string FileVersion = "1.0.0.0";
        /// <summary>
        /// Description value for Description attribute
        /// </summary>
        public const string Description = "Service Channel";
        /// <summary>
        /// Comments value for Comments attribute
        /// </summary>  
        public const string Comments = "";
        /// <summary>
        /// Configuration value for Configuration attribute
        /// </summary>  
        public const string Configuration = "Release"; // for debug "Debug", for release "Release"
        /// <summary>
        /// Full description of product and assembly for e.g. setup VERSIONINFO value
        /// </summary>
        public const string FullDescription = "Service Channel";
    }
}
