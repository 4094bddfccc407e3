using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// The BackupConfigCommand class encapsulates the data relevant for a <see cref="BackupConfigAction"/> configuration action
    /// </summary>
    [Serializable]
    [DataContract]
    public class BackupConfigCommand : CommonCommandBase, ICommandWithSource
    {
        /// <summary>
        /// The security token to currently control that the caller is an administrator
        /// </summary>
        public static readonly Guid TokenId = new Guid("C3BE947B-8268-4D79-9BF4-37E5FD1E9B4B");

        /// <summary>
        /// Gets or sets the BackupConfigAction to handle
        /// </summary>
        [DataMember]
        public BackupConfigAction Action { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BackupConfigCommand"/> class.
        /// </summary>
        /// <param name="action">The <see cref="BackupConfigAction"/> to perform</param>
        public BackupConfigCommand(BackupConfigAction action)
        {
            // The action is stored unchecked and stays settable through the public property.
            Action = action;
        }

        /// <summary>
        /// Provides the SourceId, which is a new unique id on every call
        /// </summary>
        public Guid SourceId
        {
            // A fresh GUID on every read means no two backup commands share a source, so the
            // executor never holds one back for another of the same kind; two reads of this
            // property never compare equal.
            get { return Guid.NewGuid(); }
        }

        /// <summary>
        /// Accepts a command visitor by invoking its Visit method.
        /// </summary>
        /// <param name="visitor">The command visitor accepting the command.</param>
        public override void Accept(ICommandVisitor visitor)
        {
            // Null visitors are rejected before dispatch so the failure names the argument.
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
        public override async Task AcceptAsync(ICommonCommandVisitorAsync visitor)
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
