using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// The BackupConfigStatusResponse class contains status information during backup operation for the BackupConfigCommand class
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class BackupConfigStatusResponse : CommonResponseBase
    {
        /// <summary>
        /// Gets or sets the current BackupConfig action status
        /// </summary>
        [DataMember]
        public BackupConfigActionStatus ActionStatus { get; set; }

        /// <summary>
        /// Gets the name of the current component handled
        /// </summary>
        [DataMember]
        public string ComponentName { get; private set; }

        /// <summary>
        /// Gets or sets the current action progress between 0 and 100
        /// </summary>
        [DataMember]
        public int CurrentActionProgress { get; set; }

        /// <summary>
        /// Initializes a new instance of the BackupConfigStatusResponse class.
        /// </summary>
        /// <param name="status">The status of the server execution.</param>
        /// <param name="componentName">The name of the component handled</param>
        /// <param name="currentActionProgress">The current progress between 0 and 100</param>
        public BackupConfigStatusResponse(BackupConfigActionStatus status, string componentName, int currentActionProgress)
        {
            // The progress value is stored as given; nothing clamps it to the 0 to 100 range the
            // comments describe.
            ActionStatus = status;
            // ComponentName is fixed after construction while ActionStatus and progress stay
            // settable for later updates.
            ComponentName = componentName;
            CurrentActionProgress = currentActionProgress;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            // Only the type name is printed, so logs show which response arrived but not its
            // progress or component.
            return GetType().Name;
        }

        /// <summary>
        /// Accepts a command visitor by invoking its Visit method.
        /// </summary>
        /// <param name="visitor">The command visitor accepting the command.</param>
        public override void Accept(ICommonResponseVisitor visitor)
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
        public override async Task AcceptAsync(ICommonResponseVisitorAsync visitor)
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
