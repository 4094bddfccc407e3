namespace VideoOS.Installer.UI.Framework.Backup
{
    /// <summary>
    /// The command visitor is an implementation of the Visitor pattern, revolving around visitable Commands
    /// </summary>
    public interface ICommandVisitor
    {
        /// <summary>
        /// Adding a command type means adding an overload here and in every implementing visitor.
        /// </summary>
        void Visit(BackupConfigCommand command);
    }
}
