using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Activate userdefined event on remote site
    /// </summary>
    [Serializable]
    [DataContract]
    public class ActivateUserDefinedEventOnRemoteSiteCommand : CommonCommandBase
    {
        /// <summary>
        /// Gets or sets remote site Id
        /// </summary>
        [DataMember]
        public Guid SiteId { get; set; }

        /// <summary>
        /// Gets or sets the name of the user defined event that must be activated
        /// </summary>
        [DataMember]
        public string UserDefinedEventNameOrId { get; set; }

        /// <summary>
        /// Creates a new command
        /// </summary>
        /// <param name="siteId">remote SiteId</param>
        /// <param name="userDefinedEventName">Name or the Guid of the UserDefined event that should be activated</param>
        public ActivateUserDefinedEventOnRemoteSiteCommand(Guid siteId, string userDefinedEventName)
            : this(siteId, userDefinedEventName, Guid.Empty)
        {
        }

        /// <summary>
        /// The device (source) whose event activates the remote event; Guid.Empty when none.
        /// </summary>
        [DataMember]
        public Guid DeviceId { get; set; }

        public ActivateUserDefinedEventOnRemoteSiteCommand(Guid siteId, string userDefinedEventName, Guid deviceId)
        {
            DeviceId = deviceId;
            // Values are stored unchecked; a null or empty event name or id is passed on as is.
            SiteId = siteId;
            UserDefinedEventNameOrId = userDefinedEventName;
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
