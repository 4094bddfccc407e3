namespace VideoOS.Central.Configuration
{
	using System.Runtime.CompilerServices;

	//
	// General Information about an assembly is controlled through the following
	// set of attributes. Change these attribute values to modify the information
	// associated with an assembly.
	//
	// Review the values of the assembly attributes

	internal abstract class AssemblyInfoServerBase
	{
		public const string Title = "";
		public const string Description = "";

		public const string Company = "Fabrikam";
		public const string Product = "MeltaLio Central Server";
		public const string Copyright = "Copyright © 2010 Fabrikam. All rights reserved";
		public const string Trademark = "";
		public const string MajorVersion = "3";
		public const string MinorVersion = "7";
		public const string BuildNumber = "0";
		public const string Revision = "0";
		public const string Culture = "";
		public const bool DelaySign = false;

		public const string KeyFileDirectory = @"c:\VideoOS\Common";
		public const string KeyFileName = @"videoos.snk";
	}

	internal class AssemblyInfo : AssemblyInfoServerBase
	{
		internal const string Title = "MeltaLio Central Component";
		internal const string Description = "MeltaLio Central Server Component";
		internal const string MajorVersion = "3";
		internal const string MinorVersion = "7";
		internal const string BuildNumber = "0";
		internal const string Revision = "0";

		internal const string Product = "MeltaLio Central Server";
		internal const string Version = MajorVersion + "." + MinorVersion + "." + BuildNumber +  "." + Revision;
		internal const string FileVersion = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision;
	}
}
