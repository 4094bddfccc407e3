using System;
using System.Threading.Tasks;

namespace VideoOS.Installer.UI.Framework.Backup
{
    /// <summary>
    /// <para>This interface define a class as a visitable command</para>
    /// <para>Visitable commands are used in connection to the Command Visitor pattern</para>
    /// </summary>
    public interface IVisitableCommandAsync
    {
        /// <summary>
        /// Identification token for Async calls
        /// </summary>
        /// <value>The tokens unique identifier.</value>
        Guid Token { get; }
        /// <summary>
        /// This method accepts a command visitor, enabling the command to interact with the visitos Visit method
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        Task AcceptAsync(ICommonCommandVisitorAsync visitor);
    }
}
