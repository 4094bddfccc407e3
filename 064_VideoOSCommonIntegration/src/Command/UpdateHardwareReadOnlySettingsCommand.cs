/*
 * Command carrying a hardware id and a settings XML string, both fixed at construction, to a
 * command visitor. It is marked only [Serializable], with no DataContract attributes.
 */
using System;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    [Serializable]
    public sealed class UpdateHardwareReadOnlySettingsCommand : CommonCommandBase
    {
        public Guid HardwareId
        {
            get; private set;
        }

        public string UpdatedSettingsXml
        {
            get; private set;
        }

        /// <summary>
        /// Neither value is validated: Guid.Empty or a null XML string is stored as given.
        /// </summary>
        public UpdateHardwareReadOnlySettingsCommand(Guid hardwareId, string updatedSettingsXml)
        {
            HardwareId = hardwareId;
            UpdatedSettingsXml = updatedSettingsXml;
        }

        public override void Accept(ICommandVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            visitor.Visit(this);
        }
        /// <summary>
        /// The async <see cref="M:VideoOS.Common.Integration.Command.CommandBase.AcceptAsync(ICommonCommandVisitorAsync)" />
        /// </summary>
        public override async Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
            if (visitor == null) throw new ArgumentNullException(nameof(visitor));
            await visitor.Visit(this);
        }
    }
}
