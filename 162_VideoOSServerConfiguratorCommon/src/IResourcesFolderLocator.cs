/*
 * Supplies the full path of the resource file to load.
 */
namespace VideoOS.ServerConfigurator.Common
{
    public interface IResourcesFolderLocator
    {
        string GetResourceFilePath { get; }
    }
}
