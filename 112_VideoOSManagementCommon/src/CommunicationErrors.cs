using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// The error occured while communicating to the Recording Server
    /// </summary>
    [DataContract(Name = "RecorderWatchErrorInfo")]
    [Flags]
    public enum CommunicationErrors
    {
        [EnumMember]
        None,
        [EnumMember]
        SslCommunication
    }
}
