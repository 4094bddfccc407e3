using System.IO;
using VideoOS.EventServer.Utils;
using VideoOS.Platform;

namespace VideoOS.Event.Server.Resources
{
	/// <summary>
	/// Interface for class that can give path to folder with files for this plugin
	/// </summary>
	public interface IResourcesFolderLocator
	{
		/// <summary>
		/// Path to folder with "resource" files
		/// </summary>
		string GetResourceFilePath { get; }
	}
}
