using VideoOS.Common.Integration.Configuration;
using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Carries an updated configuration manager snapshot to the visitor.
    /// </summary>
    [Serializable]
    [DataContract]
    public class UpdateConfigurationManagerCommand : CommonCommandBase, ICommandWithSource
    {
        /// <summary>
        /// Defaults to false, because the constructor leaves it unset; the security manager command
        /// sets its own flag to true.
        /// </summary>
        [DataMember]
        public bool PersistChanges { get; set; }

        /// <summary>
        /// Asks the server to answer with heartbeats while it applies the changes, so that a long
        /// save does not time out on the client's side.
        /// </summary>
        [DataMember]
        public bool SendHeartbeat { get; set; }

        /// <summary>
        /// The DTO is stored without a null check.
        /// </summary>
        public UpdateConfigurationManagerCommand(ConfigurationManagerDataTransferObject configurationManagerDto)
        {
            ConfigurationManagerDto = configurationManagerDto;
        }

        /// <summary>
        /// Gets an <see cref="ConfigurationManagerDataTransferObject"/> that contains the configuration that has been updated.
        /// </summary>
        /// <see cref="ConfigurationManagerDataTransferObject"/>
        [DataMember]
        public ConfigurationManagerDataTransferObject ConfigurationManagerDto
        {
            get;
            set;
        }

        /// <summary>
        /// A constant Guid identifies this command type; it must stay stable for receivers that
        /// match on it.
        /// </summary>
        Guid ICommandWithSource.SourceId
        {
            [DebuggerStepThrough]
            get { return new Guid("4988FA65-5520-4559-9295-87EBB932D033"); }
        }

        /// <summary>
        /// The command accept method (called from the command itself)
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
