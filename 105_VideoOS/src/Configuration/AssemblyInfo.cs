namespace VideoOS.Configuration
{
	using System;
	using System.Resources;
	
	internal abstract class AssemblyInfo
	{
		public const String MajorVersion = "1";
		public const String MinorVersion = "1";
		public const String BuildNumber = "0";
		public const String Revision = "0";
		public const String Version = "1.1.0.0";
		public const String FileVersion = "1.1.0.0";
		public const String Description = "Common Utilities";
		public const String Comments = "";
		public const String Configuration = "Release";
		public const String FullDescription = "Common Utilities";
		
		protected AssemblyInfo()
		{
		}
	}
}
