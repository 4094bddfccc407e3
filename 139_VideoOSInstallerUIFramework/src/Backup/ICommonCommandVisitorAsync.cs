using System.Threading.Tasks;

namespace VideoOS.Installer.UI.Framework.Backup
{
    /// <summary>
    /// The command visitor is an implementation of the Visitor pattern, revolving around visitable Commands
    /// </summary>
    public interface ICommonCommandVisitorAsync
    {
        /// <summary>
        /// Visits the specified Backup command asynchronously
        /// </summary>
        /// <param name="command">The Backup command.</param>
        Task Visit(BackupConfigCommand command);
    }
}
