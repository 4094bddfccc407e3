using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Command which can be sent to remote site to request all recorders on that site to attach missing hardware devices (usually lost after the database is restored).
    /// </summary>
    [Serializable]
    [DataContract]
    public class RecorderAttachCommand : CommonCommandBase
    {
        /// <summary>
        /// Default implementation
        /// </summary>
       public RecorderAttachCommand()
        {
        }

        /// <summary>
        /// Default override
        /// </summary>
        public override void Accept(ICommandVisitor visitor)
        {
            // A null visitor is rejected before dispatch.
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            visitor.Visit(this);
        }
        /// <summary>
        /// The async <see cref="M:VideoOS.Common.Integration.Command.CommandBase.AcceptAsync(ICommonCommandVisitorAsync)" />
        /// </summary>
        public override async Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
            // Async counterpart with the same null rule.
            if (visitor == null) throw new ArgumentNullException(nameof(visitor));
            await visitor.Visit(this);
        }
    }
}
