/*
 * Contract with one read-only string property naming a resource file path.
 */
namespace VideoOS.EventServer.Util.Resources
{
	public interface IResourcesFolderLocator
	{
		string GetResourceFilePath { get; }
	}
}
