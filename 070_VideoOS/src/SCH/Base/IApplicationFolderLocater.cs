/*
 * Lets callers replace how the folder holding a resource file is found.
 */
namespace VideoOS.SCH.Base
{
    public interface IApplicationFolderLocater
    {
        string GetApplicationFolder(string resourceFileName);
    }
}
