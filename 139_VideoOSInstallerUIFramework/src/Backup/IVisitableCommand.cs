namespace VideoOS.Installer.UI.Framework.Backup
{
    /// <summary>
    /// <para>This interface define a class as a visitable command</para>
    /// <para>Visitable commands are used in connection to the Command Visitor pattern</para>
    /// </summary>
    public interface IVisitableCommand
    {
        /// <summary>
        /// The token ties a command to its responses, so it should be unique per command instance.
        /// </summary>
        System.Guid Token { get; }
        /// <summary>
        /// This method accepts a command visitor, enabling the command to interact with the visitos Visit method
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        void Accept(ICommandVisitor visitor);
    }
}
