#pragma warning disable 1591
#pragma warning disable 1570
#pragma warning disable 1572


namespace VideoOS.Configuration {
	
	
	/// <summary>
	/// Assembly information
	/// </summary>
	internal abstract class AssemblyInfo {
		
		public const string	MajorVersion         = "1";
		public const string	MinorVersion         = "0";
		public const string	BuildNumber          = "0";
		public const string	RevisionNumber       = "0";
		public const string	Version              = "1.0.0.0";
		public const string	FileVersion          = "1.0.0.0";
		public const string	Description          = "Common Login Component";
		public const string	Comments             = "";
		public const string	Configuration        = "Release";
		public const string	FullDescription      = "Common Login Component";
	}
}

#pragma warning restore 1591
#pragma warning restore 1570
#pragma warning restore 1572
