using System.Reflection;

namespace VideoOS.Central.Configuration
{
	/// <summary>
	/// This assembly file include constants that will be included in the 
	/// assyembly unlike version and culture which expects the generation of 
	/// a strong named assembly specific file. The infromation in the file
	/// include general information which can be used to add a special sign
	/// to the compiled product.
	/// </summary>
	internal class AssemblyInfo : VideoOS.Central.Configuration.AssemblyInfoServerBase
	{
		internal const string Title = "VideoOS Central Component";
		internal const string Description = "VideoOS Central Component";

		internal const string AssemblyVersion = "4.0.0.0";
		internal const string FileVersion = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision;
		internal const string ProductVersion = "1.0.0.1";
	}
}
