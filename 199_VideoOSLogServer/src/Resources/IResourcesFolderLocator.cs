/*
 * Supplies the full path of the resource file that OemResources loads.
 */
namespace VideoOS.LogServer.Resources
{
    public interface IResourcesFolderLocator
    {
        string ResourceFilePath { get; }
    }
}
