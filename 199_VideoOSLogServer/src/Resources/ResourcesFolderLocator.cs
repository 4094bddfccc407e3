/*
 * Points to resources.xml in the directory of the process's entry assembly, working the path out
 * again on every read.
 */
using System.IO;
using System.Reflection;

namespace VideoOS.LogServer.Resources
{
	internal class ResourcesFolderLocator : IResourcesFolderLocator
	{
		private const string ResourceFilename = "resources.xml";

		public string ResourceFilePath => Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), ResourceFilename);
	}
}
