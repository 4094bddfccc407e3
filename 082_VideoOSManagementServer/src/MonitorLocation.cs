/*
 * Serializable X and Y monitor coordinates, exchanged under the contract name MonitorLocationInfo.
 */
using System.Runtime.Serialization;

namespace VideoOS.Management.Server
{
    [DataContract(Name = "MonitorLocationInfo")]
    public struct MonitorLocation
    {
        [DataMember]
        internal double X;
        [DataMember]
        internal double Y;
    }
}
