namespace VideoOS.Configuration {
	using System;
	using System.Runtime.CompilerServices;

	internal abstract class AssemblyInfo {

		public const String MajorVersion = "1";
		public const String MinorVersion = "0";
		public const String BuildNumber = "0";
		public const String Revision = "0";

		/// <summary>
		/// Written out rather than built from the four parts above, so edit them together; callers
		/// compile in const values and must be rebuilt.
		/// </summary>
		public const String Version = "1.0.0.0";
		public const String FileVersion = "1.0.0.0";
		public const String Description = "VideoOS.RemoteClient.OpticalMediaRecorder";
		public const String Comments = "";
		public const String Configuration = "Release";
		public const String FullDescription = Description;
	}
}
