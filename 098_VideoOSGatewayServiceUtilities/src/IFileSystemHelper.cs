/*
 * Directory existence check, implemented by FileSystemHelper over Directory.Exists.
 */
namespace VideoOS.GatewayService.Utilities
{
    public interface IFileSystemHelper
    {
        bool DirectoryExists(string path);
    }
}
