/////////////////////////////////////////////////////////////////////////////
// Automatically created on 29.03.2012 11:50:47
/////////////////////////////////////////////////////////////////////////////

namespace VideoOS.Central.Configuration
{
	/// <summary>
	/// Common assembly information for the server components.
	/// </summary>
	internal abstract class AssemblyInfoServerBase
	{
		public const string Title = "";
        public const string Description = "";

        public const string Company = "Example Systems";
        public const string Product = "MeltaLio Central Server";

        public const string Copyright = "Copyright © 2010 Example Systems. All rights reserved";
		public const string Trademark = ""; 

		/// <summary>
		/// The assembly attributes join the four parts with dots into AssemblyVersion.
		/// </summary>
		public const string MajorVersion = "3";
		public const string MinorVersion = "7";
		public const string BuildNumber = "0";
		public const string Revision = "0";

        public const string Culture = ""; // Leave empty for neutral culture.
        
        public const bool DelaySign = false; 

        /// <summary>
        /// The key file is joined from this directory, a backslash and KeyFileName, and it is used
        /// only in non-DEBUG builds.
        /// </summary>
        public const string KeyFileDirectory = "c:\\VideoOS\\Common";
        public const string KeyFileName = "videoos.snk";
	}
}
