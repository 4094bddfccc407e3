namespace VideoOS.Installer.UI.Framework.Backup
{
    /// <summary>
    /// The response visitor is an implementation of the Visitor pattern, revolving around
    /// visitable Responses
    /// </summary>
    public interface ICommonResponseVisitor
    {
        /// <summary>
        /// Each response type has its own overload, so a new response type needs a matching method
        /// here and in the async visitor.
        /// </summary>
        void Visit(BackupConfigStatusResponse response);
        void Visit(BackupConfigCompletedResponse response);
        void Visit(BackupConfigAbortedResponse response);
        void Visit(BackupConfigFailedResponse response);
        void Visit(HeartBeatResponse response);
    }
}
