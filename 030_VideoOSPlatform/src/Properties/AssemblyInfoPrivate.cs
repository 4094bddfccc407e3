/*
 * Holds the assembly's version, build configuration and description strings as compile-time
 * constants that other code reads; the abstract internal class has no other members.
 */
namespace VideoOS.Platform.Properties
{
	internal abstract class AssemblyInfoPrivate
	{
		public const string Major = "1";
		public const string Minor = "0";
		public const string Revision = "0";
		public const string Build = "0";
		public const string BuildDate = "";
		public const string FileVersion = "1.0.0.0";
		public const string Description = "DRARIVEL Reference Component";
		public const string Comments = "";
		public const string Configuration = "Release";
		public const string FullDescription = "DRARIVEL Reference Component";
	}
}
