/*
 * Three service states; data contracts serialize member names, so a rename changes the wire form.
 */
using System.Runtime.Serialization;

namespace VideoOS.Management.Common
{
    [DataContract]
    public enum ServiceStatus
    {
        [EnumMember]
        Stopped = 0,

        [EnumMember]
        Running = 1,

        [EnumMember]
        StopPending = 2,
    }
}
