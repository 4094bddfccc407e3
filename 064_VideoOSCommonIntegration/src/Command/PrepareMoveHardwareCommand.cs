/*
 * Carries a hardware id and a timeout in seconds, and dispatches itself to the matching Visit
 * overload of a synchronous or asynchronous command visitor.
 */
using System;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Used to prepare move hardware. Checks for alive tracks on hardware when done.
    /// </summary>
    public class PrepareMoveHardwareCommand : CommonCommandBase
    {
        public Guid HardwareId { get; private set; }

        /// <summary>
        /// Stored exactly as given; nothing checks its range, so zero or negative values pass
        /// through unchanged.
        /// </summary>
        public int TimeoutSeconds { get; private set; }

        public PrepareMoveHardwareCommand(Guid hardwareId, int timeoutSeconds)
        {
            HardwareId = hardwareId;
            TimeoutSeconds = timeoutSeconds;
        }
        
        public override void Accept(ICommandVisitor visitor)
        {
            // A null visitor throws ArgumentNullException before any dispatch.
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            visitor.Visit(this);
        }

        public override async Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            await visitor.Visit(this);
        }
    }
}
