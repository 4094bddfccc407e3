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
	internal abstract class AssemblyInfoServerBase
	{
		/// <summary>
		/// Title information, to be used by the client.
		/// </summary>
		internal const string Title = "";
		/// <summary>
		/// Describe the compiled assembly.
		/// </summary>
		internal const string Description = "";
		/// <summary>
		/// Stating the name of the company that have compiled the code.
		/// </summary>
		internal const string Company = "Fabrikam Vision ApS";
		/// <summary>
		/// Product name to be used by client.
		/// </summary>
		internal const string Product = "Fabrikam MeltaLio Event Server";
		/// <summary>
		/// Copyright information, to communicate copyright agreements to the client.
		/// </summary>
		internal const string Copyright = "© 2010 Fabrikam Vision. All rights reserved";
		/// <summary>
		/// Define the trademark under which the client will find the product.
		/// </summary>
		internal const string Trademark = "";

		/// <summary>
		/// Handle the expected major version of the API component to be used between
		/// the client and the server.
		/// </summary>
		internal const string MajorVersion = "1";
		/// <summary>
		/// Handle the expected minor version of the API component to be used between
		/// the client and the server.
		/// </summary>
		internal const string MinorVersion = "0";
		/// <summary>
		/// Handle the expected build number of the API component to be used between
		/// the client and the server.
		/// </summary>
		internal const string BuildNumber = "44061";
		/// <summary>
		/// Handle the expected revision number of the API component to be used between
		/// the client and the server.
		/// </summary>
		internal const string Revision = "1";
		/// <summary>
		/// Handle the version of the compiled and delivered server assembly. To be used
		/// when verifying the client and server version. The client and server version
		/// has to comply before they are able to communicate.
		/// </summary>
		internal const string AssemblyVersion = "1.0.0.0";

		// Defines the culture that the API component is compiled for.
		internal const string Culture = "";
		// Defines whether a delayed approval is required by an external entity.
		// Else just define that a new build of the server code have happend.
		internal const bool DelaySign = false;
	}
}
