using System;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// The ReplaceHardwareUpdateSystemConfigurationCommand class encapsulates the data relevant for a 'ReplaceHarddware' specialized replace command
    /// </summary>
    [Serializable]
    public class ReplaceHardwareUpdateSystemConfigurationCommand : UpdateSystemConfigurationCommand
    {
        /// <summary>
        /// Initializes a new instance of the ReplaceHardwareUpdateSystemConfigurationCommand class.
        /// </summary>
        /// <param name="systemConfigurationDto">Management Server system configuration.</param>
        public ReplaceHardwareUpdateSystemConfigurationCommand(SystemConfigurationDto systemConfigurationDto)
            : base(systemConfigurationDto)
        {
        }

        /// <summary>
        /// Accepts a command visitor by invoking its Visit method.
        /// </summary>
        /// <param name="visitor">The command visitor accepting the command.</param>
        public override void Accept(ICommandVisitor visitor)
        {
            // This override sends the command to its own visitor overload, so handlers can tell a
            // hardware replacement from a plain configuration update.
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
            visitor.Visit(this);
        }

        /// <summary>
        /// Accepts a command visitor by invoking its Visit method.
        /// </summary>
        /// <param name="visitor">The command visitor accepting the command.</param>
        public override async System.Threading.Tasks.Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
            // In an async method this exception is delivered through the returned task rather than
            // thrown synchronously.
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            await visitor.Visit(this);
        }
    }
}
