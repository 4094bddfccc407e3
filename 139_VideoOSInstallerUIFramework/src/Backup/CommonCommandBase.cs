using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Installer.UI.Framework.Backup
{
    /// <summary>
    /// Base class for all commands, containing extra visitor accepts for the command.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Common.Integration.Command")]
    public abstract class CommonCommandBase : CommandBase, IVisitableCommand, IVisitableCommandAsync
    {
        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public abstract void Accept(ICommandVisitor visitor);

        /// <summary>
        /// Accepts the specified asynchronous visitor.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        /// <returns></returns>
        public abstract Task AcceptAsync(ICommonCommandVisitorAsync visitor);
    }
}
