using System.Diagnostics;
using System.Runtime.Serialization;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Access control entry.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects", Name = "AccessControlEntry")]
    [DebuggerDisplay("AccessControlEntry. {Sid,nq},  {ActionId,nq},  {AccessDeny ? \"DENY\" : \"ALLOW\",nq}")]
    internal class AccessControlEntry
    {
        /// <summary>
        /// Context sid. Note: ! Context must be visible and must have read access.
        /// </summary>
        [DataMember()]
        public string Sid { get; set; }

        /// <summary>
        /// Action ID. The unique ID for the action that is in the access control entry.
        /// </summary>
        [DataMember()]
        public string ActionId { get; set; }

        /// <summary>
        /// True = Deny, False = Allow
        /// <para>If enabled it is a deny access control entry, else it is an allow access control entry. Only read and modify are supported in access control entries.</para>
        /// </summary>
        [DataMember()]
        public bool AccessDeny { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessControlEntry"/> class.
        /// </summary>
        public AccessControlEntry()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessControlEntry"/> class.
        /// </summary>
        /// <param name="actionId">The action id.</param>
        /// <param name="sid">The sid.</param>
        /// <param name="accessDeny">if set to <c>true</c> [access deny].</param>
        public AccessControlEntry(string actionId, string sid, bool accessDeny)
        {
            // The argument order is actionId then sid, the reverse of the property order. Both are
            // strings, so a swapped call still compiles.
            ActionId = actionId;
            Sid = sid;
            AccessDeny = accessDeny;
        }
    }
}
