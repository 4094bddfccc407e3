/*
 * Defines the request that asks the server to run a configuration backup action, serialized by
 * data contract with its Action and the Token inherited from CommandBase. Each instance also gets
 * its own SourceId at construction, and a visitor receives the command through Accept or
 * AcceptAsync, which dispatch to the overload for this type.
 */
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Installer.UI.Framework.Backup
{

    /// <summary>
    /// Command for handling the configuration backup process
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Common.Integration.Command")]
    public class BackupConfigCommand : CommonCommandBase, ICommandWithSource
    {
        #region Public Properties

        /// <summary>
        /// Fixed and shared by every instance, unlike the per-instance Token and SourceId, so it
        /// identifies this command type rather than one request.
        /// </summary>
        public static readonly Guid TokenId = new Guid("C3BE947B-8268-4D79-9BF4-37E5FD1E9B4B"); //BackupConfigCommand.TokenId

        /// <summary>
        /// Gets or sets the action.
        /// </summary>
        [DataMember]
        public BackupConfigAction Action { get; set; }


        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BackupConfigCommand"/> class.
        /// </summary>
        /// <param name="action">The action.</param>
        public BackupConfigCommand(BackupConfigAction action)
        {
            // The action is the only payload, and with no parameterless constructor every caller
            // must choose an action when creating the command.
            Action = action;
        }

        #endregion

        #region ICommandWithSource members

        /// <summary>
        /// Gets the identifier of the source to which a response should be sent.
        /// </summary>
        /// <value>
        /// The source identifier.
        /// </value>
        public Guid SourceId { get; } = Guid.NewGuid();

        #endregion

        #region ResponseBase members

        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override void Accept(ICommandVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException(nameof(visitor));
            // Passing this typed instance selects the visitor overload for BackupConfigCommand at
            // compile time, which is the double dispatch the visitor interfaces rely on.
            visitor.Visit(this);
        }

        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override async Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException(nameof(visitor));
            await visitor.Visit(this);
        }

        #endregion
    }
}
