using System;
using System.Xml.XPath;
using VideoOS.Common.Integration;

namespace VideoOS.Server
{
    /// <summary>
    /// Command class for tasks that use ICallContextInfo.
    /// </summary>
    public abstract class SystemCallContextInfoTaskCommandBase : SystemTaskCommandBase
    {
        /// <summary>
        /// Call context information for the task, contains info about the user issuing the 
        /// request.
        /// </summary>
        public ICallContextInfo CallContextInfo { get; internal set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="taskXml">Contains an xml representation of the task to execute</param>
        protected SystemCallContextInfoTaskCommandBase(string taskXml) : base(taskXml)
        {
        }

        /// <summary>
        /// Initializes the derived object with data from XML
        /// </summary>
        /// <param name="taskNode">The parent node that holds the contents, as an XPathNavigator</param>
        protected override void Initialize(XPathNavigator taskNode)
        {
            // Base fields load first, then the call context is read from a callcontext child of
            // the task node.
            base.Initialize(taskNode);

            XPathNavigator callContextNode;
            string source;
            string userDomainName;
            string userSid;

            // Load call context 
            callContextNode = taskNode.SelectSingleNode("callcontext");
            // The address and account name are required; the TaskCallContextInfo constructor throws
            // ArgumentNullException if either reads as null. The SID may be null.
            source = ReadTaskStringNodeValue(callContextNode, "locationipaddress");
            userDomainName = ReadTaskStringNodeValue(callContextNode, "userdomainaccountname");
            userSid = ReadTaskStringNodeValue(callContextNode, "usersid");
            CallContextInfo = new TaskCallContextInfo(source, userDomainName, userSid);
        }
    }

    /// <summary>
    /// Immutable call context rebuilt from task XML, so a queued task keeps the identity of the
    /// user who issued it.
    /// </summary>
    internal class TaskCallContextInfo : ICallContextInfo
    {
        /// <summary>
        /// Gets the user location ip address.
        /// </summary>
        public string LocationIPAddress { get; private set; }

        /// <summary>
        /// Gets the user's domain user name.
        /// </summary>
        public string UserDomainAccountName { get; private set; }

        /// <summary>
        /// Gets the user SID.
        /// String representation of the security identifier.
        /// NULL if the user is not part of  user group in active directory.
        /// </summary>
        public string UserSid { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskCallContextInfo"/> class.
        /// </summary>
        /// <param name="locationIpAddress">Contains the locaation IP address of the user.</param>
        /// <param name="userDomainAccountName">Contains the domain user account name of the user.</param>
        /// <param name="userSid">Contains the SID of the uset.</param>
        public TaskCallContextInfo(string locationIpAddress, string userDomainAccountName, string userSid)
        {
            // The address and account name must be non-null; an empty string is accepted. The SID may be null.
            this.LocationIPAddress = locationIpAddress ?? throw new ArgumentNullException(nameof(locationIpAddress));
            this.UserDomainAccountName = userDomainAccountName ?? throw new ArgumentNullException(nameof(userDomainAccountName));
            this.UserSid = userSid;
        }
    }
}
