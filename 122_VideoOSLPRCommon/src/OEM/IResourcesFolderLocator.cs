/*
 * Exposes a single read-only path to a resource file.
 */
namespace VideoOS.LPR.Common.OEM
{
    public interface IResourcesFolderLocator
    {
        string ResourceFilePath { get; }        
    }
}
