using System;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Command requesting an automatic discovery of devices.
    /// </summary>
    public class AutomaticDiscoveryCommand : CommonCommandBase
    {
        /// <summary>
        /// Accepts a command visitor.
        /// </summary>
        /// <param name="visitor">The visitor instance which should visit this instance.</param>
        public override void Accept(ICommandVisitor visitor)
        {
            // Double dispatch: the visitor gets the concrete command type without a type check.
            if (visitor == null) throw new ArgumentNullException("visitor");

            visitor.Visit(this);
        }

        /// <summary>
        /// Invokes the <see cref="ICommonCommandVisitorAsync.Visit(AutomaticDiscoveryCommand)" /> method.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override async System.Threading.Tasks.Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
            await visitor.Visit(this);
        }
    }
}
