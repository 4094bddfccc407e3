using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The site state
    /// </summary>
    [DataContract(Name = "SiteStatusInfo",
    Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    enum SiteStateInfo
    {
        /// <summary>
        /// Normal State
        /// </summary>      
        [EnumMember]
        Attached = 1,

        /// <summary>
        /// transient state - created by remote side. We will do new scan soon to find 
        /// neighbors of same family. New site will be attached only with permission 
        /// if crossing activation domains
        /// </summary>       
        [EnumMember]
        AttachPending = 2,

        /// <summary>
        /// Site has not yet been given permission to attach.
        /// The administrator can change this state to AttachPending or Attached by changing the master state on the master site
        /// </summary>       
        [EnumMember]
        Unauthorized = 3,

        /// <summary>
        /// This site has requested permission to attach but it's not the master
        /// It will change to Attached or AttachPending when the master approves the site
        /// Cannot be set
        /// </summary>       
        [EnumMember]
        WaitRemoteAuthorize = 4,
    }
}
