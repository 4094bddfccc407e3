namespace VideoOS.SoftwareManager.Core.Task
{
    /// <summary>
    /// Imports a package file into a repository.
    /// </summary>
    public abstract class ImportPackageTask : Task
    {
    }
}
