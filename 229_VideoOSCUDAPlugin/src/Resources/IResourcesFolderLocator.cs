/*
 * Gives the full path of a resource file to load.
 */
namespace VideoOS.CUDAPlugin.Resources
{
    public interface IResourcesFolderLocator
    {
        string ResourceFilePath { get; }
    }
}
