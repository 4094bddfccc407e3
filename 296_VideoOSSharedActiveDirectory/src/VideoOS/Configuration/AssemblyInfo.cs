namespace VideoOS.Configuration
{
	/// <summary>
	/// The shipped AssemblyInfo file.
	/// </summary>
	internal class AssemblyInfo : AssemblyInfoClientBase
	{
        public const string Title = "MeltaLio Central Client";
        public const string Description = "MeltaLio Central Client";
        public const string MajorVersion  = "3";
        public const string MinorVersion  = "7";
        public const string BuildNumber   = "0";
        public const string Revision      = "0";
		public const string Product = "MeltaLio Central Client";

		public const string Version = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision;
		public const string FileVersion = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision;
	}
}
