using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Security.Principal;

using VideoOS.Common.Integration;

namespace VideoOS.Server
{
    /// <summary>
    /// Gets information about the service call
    /// </summary>
    internal sealed class WcfCallContextInfo : ICallContextInfo
    {
        /// <summary>
        /// Current Windows identity
        /// </summary>
        private WindowsIdentity Identity { get; set; }

        /// <summary>
        /// Gets the ip address from where the call is made
        /// </summary>
        public string LocationIPAddress { get; private set; }

        /// <summary>
        /// Gets the user account name from current Windows identity: i.e DOMAIN_NAME\USER_NAME
        /// </summary>
        public string UserDomainAccountName
        {
            // Identity.Name has the DOMAIN\USER form, for example "CONTOSO\alice".
            [DebuggerStepThrough]
            get { return Identity.Name; }
        }

        /// <summary>
        /// Gets the user SID from current Windows identity
        /// </summary>
        public string UserSid
        {
            // Identity.User can be null for some identities, such as anonymous ones, and then this
            // getter throws.
            [DebuggerStepThrough]
            get { return Identity.User.ToString(); }
        }

        /// <summary>
        /// Private constructor, use <see cref="Current"/>
        /// </summary>
        /// <param name="identity">Current windows identity</param>
        /// <param name="locationIPAddress">The IP address of the call</param>
        private WcfCallContextInfo(WindowsIdentity identity, string locationIPAddress)
        {
            Identity = identity;
            LocationIPAddress = locationIPAddress;
        }

        /// <summary>
        /// Creates a <see cref="WcfCallContextInfo"/> object from the current <see cref="OperationContext"/>
        /// </summary>
        public static WcfCallContextInfo Current
        {
            get
            {
                // The "as" cast yields null when the remote endpoint property is absent, and the
                // next line then dereferences it.
                RemoteEndpointMessageProperty endpointProperty = OperationContext.Current.IncomingMessageProperties[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;
                // Valid only inside a WCF operation; outside one OperationContext.Current and
                // ServiceSecurityContext.Current are null. The identity is captured once here, so
                // later reads reflect this call.
                return new WcfCallContextInfo(ServiceSecurityContext.Current.WindowsIdentity, endpointProperty.Address);
            }
        }
    }
}
