using System.Net;
using System.Threading;
using VideoOS.Platform.SDK.Config;
using System.Security;
using System.Linq;

namespace VideoOS.Platform.SDK.Platform
{
    /// <summary>
    /// This class contains state information for the async request for information from 
    /// each Enterprise Slave Server 
    /// </summary>
    internal class SlaveServerNetInfo
    {
        /// <summary>
        /// This Event triggers the completion of an Enterprise Slave Server request
        /// </summary>
        public ManualResetEvent DoneEvent { get; private set; }
        /// <summary>
        /// Stores a reference to the Management Server's system information
        /// </summary>
        public ISystemInfo MasterInfo { get; private set; }

        /// <summary>
        /// The URI of the slave server
        /// </summary>
        public System.Uri ServerUri { get; private set; }
        /// <summary>
        /// Secure only setting for the slave server
        /// </summary>
        public bool SecureOnly { get; private set; }
        /// <summary>
        /// The ServerID of the slave server
        /// </summary>
        public System.Guid ServerId { get; private set; }
        /// <summary>
        /// The Username to use when signing into the slave server
        /// </summary>
        public string UserName { get; private set; }
        /// <summary>
        /// The password to use when signing into the slave server
        /// </summary>
        public SecureString Password { get; private set; }
        /// <summary>
        /// Indicates if the user is signed in with username and password as basic user (true), or windows/dual auth (false)
        /// </summary>
        public bool IsBasicUser { get; private set; }

        /// <summary>
        /// The network credential for the slave server
        /// </summary>
        public NetworkCredential ServerCredential { get; private set; }

        /// <summary>
        /// the UserContext we are logged into.
        /// </summary>
        public UserContext UserContext { get; private set; }
        /// <summary>
        /// wether or not we have logged into the server successfully
        /// </summary>
        public bool LoggedIn { get; set; }
        /// <summary>
        /// Creates an instance of the SlaveServerNetInfo class
        /// </summary>
        /// <param name="uri">The URI of the slave server</param>
        /// <param name="serverId">The ServerID of the slave server</param>
        /// <param name="secureOnly">Secure only setting for the slave server</param>
        /// <param name="userName">The Username to use when signing into the slave server</param>
        /// <param name="password">The password to use when signing into the slave server</param>
        /// <param name="isBasicUser">Indicates if the user is signed in with username and password as basic user (true), or windows/dual auth (false)</param>
        /// <param name="doneEvent">The event that triggers completion of the request</param>
        /// <param name="userContext">The current usercontext of the management server</param>
        /// <param name="masterInfo">Reference to the Management Server's system information</param>
        /// <remarks> Assigns all input parameters to the class variables</remarks>
        public SlaveServerNetInfo(System.Uri uri, System.Guid serverId, bool secureOnly, string userName, SecureString password, bool isBasicUser, ManualResetEvent doneEvent, UserContext userContext, ISystemInfo masterInfo)
        {
            ServerUri = uri;
            ServerId = serverId;

            SecureOnly = secureOnly;

            UserName = userName;
            // Only the reference to the SecureString is stored, so the caller still owns it: if
            // the caller disposes or changes it before the sign-in request runs, this instance
            // sees that change.
            Password = password;
            IsBasicUser = isBasicUser;

            // The event is stored as the caller's instance rather than a new one, so whoever waits
            // on it is released when the request signals it. Because it is a ManualResetEvent, it
            // stays signalled until someone resets it.
            DoneEvent = doneEvent;
            // This is the Management Server's session handed in by the caller; it is kept
            // alongside the slave server's own credentials.
            UserContext = userContext;

            // LoggedIn is not set here, so it starts as false until a successful sign-in sets it
            // to true.
            MasterInfo = masterInfo;
        }
    }
}
