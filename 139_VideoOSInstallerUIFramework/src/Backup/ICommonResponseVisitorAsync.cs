using System.Threading.Tasks;

namespace VideoOS.Installer.UI.Framework.Backup
{
    /// <summary>
    /// The response visitor is an implementation of the Visitor pattern, revolving around
    /// visitable Responses
    /// </summary>
    public interface ICommonResponseVisitorAsync
    {
        /// <summary>
        /// Visits the specified backup config status response asynchronously.
        /// </summary>
        /// <param name="response">The backup config status response.</param>
        Task Visit(BackupConfigStatusResponse response);
        /// <summary>
        /// These mirror the synchronous visitor overloads one for one, so both interfaces must be
        /// changed together.
        /// </summary>
        Task Visit(BackupConfigCompletedResponse response);
        Task Visit(BackupConfigAbortedResponse response);
        Task Visit(BackupConfigFailedResponse response);
        Task Visit(HeartBeatResponse response);
    }
}
